/*
 * Eases a UI image's alpha each frame toward maxAlpha after Show or toward zero after Hide; at 60
 * fps and fadeSpeed 8 each frame closes about 13% of the gap.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedBlurUI : MonoBehaviour
{
    public Image blurImage;
    public float maxAlpha = 0.5f;
    public float fadeSpeed = 8f;

    private float targetAlpha;

    void Update()
    {
        Color c = blurImage.color;
        c.a = Mathf.Lerp(c.a, targetAlpha, Time.deltaTime * fadeSpeed);
        blurImage.color = c;
    }

    public void Show() => targetAlpha = maxAlpha;

    public void Hide() => targetAlpha = 0f;
}
