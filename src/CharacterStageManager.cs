using UnityEngine;

/// <summary>
/// Walks the customer from the left entrance to the middle, or from the middle out to the right,
/// with a hop and a tilt. Arriving in the middle starts the greeting.
/// </summary>
public class CharacterStageManager : MonoBehaviour
{
    public enum MovementState { Idle, MovingToMiddle, MovingToExit }
    public MovementState currentState = MovementState.Idle;

    [Header("Positions")]
    public float leftEntranceX = -2.5f;
    public float middleX = 0f;
    public float rightExitX = 2.5f;
    public float floorY = -1.5f;

    [Header("Settings")]
    public float walkSpeed = 1f;
    public float bounceHeight = 0.3f;
    public float bounceSpeed = 10f;
    public float rotationAmount = 10f;

    private Vector3 currentTarget;
    public Transform bodyGFX; // The visual part to animate
    private float movementStartTime;
    public Dialogue dialogueSystem;

    void Start()
    {
        // Start at the left entrance
        transform.position = new Vector3(leftEntranceX, floorY, 0);
        // HumanSequenceManager.Start also calls MoveLeftToMiddle; either call simply restarts the
        // walk from the left entrance.
        MoveLeftToMiddle();

    }

    public void MoveLeftToMiddle()
    {
        movementStartTime = Time.time;
        // Setup for entering scene
        transform.position = new Vector3(leftEntranceX, floorY, 0); // Force left entry
        currentState = MovementState.MovingToMiddle;
        currentTarget = new Vector3(middleX, floorY, 0);
    }

    public void MoveMiddleToRight()
    {
        movementStartTime = Time.time;
        currentState = MovementState.MovingToExit;
        currentTarget = new Vector3(rightExitX, floorY, 0);
    }

    void Update()
    {
        if (currentState == MovementState.Idle) return;

        // Determine destination
        float destinationX = (currentState == MovementState.MovingToMiddle) ? middleX : rightExitX;

        // Move horizontally
        float nextX = Mathf.MoveTowards(transform.position.x, destinationX, walkSpeed * Time.deltaTime);

        // Apply Bouncing ONLY to the Y position (No Rotation on Root)
        float bounceOffset = Mathf.Abs(Mathf.Sin(Time.time * bounceSpeed)) * bounceHeight;

        // Set the root position
        transform.position = new Vector3(nextX, floorY + bounceOffset, 0);

        // Apply the Cute Rotation and Squish to the bodyGFX instead
        ApplyCuteAnimation();

        // Check arrival
        if (Mathf.Abs(transform.position.x - destinationX) < 0.01f)
        {
            OnReachDestination();
        }
    }

    void ApplyCuteAnimation()
    {
        if (bodyGFX == null) return;

        // 1. Calculate the sine wave for the rotation
        float timeSinceStart = Time.time - movementStartTime;
        // Phase is measured from the start of the movement, so each walk begins upright. The root
        // bounce set here overwrites the Time.time-based one from Update in the same frame.
        float sine = Mathf.Sin(timeSinceStart * bounceSpeed);
        // 2. Apply Rotation to the CHILD object ONLY
        // Rotates between -rotationAmount and rotationAmount degrees
        float tilt = sine * rotationAmount;
        bodyGFX.localRotation = Quaternion.Euler(0, 0, tilt);

        // 3. Apply Vertical Bounce to the ROOT object ONLY
        // This moves the entire body up and down without warping
        float bounceOffset = Mathf.Abs(Mathf.Sin(timeSinceStart * bounceSpeed)) * bounceHeight;
        transform.position = new Vector3(transform.position.x, floorY + bounceOffset, 0);

        // 4. Keep the squish inside the bodyGFX so it doesn't affect rotation
        float squish = 1f + (Mathf.Abs(sine) * 0.1f);
        // Keeps the area roughly constant: up to 1.1 tall by 0.9 wide at the peak of the sine.
        bodyGFX.localScale = new Vector3(2 - squish, squish, 1);
    }

    void OnReachDestination()
    {
        currentState = MovementState.Idle;

        // Reset to neutral pose
        if (bodyGFX != null)
        {
            bodyGFX.localRotation = Quaternion.identity;
            bodyGFX.localScale = Vector3.one;
            // The y snap happens only when bodyGFX is set, so without it the customer can stop
            // mid-hop.
            transform.position = new Vector3(transform.position.x, floorY, 0);
        }

        // An exit ends with currentTarget at rightExitX, so only an arrival in the middle greets.
        if (Mathf.Abs(currentTarget.x - middleX) < 0.1f)
        {
            // Character has arrived in the middle, trigger greeting and request
            if (dialogueSystem != null)
            {
                dialogueSystem.TriggerGreetingWithRequest();
            }
        }
    }

    void readyToLeave() {
        // Trigger farewell
        dialogueSystem.TriggerFarewell();
    }
}
