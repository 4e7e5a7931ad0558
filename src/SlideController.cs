/*
 * Scrolls this object left by one camera view width per SlideOnce call, lerping over slideDuration
 * in Update while speed blur and an FOV punch play. The sliding and resetting flags make SlideOnce
 * and ResetToStart ignore calls until the current move ends. After maxSlides slides the next
 * SlideOnce, or any ResetToStart, lerps back to the position captured in Start and clears the
 * count.
 */
using UnityEngine;
using System.Collections;

public class SlideController : MonoBehaviour
{
    [Header("Cheat Speed Effects")]
    public SpeedBlurUI speedBlur;
    public CameraFOVPunch fovPunch;

    [Header("Slide Settings")]
    public int maxSlides = 6; // after 6 slides, reset
    public float slideDuration = 0.5f; // seconds per slide

    private Vector3 initialPosition;
    private Vector3 startPos;
    private Vector3 targetPos;
    private float elapsedTime = 0f;

    private int slideCount = 0;
    private bool sliding = false;
    private bool resetting = false;

    private float slideDistance;
    private Camera mainCamera;

    void Start()
    {
        mainCamera = Camera.main;
        CalculateSlideDistance();
        initialPosition = transform.position;
        startPos = transform.position;
        targetPos = startPos;
    }

    /// <summary>
    /// Measured once in Start, so later screen changes don't alter it. Example: orthographicSize 5
    /// and aspect 16:9 give 5 × 2 × 1.78 ≈ 17.8 units per slide. A perspective camera only gets a
    /// warning; the same orthographic formula is still used.
    /// </summary>
    void CalculateSlideDistance()
    {
        if (mainCamera == null)
        {
            Debug.LogError("Main camera not found!");
            return;
        }

        if (!mainCamera.orthographic)
        {
            Debug.LogWarning("Camera is not orthographic!");
        }

        // For orthographic camera, orthographicSize is half the vertical view height
        // Horizontal width (view width) = orthographicSize * 2 * aspect ratio
        float screenWidth = mainCamera.orthographicSize * 2f * mainCamera.aspect;

        // Set slide distance to full horizontal width of the screen
        slideDistance = screenWidth;
    }

    void Update()
    {
        if (!(sliding || resetting)) return;

        elapsedTime += Time.deltaTime;
        // A slideDuration of 0 makes the ratio infinite, which Clamp01 turns into 1, so the move
        // finishes in one frame; clamping also lands exactly on targetPos.
        float t = Mathf.Clamp01(elapsedTime / slideDuration);
        transform.position = Vector3.Lerp(startPos, targetPos, t);

        if (t >= 1f)
        {
            speedBlur?.Hide();
            fovPunch?.PunchOut();

            if (resetting)
            {
                resetting = false;
                slideCount = 0; // Reset cycle
            }

            sliding = false;
        }
    }

    public void SlideOnce()
    {
        if (sliding || resetting) return;

        speedBlur?.Show();
        fovPunch?.PunchIn();

        startPos = transform.position;

        // slideCount runs 1 to maxSlides; with maxSlides 6 the seventh call lerps back home
        // instead.
        if (slideCount < maxSlides)
        {
            targetPos = startPos + Vector3.left * slideDistance;
            slideCount++;
            sliding = true;
        }
        else
        {
            // Begin reset lerp
            targetPos = initialPosition;
            resetting = true;
        }

        elapsedTime = 0f;
    }

    public void ResetToStart()
    {
        if (sliding || resetting) return;

        speedBlur?.Show();
        fovPunch?.PunchIn();

        startPos = transform.position;
        targetPos = initialPosition;
        slideCount = 0;
        resetting = true;
        elapsedTime = 0f;
    }

    /// <summary>
    /// Independent one-off slide by any distance; it sets no flags, leaves slideCount alone and
    /// snaps to the target after the loop.
    /// </summary>
    public IEnumerator SlideRoutine(float distance, float duration)
    {
        speedBlur?.Show();
        fovPunch?.PunchIn();

        Vector3 start = transform.position;
        Vector3 target = start + Vector3.left * distance;
        float elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / duration);
            transform.position = Vector3.Lerp(start, target, t);
            yield return null;
        }
        transform.position = target;

        speedBlur?.Hide();
        fovPunch?.PunchOut();
    }
}
