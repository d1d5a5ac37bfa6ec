/*
 * Physics pickup that launches in a random direction with a spawn sound. It falls toward the
 * center of the planet whose trigger it last entered, and stops on touching a Planet collider.
 * When it hits the player and PlayerItems accepts its color, it notifies the tree that spawned it
 * and destroys itself; the collect sound plays either way.
 */
using UnityEngine;

public class WhiteBubble : MonoBehaviour
{
    [SerializeField] private Transform meshTransform;
    public bool onGround;

    public bool havGravity = true;

    private float planetGravity;
    private float maxSpeed;

    private Vector3 direction;
    private Vector3 planetCenter;

    private Rigidbody rb;

    /// <summary>
    /// Set by the spawning TreeScript; it stays null for bubbles placed any other way.
    /// </summary>
    public GameObject myTree;

    [SerializeField] private float popSpeed;

    private AudioSource popSound;

    [SerializeField] private AudioClip popBorn;
    [SerializeField] private AudioClip getSound;

    [SerializeField] private string color;
    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        popSound = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // Each axis is drawn from -popSpeed to popSpeed. With popSpeed 2, the launch speed can
        // reach about 3.46, the length of (2, 2, 2).
        Vector3 rngSpeed = new Vector3(Random.Range(-popSpeed, popSpeed),
            Random.Range(-popSpeed, popSpeed),
            Random.Range(-popSpeed, popSpeed));
        rb.AddForce(rngSpeed, ForceMode.VelocityChange);

        popSound.clip = popBorn;
        popSound.Play();
    }

    private void FixedUpdate()
    {
        //Player Gravity
        if (havGravity == true)
        {
            // This uses the same pull rule as the player. maxSpeed is 0 until a Planet trigger is
            // entered, so no pull applies before that.
            direction = Vector3.Normalize(transform.position - planetCenter);

            if (onGround == false)
            {
                if (rb.linearVelocity.magnitude < maxSpeed)
                {
                    rb.AddForce(-direction * planetGravity, ForceMode.Acceleration);
                }
            }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Planet"))
        {
            PlanetData planetData = other.gameObject.GetComponent<PlanetData>();

            planetGravity = planetData.planetGravity;
            maxSpeed = planetData.maxSpeed;

            planetCenter = planetData.transform.position;
        }

    }

    // Collisionne avec le player
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Planet"))
        {
            // Turning gravity off and zeroing velocity leaves the bubble lying on the surface.
            // Nothing here turns gravity back on.
            havGravity = false;

            rb.linearVelocity = Vector3.zero;
        }

        if (collision.gameObject.CompareTag("Player"))
        {
            if(collision.gameObject.GetComponent<PlayerItems>().addBubble(color) == true)
            {
                if(myTree != null)
                {
                    // Lets the tree lower its live count and spawn a replacement.
                    myTree.GetComponent<TreeScript>().BubbleTaken();
                }
                Destroy(gameObject);
            }
            
            // Runs whether or not the player had room; a bubble with no room stays where it is.
            // The clip plays at the bubble's place, so a destroyed bubble does not cut it off.
            AudioSource.PlayClipAtPoint(getSound, transform.position);
        }
    }
}
