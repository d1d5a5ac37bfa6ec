using System.Collections;
using UnityEngine;

/// <summary>
/// The start clip's part, which the Animator plays in Unity: one second after the "Start" flag is
/// set, the clip's animation event sends gameStart to the model.
/// </summary>
public class StartClip : MonoBehaviour
{
    private bool playing;

    void Update()
    {
        if (playing == false && GetComponent<Animator>().GetBool("Start"))
        {
            playing = true;
            StartCoroutine(Play());
        }
    }

    private IEnumerator Play()
    {
        yield return new WaitForSeconds(1);
        gameObject.SendMessage("gameStart");
    }
}
