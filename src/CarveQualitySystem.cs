/*
 * Keeps a carving quality score that DeductQuality lowers and ResetQuality restores, shows it
 * every frame as a percentage of maxQuality, and returns it as a 0-1 fraction from
 * GetQualityScore.
 */
using TMPro;
using UnityEngine;

public class CarveQualitySystem : MonoBehaviour
{
    [Header("Quality Settings")]
    public int quality = 100;
    public int maxQuality = 100;
    public int minQuality = 0;

    public TextMeshProUGUI qualityScoreForCarving;

    public void Update()
    {
        // For example, quality 75 of 100 shows 75%, and because this runs every frame it replaces
        // any other text written to the label.
        qualityScoreForCarving.text = "Current Mask Quality: " + ((float)quality / maxQuality * 100f).ToString() + "%";
    }

    public void EnableQualityScoreText()
    {
        qualityScoreForCarving.gameObject.SetActive(true);
    }

    public void DisableQualityScoreText()
    {
        qualityScoreForCarving.gameObject.SetActive(false);
    }


    public void DeductQuality(int amount)
    {
        // Negative amounts are ignored, so a deduction never raises quality.
        if (amount < 0)
        {
            return;
        }

        quality -= amount;

        if (quality < minQuality)
        {
            quality = minQuality;
        }

        Debug.Log("Quality reduced by " + amount + ". Current quality: " + quality);
    }

    public float GetQualityScore()
    {
        qualityScoreForCarving.text = "Current Mask Quality: " + ((float)quality / maxQuality).ToString();
        return (float)quality / maxQuality;
    }

    public void ResetQuality()
    {
        quality = maxQuality;
        Debug.Log("Quality reset to " + quality);
    }

}
