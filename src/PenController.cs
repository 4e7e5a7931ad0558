/*
 * Drives a physics pen through a maze minigame: Update samples raw axis input, and FixedUpdate
 * turns it into velocity with random jitter, slowed and steadied while the focus key is held at a
 * steady quality cost. Wall contacts trigger a short reflected bounce and, while contact lasts,
 * periodic quality deductions; entering the goal cell ends carving and notifies the vignette and
 * minigame manager. StopCarving and DisablePen halt everything through gameEnded and disabling the
 * component, and ResetPen turns it back on.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class PenController : MonoBehaviour
{
    [Header("Quality Connection")]
    public CarveQualitySystem qualitySystem;

    [Header("Movement Settings")]
    public float moveSpeed = 5f;
    public float jitterAmount = 2f;
    public int damagePerHit = 1; 
    public float damageRate = 0.1f;

    [Header("Focus Mode")]
    public KeyCode focusKey = KeyCode.LeftShift;  
    public float focusSpeedMultiplier = 0.6f;      
    public float focusJitterMultiplier = 0.25f;    
    public float focusQualityDrainPerSecond = 2f; 
    
    [SerializeField]
    private SpriteRenderer penSprite;

    [Header("Bounce Settings")]
    public float bounceStrength = 1.2f;    
    public float bounceCooldown = 0.05f;   
    private float bounceDuration = 0.1f;   

    private float bounceTimer = 0f;
    private Vector2 bounceVelocity = Vector2.zero;
    private float bounceTimeLeft = 0f;

    [Header("Audio Settings")]
	public AudioClip scrapeSound;
    public AudioClip[] carveSounds;
    private AudioSource audioSource;

    private Rigidbody2D rb;
    private Vector2 moveInput;
	private float damageTimer;
    private float focusDrainAccumulator;  
    private bool isFocus = false;

    private bool gameEnded = false;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
		audioSource = GetComponent<AudioSource>();

        // No gravity, continuous detection so fast moves don't tunnel through walls, and frozen
        // rotation so the pen only translates.
        rb.gravityScale = 0f;
        rb.interpolation = RigidbodyInterpolation2D.Interpolate;
        rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        rb.freezeRotation = true;
        if (qualitySystem == null)
        {
            qualitySystem = FindFirstObjectByType<CarveQualitySystem>();
        }
        
        gameEnded = false;
    }


    void Update()
    {
        // Input is read every frame here but applied in FixedUpdate.
        if (gameEnded) return;
        
        moveInput.x = Input.GetAxisRaw("Horizontal");
        moveInput.y = Input.GetAxisRaw("Vertical");

    }
    void FixedUpdate()
    {
        if (gameEnded) return;

        
        // During a bounce, input, focus and jitter are skipped; with bounceDuration 0.1 and a 0.02
        // s fixed step this lasts 5 steps.
        if (bounceTimeLeft > 0f)
        {
            rb.linearVelocity = bounceVelocity;
            bounceTimeLeft -= Time.fixedDeltaTime;
            return; 
        }

        // Normalized so diagonal moves are no faster than straight ones.
        Vector2 finalVelocity = moveInput.normalized * moveSpeed;
        float currentJitterAmount = jitterAmount;

        // ---- FOCUS MODE ----
        if (Input.GetKey(focusKey))
        {
            isFocus = true;
            penSprite.color = new Color(0f, 0f, 0f, 0.7f);
            
            finalVelocity *= focusSpeedMultiplier;
            currentJitterAmount *= focusJitterMultiplier;

            // Drain quality over time
            if (qualitySystem != null)
            {
                // Fractional drain is carried over: 2 per second × 0.02 s = 0.04 per step, so one
                // point is deducted every 25 focused steps.
                focusDrainAccumulator += focusQualityDrainPerSecond * Time.fixedDeltaTime;
                if (focusDrainAccumulator >= 1f)
                {
                    int drain = Mathf.FloorToInt(focusDrainAccumulator);
                    qualitySystem.DeductQuality(drain);
                    focusDrainAccumulator -= drain;
                }
            }
			
        }
        else
        {
            penSprite.color = Color.black;
            isFocus = false;
        }

        // Add jitter
        Vector2 jitter = Random.insideUnitCircle * currentJitterAmount;

        // Jitter is a random offset within a circle of radius currentJitterAmount, e.g. 2 × 0.25 =
        // 0.5 while focused.
        rb.linearVelocity = finalVelocity + jitter;

		
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (gameEnded) return;
        
        MazeCell cell = other.GetComponent<MazeCell>();

        if (cell != null)
        {
            // Check if it's the goal cell
            
            if (other.gameObject.name == "GOAL_CELL")
            {
                // The goal is recognised by object name; StopCarving sets gameEnded first, so
                // later triggers and collisions return at once.
                StopCarving();
                FocusVignette vignette = FindFirstObjectByType<FocusVignette>();
                if (vignette != null)
                {
                    vignette.OnWin();
                }
                
                CarvingMinigameManager manager = FindFirstObjectByType<CarvingMinigameManager>();
                if (manager != null)
                {
                    // Passes the vignette's winFadeSpeed plus 0.5, or 0.5 alone when no vignette
                    // exists.
                    manager.OnWin(vignette != null ? vignette.winFadeSpeed + 0.5f : 0.5f);
                }

            }
            // Still runs for the goal cell, since the goal branch does not return.
            if (!cell.visited)
            {
                cell.MarkAsTouched();
            }
        }
    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        if (gameEnded) return;
        if (!collision.gameObject.CompareTag("Wall")) return;
        // Wall hits during an active bounce are ignored so the bounce velocity isn't recomputed
        // mid-flight.
        if (bounceTimeLeft > 0f) return;


        Vector2 hitNormal = collision.contacts[0].normal;

        if (moveInput != Vector2.zero)
        {
            // Reflects the intended move, not the current velocity; e.g. input (1,0) at speed 5
            // against normal (-1,0) gives (-5,0) × 1.2 = (-6,0).
            bounceVelocity = Vector2.Reflect(moveInput.normalized * moveSpeed, hitNormal) * bounceStrength;
        }
        else
        {
            // With no input the pen is pushed straight out along the contact normal.
            bounceVelocity = hitNormal * moveSpeed * bounceStrength;
        }

        bounceTimeLeft = bounceDuration;

        if (scrapeSound != null)
		{
			audioSource.PlayOneShot(scrapeSound);
		}
    }

void OnCollisionStay2D(Collision2D collision)
    {
        if (gameEnded) return;
        
        if (collision.gameObject.CompareTag("Wall"))
        {
            // Accumulates time per physics step of contact; at damageRate 0.1 and a 0.02 s step,
            // damagePerHit is deducted about every 5 steps. The timer is not cleared on leaving
            // the wall, so partial time carries into the next contact.
            damageTimer += Time.fixedDeltaTime;

            if (damageTimer >= damageRate)
            {
                qualitySystem.DeductQuality(damagePerHit);
                damageTimer = 0f;
                if (scrapeSound != null)
				{
					audioSource.PlayOneShot(scrapeSound);
				}
            }
        }
    }

    public bool getPenFocus()
    {
        return isFocus;
    }

    // Stop carving completely
    public void StopCarving()
    {
        // Unlike DisablePen, keeps the body simulated and the sprite visible.
        gameEnded = true;
        rb.linearVelocity = Vector2.zero;
        moveInput = Vector2.zero;
        this.enabled = false;
        Debug.Log("Carving stopped - all collisions disabled");
    }
    /// <summary>
    /// Lets DisablePen work even if it is called before Start has cached the components.
    /// </summary>
    private void EnsureReferences()
    {
        if (rb == null)
            rb = GetComponent<Rigidbody2D>();
            
        if (penSprite == null)
            penSprite = GetComponentInChildren<SpriteRenderer>();
            
        if (audioSource == null)
            audioSource = GetComponent<AudioSource>();
    }

    // Call this to stop the pen visually + physically
    public void DisablePen()
    {
        gameEnded = true;
        
        EnsureReferences();
        
        if (rb != null)
        {
            rb.linearVelocity = Vector2.zero;
            rb.simulated = false;
        }

        if (penSprite != null)
        {
            penSprite.enabled = false;
        }

        moveInput = Vector2.zero;
        this.enabled = false;
    }
    
    /// <summary>
    /// Clears bounce, wall-damage and focus-drain state so nothing from the previous run carries
    /// over; relies on rb and penSprite already being set.
    /// </summary>
    public void ResetPen(Vector3 startWorldPos)
    {
        gameEnded = false;
        enabled = true;

        penSprite.enabled = true;
        rb.simulated = true;

        rb.linearVelocity = Vector2.zero;
        rb.angularVelocity = 0f;
        moveInput = Vector2.zero;

        bounceTimeLeft = 0f;
        damageTimer = 0f;
        focusDrainAccumulator = 0f;

        transform.position = startWorldPos;
        penSprite.color = Color.black;
    }
}
