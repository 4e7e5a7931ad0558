using UnityEngine;

/// <summary>
/// Scores the customer's finished mask from three parts, each 0 to 1: the request match, the
/// carving quality and the paint coverage. Satisfaction is their mean as a percentage.
/// </summary>
public class SatisfactionSystem : MonoBehaviour
{
    [Header("References")]
    public DataAutoGenerator generator;
    public MaskSelector maskSelector;
    public CarveQualitySystem carveQualitySystem;
    public MaskPainter maskPainter;

    [Header("Result")]
    public float requestScore;
    public float carveScore;
    public float paintScore;
    public float satisfaction;

    public void CalculateSatisfaction()
    {
        int matches = generator.EvaluateMask(maskSelector.currentEyeIndex, maskSelector.currentPatternIndex, maskSelector.currentCosmeticIndex);

        requestScore = matches / 3f;
        carveScore = carveQualitySystem.GetQualityScore();
        paintScore = maskPainter.GetPaintQuality01();
        satisfaction = (requestScore + carveScore + paintScore) / 3f * 100f;

        Debug.Log("Customer satisfaction: " + satisfaction.ToString("F0") + "%");
    }

    // Clears the result and starts the next customer's carving and painting fresh
    public void ResetForNewCustomer()
    {
        requestScore = 0f;
        carveScore = 0f;
        paintScore = 0f;
        satisfaction = 0f;

        carveQualitySystem.ResetQuality();
        maskPainter.ResetRound();
    }
}
