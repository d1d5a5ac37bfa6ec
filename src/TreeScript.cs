/*
 * Spawns white bubbles at random pop points after random delays, stopping a batch once the count
 * of its live bubbles reaches maxBubbles. Each PopUp run waits, spawns a batch, then restarts
 * itself while below the cap. BubbleTaken, called by a collected bubble, lowers the count and
 * restarts spawning if no run is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreeScript : MonoBehaviour
{
    [SerializeField] private float popUpMinTime;
    [SerializeField] private float popUpMaxTime;

    [SerializeField] private float popUpMinNumber;
    [SerializeField] private float popUpMaxNumber;

    [SerializeField] private int maxBubbles;
    private int nearBubbles;

    [SerializeField] private GameObject whiteBubble;

    [SerializeField] private Transform[] pointsOfPops;

    /// <summary>
    /// Keeps BubbleTaken from starting a second PopUp while one is still waiting or spawning.
    /// </summary>
    private bool popingUp;
    // Start is called before the first frame update
    void Start()
    {
        if (nearBubbles < maxBubbles && popingUp == false)
        {
            StartCoroutine(PopUp());
        }
    }

    private IEnumerator PopUp()
    {
        popingUp = true;

        float popNumber = Random.Range(popUpMinNumber,popUpMaxNumber);
        float rngTime = Random.Range(popUpMinTime, popUpMaxTime);

        yield return new WaitForSeconds(rngTime);

        // popNumber is a float, so the loop runs its value rounded up; for example, 2.3 gives
        // spawns at i = 0, 1 and 2.
        for (int i = 0; i < popNumber; i++)
        {
            int rngPos = Random.Range(0,pointsOfPops.Length);

            GameObject newBubble = Instantiate(whiteBubble, pointsOfPops[rngPos].position, Quaternion.Euler(Vector3.zero));
            newBubble.GetComponent<WhiteBubble>().myTree = this.gameObject;

            nearBubbles++;

            if (nearBubbles == maxBubbles)
            {
                break;
            }
        }

        // Cleared before the check so that this run can start the next one.
        popingUp = false;
        if (nearBubbles < maxBubbles && popingUp == false)
        {
            StartCoroutine(PopUp());
        }
    }

    public void BubbleTaken()
    {

        nearBubbles--;
        if (nearBubbles < maxBubbles && popingUp == false)
        {
            StartCoroutine(PopUp());
        }
    }
}
