/*
 * Tracks white and green bubble counts against a rocket's build targets and shows each as
 * "received / needed" text. Callers donate one bubble at a time by color code. Counts stop at
 * their target, and the matching completed flag turns on when the target is reached.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class RocketConstruction : MonoBehaviour
{
    [SerializeField] private int whiteBubblesNeeded;
    private int whiteBubblesReceived;
    public bool whiteBubblesCompleted;

    [SerializeField] private int greenBubblesNeeded;
    private int greenBubblesReceived;
    public bool greenBubblesCompleted;
    

    [SerializeField] private GameObject whiteBubbleTXT;
    [SerializeField] private GameObject greenBubbleTXT;

    public void refreshCanva()
    {
        whiteBubbleTXT.GetComponent<TextMeshProUGUI>().text = whiteBubblesReceived.ToString() + " / " + whiteBubblesNeeded.ToString();
        greenBubbleTXT.GetComponent<TextMeshProUGUI>().text = greenBubblesReceived.ToString() + " / " + greenBubblesNeeded.ToString();
    }

    /// <summary>
    /// With whiteBubblesNeeded 3, the third "w" call brings the count to 3 and sets
    /// whiteBubblesCompleted; later calls leave it at 3. If a target is 0, the first call with that
    /// code marks the color complete. Any other code changes nothing but still refreshes the text.
    /// </summary>
    public void donateBubble(string color)
    {
        switch (color)
        {
            case "w":
                if (whiteBubblesReceived < whiteBubblesNeeded)
                {
                    whiteBubblesReceived++;
                }

                if(whiteBubblesReceived == whiteBubblesNeeded)
                {
                    whiteBubblesCompleted = true;
                }

                break;
            case "g":
                if(greenBubblesReceived < greenBubblesNeeded)
                {
                    greenBubblesReceived++;
                }

                if(greenBubblesReceived == greenBubblesNeeded)
                {
                    greenBubblesCompleted = true;
                }

                break;
        }

        refreshCanva();

        if(whiteBubblesCompleted && greenBubblesCompleted)
        {
            // This logs again on every call after both colors are complete.
            Debug.Log("ROCKET CONSTRUCTED");
        }

    }
}
