/*
 * Scales a sprite so it fits, fills or stretches across the area the main camera sees, measured in
 * world units minus padding. Start caches the camera and renderer and can fit once; Update refits
 * when the screen resolution changes (if enabled) or the orthographic size drifts, so the sprite
 * follows zoom effects such as CameraFOVPunch's. Only X and Y scale are written, so Z scale and
 * position are untouched.
 */
using UnityEngine;

public class SpriteAutoFit : MonoBehaviour
{
    [Header("Fit Settings")]
    [SerializeField] private FitMode fitMode = FitMode.FitToScreen;
    [SerializeField] private bool maintainAspectRatio = true;
    [SerializeField] private bool fitOnStart = true;
    [SerializeField] private bool updateOnScreenResize = false;
    
    [Header("Padding (in world units)")]
    [SerializeField] private float paddingTop = 0f;
    [SerializeField] private float paddingBottom = 0f;
    [SerializeField] private float paddingLeft = 0f;
    [SerializeField] private float paddingRight = 0f;
    
    [Header("Scale Limits")]
    [SerializeField] private bool useScaleLimits = false;
    [SerializeField] private float minScale = 0.1f;
    [SerializeField] private float maxScale = 10f;

    [Header("Camera Zoom Handling")]
    [SerializeField] private bool updateOnCameraZoom = true;

    private float lastOrthographicSize = 0f;

    private Camera mainCamera;
    private SpriteRenderer spriteRenderer;
    private Vector2 lastScreenSize = Vector2.zero;

    void Start()
    {
        mainCamera = Camera.main;
        spriteRenderer = GetComponent<SpriteRenderer>();
        
        if (mainCamera == null)
        {
            Debug.LogError("Main camera not found!");
            return;
        }
        
        if (spriteRenderer == null)
        {
            Debug.LogError("SpriteRenderer component not found!");
            return;
        }
        
        if (fitOnStart)
        {
            FitSprite();
        }
        
        // Recorded after the first fit so Update does not refit on its first frame.
        lastScreenSize = new Vector2(Screen.width, Screen.height);
        if (mainCamera != null)
        {
            lastOrthographicSize = mainCamera.orthographicSize;
        }
    }

    void Update()
    {
        if (updateOnScreenResize)
        {
            Vector2 currentScreenSize = new Vector2(Screen.width, Screen.height);
            if (currentScreenSize != lastScreenSize)
            {
                FitSprite();
                lastScreenSize = currentScreenSize;
            }
        }

        if (updateOnCameraZoom && mainCamera != null)
        {
            // With a lerping camera this refits each time the size has moved more than 0.01 since
            // the last fit, not on every small step.
            if (Mathf.Abs(mainCamera.orthographicSize - lastOrthographicSize) > 0.01f)
            {
                FitSprite();
                lastOrthographicSize = mainCamera.orthographicSize;
            }
        }
    }

    public void FitSprite()
    {
        if (spriteRenderer == null || spriteRenderer.sprite == null)
        {
            Debug.LogWarning("No sprite to resize!");
            return;
        }

        float screenWidth, screenHeight;
        GetScreenDimensions(out screenWidth, out screenHeight);

        // Padding is in world units and is subtracted from the visible area before scaling.
        float paddedScreenWidth = screenWidth - paddingLeft - paddingRight;
        float paddedScreenHeight = screenHeight - paddingTop - paddingBottom;

        // Sprite bounds are the unscaled local size, so the ratios below are absolute scale
        // values, not factors on the current scale.
        float spriteWidth = spriteRenderer.sprite.bounds.size.x;
        float spriteHeight = spriteRenderer.sprite.bounds.size.y;

        float scaleX = 1f;
        float scaleY = 1f;

        switch (fitMode)
        {
            case FitMode.FitToScreen:
                if (maintainAspectRatio)
                {
                    // Min keeps the whole sprite inside: a 17.78 × 10 view with a 4 × 2 sprite
                    // gives min(4.44, 5) = 4.44, leaving bands above and below.
                    float scale = Mathf.Min(paddedScreenWidth / spriteWidth, paddedScreenHeight / spriteHeight);
                    scaleX = scaleY = scale;
                }
                else
                {
                    scaleX = paddedScreenWidth / spriteWidth;
                    scaleY = paddedScreenHeight / spriteHeight;
                }
                break;

            case FitMode.FillScreen:
                if (maintainAspectRatio)
                {
                    // Max covers the whole view instead: the same numbers give 5, so the sprite
                    // becomes 20 wide and overhangs the 17.78 view.
                    float scale = Mathf.Max(paddedScreenWidth / spriteWidth, paddedScreenHeight / spriteHeight);
                    scaleX = scaleY = scale;
                }
                else
                {
                    scaleX = paddedScreenWidth / spriteWidth;
                    scaleY = paddedScreenHeight / spriteHeight;
                }
                break;

            case FitMode.FitWidth:
                scaleX = paddedScreenWidth / spriteWidth;
                // Without aspect lock the existing Y scale is kept, so only the width changes.
                scaleY = maintainAspectRatio ? scaleX : transform.localScale.y;
                break;

            case FitMode.FitHeight:
                scaleY = paddedScreenHeight / spriteHeight;
                scaleX = maintainAspectRatio ? scaleY : transform.localScale.x;
                break;

            case FitMode.StretchToScreen:
                scaleX = paddedScreenWidth / spriteWidth;
                scaleY = paddedScreenHeight / spriteHeight;
                break;
        }

        if (useScaleLimits)
        {
            // Clamping happens after fitting, so a limited scale may no longer fit or fill the
            // view.
            scaleX = Mathf.Clamp(scaleX, minScale, maxScale);
            scaleY = Mathf.Clamp(scaleY, minScale, maxScale);
        }

        transform.localScale = new Vector3(scaleX, scaleY, transform.localScale.z);
    }

    private void GetScreenDimensions(out float width, out float height)
    {
        if (mainCamera.orthographic)
        {
            // Orthographic size is half the view height, so size 5 gives 10 units tall; width
            // follows from the aspect ratio.
            height = mainCamera.orthographicSize * 2f;
            width = height * mainCamera.aspect;
        }
        else
        {
            // Visible height at the sprite's depth is 2·d·tan(fov/2), e.g. 60° at d = 10 gives
            // about 11.55 units.
            float distance = Mathf.Abs(transform.position.z - mainCamera.transform.position.z);
            height = 2f * distance * Mathf.Tan(mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            width = height * mainCamera.aspect;
        }
    }

    public void UpdateFit()
    {
        FitSprite();
    }

    /// <summary>
    /// Returns the visible area in world units; needs Start to have found the camera.
    /// </summary>
    public Vector2 GetScreenSize()
    {
        float width, height;
        GetScreenDimensions(out width, out height);
        return new Vector2(width, height);
    }

    public enum FitMode
    {
        FitToScreen,
        FillScreen,
        FitWidth,
        FitHeight,
        StretchToScreen
    }
}
