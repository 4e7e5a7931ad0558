using UnityEngine;

/// <summary>
/// Holds the player's choice of eye, pattern and cosmetic and shows each chosen variant on the
/// mask's layers. Indices 0 to 5 follow the panels' labels; 6 means nothing is chosen yet.
/// </summary>
public class MaskSelector : MonoBehaviour
{
    [Header("Current Choice")]
    public int currentEyeIndex = 6;
    public int currentPatternIndex = 6;
    public int currentCosmeticIndex = 6;

    [Header("Mask Layers")]
    public SpriteRenderer eyeLayer;
    public SpriteRenderer patternLayer;
    public SpriteRenderer cosmeticLayer;

    [Header("Variants")]
    public Sprite[] eyeSprites;
    public Sprite[] patternSprites;
    public Sprite[] cosmeticSprites;

    public void SelectEye(int index)
    {
        currentEyeIndex = index;
        eyeLayer.sprite = eyeSprites[index];
    }

    public void SelectPattern(int index)
    {
        currentPatternIndex = index;
        patternLayer.sprite = patternSprites[index];
    }

    public void SelectCosmetic(int index)
    {
        currentCosmeticIndex = index;
        cosmeticLayer.sprite = cosmeticSprites[index];
    }

    // Clears the choice and the layers for the next customer
    public void ResetMask()
    {
        currentEyeIndex = 6;
        currentPatternIndex = 6;
        currentCosmeticIndex = 6;

        eyeLayer.sprite = null;
        patternLayer.sprite = null;
        cosmeticLayer.sprite = null;
    }
}
