/*
 * Fades every SpriteRenderer under this object, plus the extra renderers, over fadeDuration,
 * setting alpha from fadeCurve while keeping each renderer's original colour.
 */
using UnityEngine;

public class CarvingWinAnimation : MonoBehaviour
{
    [Header("Fade Settings")]
    public float fadeDuration = 1.5f;
    public AnimationCurve fadeCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);

    public SpriteRenderer[] extraRenderers; // you can assign source image

    private SpriteRenderer[] mazeRenderers;

    public void PlayFadeOut()
    {

        // The renderers are collected at call time, so cells spawned after Start are included.
        mazeRenderers = GetComponentsInChildren<SpriteRenderer>();

        // Combine maze + anything else
        var allRenderers = new System.Collections.Generic.List<SpriteRenderer>();
        allRenderers.AddRange(mazeRenderers);

        if (extraRenderers != null)
        {
            foreach (var r in extraRenderers)
                if (r != null)
                    allRenderers.Add(r);
        }

        if (allRenderers.Count == 0)
        {
            Debug.LogWarning("Nothing to fade!");
            return;
        }

        // Any earlier fade is stopped so that two routines don't write alpha to the same
        // renderers.
        StopAllCoroutines();
        StartCoroutine(FadeOutRoutine(allRenderers.ToArray()));
    }

    private System.Collections.IEnumerator FadeOutRoutine(SpriteRenderer[] renderers)
    {
        float timer = 0f;

        // Save original colors
        Color[] originalColors = new Color[renderers.Length];
        for (int i = 0; i < renderers.Length; i++)
        {
            originalColors[i] = renderers[i].color;
        }

        while (timer < fadeDuration)
        {
            timer += Time.deltaTime;

            // At a fadeDuration of 1.5 with 0.5 s frames, t runs 0.33, 0.67 and 1.0; the default
            // curve gives alpha 0 at 1, so the last pass is fully clear.
            float t = timer / fadeDuration;
            float alpha = fadeCurve.Evaluate(t);

            for (int i = 0; i < renderers.Length; i++)
            {
                Color c = originalColors[i];
                c.a = alpha;
                renderers[i].color = c;
            }

            yield return null;
        }
    }
}
