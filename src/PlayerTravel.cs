/*
 * Tests whether an entered trigger is tagged Rocket; that branch takes no action.
 */
using UnityEngine;

public class PlayerTravel : MonoBehaviour
{
    private bool onTravel;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Rocket"))
        {
        }
    }
}
