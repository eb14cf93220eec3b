/*
 * Drives a rideable mower once the player hops on. PlayerHoppedOn takes away the player's own
 * controls and attaches them to the mower. FixedUpdate turns the vertical and horizontal input
 * into wheel torque and steering and caps the speed. Update keeps the player in the seat and
 * resets the mower if it stays tipped over.
 */
using UnityEngine;

public class RidingLawnmower : MonoBehaviour {
    public const int playerOnMowerLayer = 12;
    public Player player;
    public Transform playerSeatPos;
    public bool playerOnboard;

    public WheelCollider backWheel1;
    public WheelCollider backWheel2;

    public WheelCollider frontWheel1;
    public WheelCollider frontWheel2;

    public Transform frontWheelGraphics1;
    public Transform frontWheelGraphics2;
    public Transform steeringWheel;
    public float maxSteeringWheelAngle;
    public float moveToSeatSpeed = 2f;

    public float wheelForce = 35f;
    public float steerFactorSlow = 45f;
    public float maxVelocity = 8f;
    public float brakeForce = 1600f;

    public float upsideDownInterval = 2f;
    /// <summary>
    /// Counts down only while the mower is tilted past maxRightSideUpAngle, and is refilled as soon
    /// as it is upright again.
    /// </summary>
    public float upsideDownTimeLeft = 2f;
    public float maxRightSideUpAngle = 60f;

    
    // Use this for initialization
    void Start () {
        player = (Player)FindObjectOfType(typeof(Player));

        // Each wheel's visible mesh is expected to be the first child of its WheelCollider.
        frontWheelGraphics1 = frontWheel1.transform.GetChild(0);
        frontWheelGraphics2 = frontWheel2.transform.GetChild(0);
        upsideDownTimeLeft = upsideDownInterval;
    }
    
    // Update is called once per frame
    void Update () {

        if (!playerOnboard)
            return;

        Vector3 oldPos = playerSeatPos.position;

        // The player is pinned to the seat every frame.
        player.transform.position = playerSeatPos.position;

        float tiltAngle = Vector3.Angle(rigidbody.transform.up, Vector3.up);
        // The tilt is the angle between the mower's up vector and world up. With the defaults,
        // being tilted 60° or more for 2 continuous seconds triggers a reset.
        if (tiltAngle >= maxRightSideUpAngle)
        {
            upsideDownTimeLeft -= Time.deltaTime;
            if (upsideDownTimeLeft <= 0f)
            {
                ResetPosition();
            }
        }
        else
        {
            upsideDownTimeLeft = upsideDownInterval;
        }

    }
    void FixedUpdate()
    {
        if (!playerOnboard)
            return;
        float velocity = rigidbody.velocity.magnitude;
        Vector3 localVelocity = transform.InverseTransformDirection(rigidbody.velocity);

        float forwardAxis = Input.GetAxis("Vertical");
        float horizAxis = Input.GetAxis("Horizontal");

        // Full forward input gives 35 torque, and all four wheels get the same value.
        backWheel1.motorTorque = forwardAxis * wheelForce;
        backWheel2.motorTorque = forwardAxis * wheelForce;

        frontWheel1.motorTorque = frontWheel2.motorTorque = backWheel1.motorTorque;

        // Full horizontal input gives ±45° on both front wheels. The wheel meshes are turned to
        // the same angle so they match.
        frontWheel1.steerAngle = frontWheel2.steerAngle = horizAxis*steerFactorSlow;
        frontWheelGraphics1.localRotation = Quaternion.Euler(Vector3.up * frontWheel1.steerAngle);
        frontWheelGraphics2.localRotation = Quaternion.Euler(Vector3.up * frontWheel2.steerAngle);

        float steeringWheelAngle = Input.GetAxis("Horizontal") * maxSteeringWheelAngle;
        steeringWheel.localRotation = Quaternion.Euler(Vector3.up * steeringWheelAngle);

        // If the speed is above the cap, the direction is kept and only the magnitude is cut to
        // maxVelocity.
        if (velocity > maxVelocity)
            rigidbody.velocity = rigidbody.velocity.normalized * maxVelocity;
    }

    public void PlayerHoppedOn()
    {
        
        // Turning off the player's motor leaves the mower input as the only movement. The player's
        // layer is changed to 12 and they are parented to the mower so they ride along.
        player.motor.canControl = false;
        playerOnboard = true;
        player.gameObject.layer = playerOnMowerLayer;
        player.transform.parent = transform;
        player.transform.localRotation = Quaternion.identity;
        player.GetComponent<MouseLook>().limitRotationX = true;
        player.clownNose.renderer.enabled = false;
        
    }

    public void ResetPosition()
    {
        rigidbody.velocity = rigidbody.angularVelocity = Vector3.zero;
        // The mower is lifted 3 units, stopped and set upright. The timer is then refilled so it
        // does not reset again right away.
        rigidbody.MovePosition(transform.position + (Vector3.up * 3f));
        rigidbody.rotation = Quaternion.identity;

        upsideDownTimeLeft = upsideDownInterval;               
    }
}
