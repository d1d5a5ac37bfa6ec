/*
 * Holds a planet's gravity and maximum speed values for other components.
 */
using UnityEngine;

public class PlanetData : MonoBehaviour
{
    public float planetGravity;
    public float maxSpeed;
}
