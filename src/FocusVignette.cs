/*
 * Drives a URP vignette that tracks the pen: Start clones the volume profile and enables the
 * overrides, and each Update centres the vignette on the pen's viewport position, eases intensity
 * toward intensity or zero depending on the show flag, and eases smoothness toward a fixed focused
 * value or a sine breathing value. The public controls only set that flag, and OnWin also starts
 * an unscaled-time intensity fade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class FocusVignette : MonoBehaviour
{
    [Header("Intensity Settings")]
    public float intensity = 1f;
    public float intensityTransitionSpeed = 2f;
    public float fadeInSpeed = 3f;
    public float fadeOutSpeed = 3f;

    [Header("References")]
    public Volume postProcessVolume;
    public Transform penTransform;
    public Camera mainCamera;
    public PenController penController;

    [Header("Smoothness Settings")]
    public float minSmoothness = 0.2f;
    public float maxSmoothness = 0.5f;
    public float focusedSmoothness = 0.8f;
    public float speed = 2f;
    public float smoothnessTransitionSpeed = 2f;

    [Header("Win Settings")]
    public float winFadeSpeed = 2f;

    private Vignette vignette;
    private float targetSmoothness;
    private bool isVignetteActive = false;
    private float currentIntensity;


    private void Start()
    {
        if (postProcessVolume.profile != null)
        {
            // Cloning keeps these edits on this volume instead of on the shared profile asset.
            postProcessVolume.profile = Instantiate(postProcessVolume.profile);

            if (postProcessVolume.profile.TryGet(out vignette))
            {
                vignette.intensity.overrideState = true;
                vignette.center.overrideState = true;
                vignette.smoothness.overrideState = true;
                vignette.intensity.value = 0f;
            }
        }

        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
    }

    private void Update()
    {
        // Nothing runs without a vignette override in the profile or a pen controller.
        if (vignette == null || penController == null)
        {
            return;
        }

        // Track pen in screen space
        if (penTransform != null && mainCamera != null)
        {
            Vector3 penScreenPos = mainCamera.WorldToViewportPoint(penTransform.position);
            // Viewport space runs from 0 to 1 across the screen, like the vignette center, so a
            // pen in the middle of the screen gives (0.5, 0.5).
            vignette.center.value = new Vector2(penScreenPos.x, penScreenPos.y);
        }

        // Show / Hide
        if (isVignetteActive)
        {
            // MoveTowards takes fixed steps, so at a fadeInSpeed of 3 the change from 0 to 1 takes
            // about a third of a second.
            currentIntensity = Mathf.MoveTowards(
                currentIntensity,
                intensity,
                Time.deltaTime * fadeInSpeed
            );

            // Smoothness control
            if (penController.getPenFocus())
            {
                targetSmoothness = focusedSmoothness;
            }
            else
            {
                // breathe swings between 0 and 1 with a period of 2π/speed, about 3.1 s at speed
                // 2.
                float breathe = (Mathf.Sin(Time.time * speed) + 1f) / 2f;
                targetSmoothness = Mathf.Lerp(minSmoothness, maxSmoothness, breathe);
            }
        }
        else
        {
            currentIntensity = Mathf.MoveTowards(
                currentIntensity,
                0f,
                Time.deltaTime * fadeOutSpeed
            );
        }

        vignette.intensity.value = currentIntensity;

        // Lerping by a deltaTime fraction closes part of the gap each frame, and while the
        // vignette is hidden targetSmoothness keeps its last value.
        vignette.smoothness.value = Mathf.Lerp(
            vignette.smoothness.value,
            targetSmoothness,
            Time.deltaTime * smoothnessTransitionSpeed
        );
    }

    // ==============================
    // Public Controls
    // ==============================

    public void ShowVignette()
    {
        isVignetteActive = true;
    }

    public void HideVignette()
    {
        isVignetteActive = false;
    }

    public void ToggleVignette()
    {
        isVignetteActive = !isVignetteActive;
    }

    // ==============================
    // WIN FADE OUT
    // ==============================
    public void OnWin()
    {
        // Disable normal effect
        ToggleVignette();

        StartCoroutine(FadeOutVignette());
    }

    private IEnumerator FadeOutVignette()
    {
        float startIntensity = vignette.intensity.value;
        float t = 0f;

        while (t < winFadeSpeed)
        {
            // Unscaled time keeps the fade moving when timeScale is 0, and winFadeSpeed acts as a
            // duration in seconds.
            t += Time.unscaledDeltaTime;

            vignette.intensity.value = Mathf.Lerp(
                startIntensity,
                0f,
                t / winFadeSpeed
            );

            yield return null;
        }

        vignette.intensity.value = 0f;
    }
}
