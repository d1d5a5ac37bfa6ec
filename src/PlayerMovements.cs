/*
 * Drives a rigidbody character on spherical planets. FixedUpdate reads the move input, pushes the
 * body along the line from directionPosition to the player, turns the camera pivot, pulls the body
 * toward the current planet's center and stands it upright on the surface. Collisions with
 * Planet-tagged objects set onGround, which gates jumping, the pull, damping and the animator
 * Status. A Planet-tagged trigger supplies the gravity, speed cap and center. Update handles
 * jumping and, inside Rocket or Recharge triggers, spends bubbles from PlayerItems on each
 * Function press, with a waitTime cooldown after every donation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovements : MonoBehaviour
{
    [SerializeField] private float moveSpeed;
    [SerializeField] private float rotateSpeed;
    [SerializeField] private Transform camPivot;
    [SerializeField] private Transform respawnPos;

    /// <summary>
    /// Forward input pushes the body away from this object's position and backward input pushes it
    /// toward it.
    /// </summary>
    [SerializeField] private GameObject directionPosition;
    [SerializeField] private Transform meshTransform;
    [SerializeField] private Transform animationTransform;

    /// <summary>
    /// Set and cleared by collisions with Planet-tagged objects, and also cleared by jump.
    /// </summary>
    private bool onGround;

    /// <summary>
    /// Both stay 0 until a Planet trigger is entered, so until then the speed test in FixedUpdate
    /// never passes and no pull is applied.
    /// </summary>
    private float planetGravity;
    private float maxSpeed;

    /// <summary>
    /// Unit vector from planetCenter out to the player, refreshed each physics step while gravity
    /// is on; jump reuses the last value.
    /// </summary>
    private Vector3 direction;
    private Vector3 planetCenter;

    private Rigidbody rb;

    [SerializeField] private float jumpSpeed;

    private GameObject rocketObj;
    private GameObject rechargerObj;

    private GameControllers gameControllers;

    [SerializeField] private Animator anim;

    private bool onRocket;
    private bool onRecharge;

    [SerializeField] private GameObject rocketHud;
    [SerializeField] private GameObject O2Hud;

    [SerializeField] private float waitTime;

    /// <summary>
    /// True from a donation until CanCommandAgain ends, which blocks further Function presses at
    /// the rocket and the recharger.
    /// </summary>
    private bool commandWait;

    private bool havGravity = true;

    /// <summary>
    /// When false, FixedUpdate still turns the camera pivot and applies gravity, but skips walking,
    /// the animation yaw and the damping changes.
    /// </summary>
    public bool canMove;

    private void Awake()
    {
        // Must be built here, because OnEnable calls Enable on it and Awake runs first.
        gameControllers = new GameControllers();
        rb = GetComponent<Rigidbody>();
        havGravity = true;

        anim.SetInteger("Status", 0);
    }

    private void OnEnable()
    {
        gameControllers.Enable();
        PlayerControl.Instance.ActivateCamera(1);
        GetComponent<BoxCollider>().enabled = true;
    }

    private void OnDisable()
    {
        gameControllers.Disable();
        // The BoxCollider is switched off along with the input, and back on in OnEnable.
        GetComponent<BoxCollider>().enabled = false;
    }

    private void FixedUpdate()
    {
        Vector2 playerMovement = gameControllers.PlayerOnGame.MovePlayer.ReadValue<Vector2>();

        if (canMove == true)
        {
            //Player Movement
            if (playerMovement.y != 0)
            {
                // VelocityChange ignores mass, and the normalized y is 1 for straight input and
                // about 0.71 on a diagonal. For example, moveSpeed 50 with a 0.02 s step adds 1
                // unit/s per step for straight forward input, before damping.
                rb.AddForce((-directionPosition.transform.position + transform.position).normalized * playerMovement.normalized.y * moveSpeed * Time.fixedDeltaTime, ForceMode.VelocityChange);
                if (onGround == true)
                {
                    anim.SetInteger("Status", 1);
                }
            }
            else
            {
                if (onGround == true)
                {
                    anim.SetInteger("Status", 0);
                }
            }

            //Camera rotation
            if (playerMovement.x != 0)
            {
                // Adds yaw in proportion to the input's normalized x. For example, rotateSpeed 90
                // with a 0.02 s step and full right input adds 1.8 degrees per step.
                float yRot = camPivot.localRotation.eulerAngles.y + rotateSpeed * Time.fixedDeltaTime * playerMovement.normalized.x;
                camPivot.localRotation = Quaternion.Euler(new Vector3(0, yRot, 0));

                // The animation child gets the same yaw so the model turns with the camera; this
                // happens only while canMove is true.
                animationTransform.localRotation = Quaternion.Euler(new Vector3(0, yRot, 0));
            }


            //Player Gravity
            if (havGravity == true)
            {
                // Normalize gives a zero vector when the player sits on planetCenter, and the
                // check below skips the rotation in that case.
                direction = Vector3.Normalize(transform.position - planetCenter);

                if (onGround == false)
                {
                    // The pull applies only while airborne and slower than the planet's cap.
                    // Acceleration mode makes it independent of mass.
                    if (rb.linearVelocity.magnitude < maxSpeed)
                    {
                        rb.AddForce(-direction * planetGravity, ForceMode.Acceleration);
                    }
                }

                if (direction != Vector3.zero)
                {
                    var rot = Quaternion.LookRotation(direction);
                    var rotVec3 = rot.eulerAngles;

                    // LookRotation aims the forward axis outward; adding 90 degrees of pitch turns
                    // the local up axis onto that outward direction, so the player stands on the
                    // surface.
                    transform.rotation = Quaternion.Euler(rotVec3.x + 90, rotVec3.y, rotVec3.z);
                }
            }

            if (onGround == true)
            {
                // High drag on the ground makes walking stop quickly, while low drag in the air
                // keeps jumps and falls moving.
                rb.linearDamping = 5;
            }
            else
            {
                rb.linearDamping = 1;
            }
        }
        else
        {
            //Right and Left
            if (playerMovement.x != 0)
            {
                float yRot = camPivot.localRotation.eulerAngles.y + rotateSpeed * Time.fixedDeltaTime * playerMovement.normalized.x;
                camPivot.localRotation = Quaternion.Euler(new Vector3(0, yRot, 0));
            }

            //Player Gravity
            if (havGravity == true)
            {
                direction = Vector3.Normalize(transform.position - planetCenter);

                if (onGround == false)
                {
                    if (rb.linearVelocity.magnitude < maxSpeed)
                    {
                        rb.AddForce(-direction * planetGravity, ForceMode.Acceleration);
                    }
                }

                if (direction != Vector3.zero)
                {
                    var rot = Quaternion.LookRotation(direction);
                    var rotVec3 = rot.eulerAngles;

                    transform.rotation = Quaternion.Euler(rotVec3.x + 90, rotVec3.y, rotVec3.z);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gameControllers.PlayerOnGame.Jump.triggered == true)
        {
            jump();
        }


        // At the rocket, presses fill white bubbles first and take green ones only after the white
        // target is met. A donation happens only if PlayerItems could remove one bubble of that
        // color.
        if (onRocket == true && commandWait == false)
        {
            if (gameControllers.PlayerOnGame.Function.triggered == true)
            {
                if (rocketObj.GetComponent<RocketConstruction>().whiteBubblesCompleted == false)
                {
                    if (PlayerItems.Instance.removeBubble("w", 1) == true)
                    {
                        commandWait = true;
                        rocketObj.GetComponent<RocketConstruction>().donateBubble("w");
                        StartCoroutine(CanCommandAgain());
                    }
                }
                else if (rocketObj.GetComponent<RocketConstruction>().greenBubblesCompleted == false)
                {
                    if (PlayerItems.Instance.removeBubble("g", 1) == true)
                    {
                        commandWait = true;
                        rocketObj.GetComponent<RocketConstruction>().donateBubble("g");

                        StartCoroutine(CanCommandAgain());

                    }
                }
            }
        }

        if (onRecharge == true && commandWait == false)
        {
            if (gameControllers.PlayerOnGame.Function.triggered == true)
            {
                if (rechargerObj.GetComponent<O2Charger>().completed == false)
                {
                    if (PlayerItems.Instance.removeBubble("w", 1) == true)
                    {
                        commandWait = true;
                        rechargerObj.GetComponent<O2Charger>().donateBubble();
                        StartCoroutine(CanCommandAgain());
                    }
                }
                else
                {
                    // Once the charger is complete, each press calls O2Charge without starting the
                    // cooldown.
                    PlayerControl.Instance.O2Charge();
                }
            }
        }
    }

    //Planet interaction
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Planet"))
        {
            onGround = true;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Planet"))
        {
            onGround = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // This is a trigger collider tagged Planet, separate from the solid one that sets
        // onGround. Entering another planet's trigger replaces the gravity, speed cap and center.
        if (other.gameObject.CompareTag("Planet"))
        {
            PlanetData planetData = other.gameObject.GetComponent<PlanetData>();

            planetGravity = planetData.planetGravity;
            maxSpeed = planetData.maxSpeed;

            planetCenter = planetData.transform.position;
        }

        if (other.gameObject.CompareTag("Recharge"))
        {
            onRecharge = true;
            O2Hud.SetActive(true);

            rechargerObj = other.gameObject;
            rechargerObj.GetComponent<O2Charger>().refreshCanva();
        }

        if (other.gameObject.CompareTag("Enemy"))
        {
            // Touching an enemy costs 20 through O2Damage and moves the player to the current
            // respawn point.
            PlayerControl.Instance.O2Damage(20);
            transform.position = respawnPos.position;
        }

        if (other.gameObject.CompareTag("ResPos"))
        {
            // The last ResPos trigger entered becomes the respawn point.
            respawnPos = other.transform;
        }

        if (other.gameObject.CompareTag("Rocket"))
        {
            rocketHud.SetActive(true);

            onRocket = true;

            rocketObj = other.gameObject;
            rocketObj.GetComponent<RocketConstruction>().refreshCanva();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Recharge"))
        {
            onRecharge = false;
            rechargerObj = null;

            O2Hud.SetActive(false);
        }

        if (other.gameObject.CompareTag("Rocket"))
        {
            rocketHud.SetActive(false);
            onRocket = false;

            rocketObj = null;
        }
    }

    /// <summary>
    /// Works only on the ground. Clearing onGround here blocks a second jump before the collision
    /// exit arrives and lets the pull act at once; the push follows the outward direction from the
    /// last physics step.
    /// </summary>
    private void jump()
    {
        if (onGround == true)
        {
            rb.AddForce(direction.normalized * jumpSpeed, ForceMode.VelocityChange);
            onGround = false;

            anim.SetInteger("Status", 2);
        }
    }

    private IEnumerator CanCommandAgain()
    {
        // WaitForSeconds uses scaled game time.
        yield return new WaitForSeconds(waitTime);
        commandWait = false;
    }
}
