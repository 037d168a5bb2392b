/*
 * A first-person controller. Update turns the body with mouse X and tilts the camera with mouse Y.
 * FixedUpdate checks for ground, then handles walking, jumps, boosts, brake and firing. Each
 * button acts once per press, using a previous flag that stays set while the button is held. Air
 * jumps and boosts set floatTime, which cancels gravity for that many seconds.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public AudioSource shootNoise = null;
    public AudioSource boostNoise = null;
    public GameObject bulletPrefab = null;

    public Rigidbody body = null;
    public Camera cam = null;

    /// <summary>
    /// Camera pitch in degrees, added up across frames and kept between -90 and 90 so the view
    /// cannot flip over.
    /// </summary>
    float pitch = 0.0f;

    bool previousJumping = false;
    bool previousDownBoosting = false;
    bool previousBoosting = false;
    bool previousFiring = false;
    bool previousBraking = false;

    float floatTime = 0.0f;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    void FireBullet()
    {
        float force = 60.0f;
        Vector3 dir = cam.transform.rotation * Vector3.forward;

        GameObject bullet = Instantiate(bulletPrefab);
        Rigidbody bodyB = bullet.GetComponentInChildren<Rigidbody>();
        // The bullet starts 1.5 units ahead of the camera. Adding the player's velocity makes it
        // keep the shooter's own motion.
        bodyB.MovePosition(cam.transform.position + dir * 1.5f);
        bodyB.AddForce(force * dir + body.velocity, ForceMode.VelocityChange);

        shootNoise.Play();
    }

    void Update()
    {
        // Mouse

        float turnSpeed = 5.0f;
        float horizontal = Input.GetAxis("Mouse X") * turnSpeed;

        float mouseSensY = 5.0f;
        float pitch = Input.GetAxis("Mouse Y") * mouseSensY;

        // Putting the yaw on the left turns the body around the world's up axis.
        body.transform.rotation = Quaternion.Euler(0.0f, horizontal, 0.0f) * body.transform.rotation;

        // The mouse Y reading is subtracted, because a positive X Euler angle tilts the camera
        // down.
        this.pitch -= pitch;
        this.pitch = Mathf.Clamp(this.pitch, -90.0f, 90.0f);

        cam.transform.localRotation = Quaternion.Euler(this.pitch, 0.0f, 0.0f);
    }

    void FixedUpdate()
    {
        bool onGround = false;

        if (floatTime > 0.0f)
        {
            floatTime -= Time.fixedDeltaTime;

            // Adds an acceleration opposite to gravity, so the body floats while floatTime lasts.
            body.AddForce(-Physics.gravity, ForceMode.Acceleration);
        }

        // Casts a sphere of radius 0.5 downward by 0.6 across all layers, ignoring triggers; any
        // hit counts as standing on ground.
        if (Physics.SphereCast(transform.position, 0.5f, Vector3.down, out RaycastHit _rayHit, 0.6f, -1, QueryTriggerInteraction.Ignore))
        {
            onGround = true;
        }

        float force = 10.0f;
        if (!onGround)
        {
            // In the air, movement comes from a small impulse each step, with more drag than on
            // ground.
            force = 0.5f;
            body.drag = 0.5f;
        }
        else
        {
            body.drag = 0.1f;
        }

        Vector3 dir = Vector3.zero;
        dir.x = Input.GetAxis("Horizontal");
        dir.z = Input.GetAxis("Vertical");
        // Normalizing keeps diagonal input from being faster; with no input the vector stays zero.
        dir.Normalize();
        dir = body.rotation * dir;

        if (onGround == true)
        {
            // On ground, the body is moved straight at 10 units per second instead of by forces.
            body.position += dir * force * Time.fixedDeltaTime;
        }
        else
        {
            body.AddForce(dir * force, ForceMode.Impulse);
        }


        float boostForce = 30.0f;

        float boostTime = 1.0f;

        // Movement

        float jumpForce = 10.0f;
        if (Input.GetAxis("Jump") > 0.0f)
        {
            if (!previousJumping)
            {
                if (onGround)
                {
                    // A ground jump also adds the current walking direction, as a velocity change
                    // of up to 10.
                    body.AddForce(jumpForce * Vector3.up + dir * force, ForceMode.VelocityChange);
                }
                else
                {
                    // A jump pressed in the air becomes an upward boost of 30 with one second of
                    // floating.
                    body.AddForce(boostForce * Vector3.up, ForceMode.VelocityChange);
                    floatTime = boostTime;
                }
                boostNoise.Play();
            }
            previousJumping = true;
        }
        else
        {
            previousJumping = false;
        }

        if (Input.GetAxis("DownBoost") > 0.0f)
        {
            if (!previousDownBoosting)
            {
                body.AddForce(-boostForce * Vector3.up, ForceMode.VelocityChange);
                boostNoise.Play();
            }
            previousDownBoosting = true;
        }
        else
        {
            previousDownBoosting = false;
        }

        if (Input.GetAxis("Boost") > 0.0f)
        {
            if (!previousBoosting)
            {
                body.AddForce(boostForce * dir, ForceMode.VelocityChange);
                floatTime = boostTime;
                boostNoise.Play();
            }
            previousBoosting = true;
        }
        else
        {
            previousBoosting = false;
        }

        if (Input.GetAxis("Brake") > 0.0f)
        {
            if (!previousBraking)
            {
                // Cancels the whole velocity in one step.
                body.AddForce(-body.velocity, ForceMode.VelocityChange);
                boostNoise.Play();
            }
            previousBraking = true;
        }
        else
        {
            previousBraking = false;
        }


        // Bullets

        if (Input.GetAxis("Fire") > 0.0f)
        {
            if (!previousFiring)
            {
                FireBullet();
            }
            previousFiring = true;
        }
        else
        {
            previousFiring = false;
        }


    }
}
