/*
 * Sets PlayerMovements.canMove to true when gameStart is called, letting the player move.
 */
using UnityEngine;

public class PlayerAnimationsMethods : MonoBehaviour
{
    [SerializeField] PlayerMovements playerMovements;
    public void gameStart()
    {
        playerMovements.canMove = true;
    }
}
