/*
 * Mirrors the mask selector's current cosmetic index into a TextMeshPro label every frame, showing
 * one of six cosmetic names for indices 0 to 5 and a prompt for anything else. Enabling the
 * component sets the index to 6, the value GameManager.mask3ToNext treats as no cosmetic chosen.
 */
using UnityEngine;
using TMPro;

public class ChangeSelectedMaskCosmeticText : MonoBehaviour
{
    public TextMeshProUGUI maskSelctedTextCosmetic;
    public MaskSelector maskSelector;

    void Start()
    {
    }

    void Update()
    {
        if (maskSelector == null) return;

        applySelectedTextCosmeticForMask3();
    }

    void OnEnable()
    {
        // Reset to default when the panel activates
        maskSelector.currentCosmeticIndex = 6;
    }

    void applySelectedTextCosmeticForMask3()
    {
        // Any index outside 0 to 5, including the reset value 6 or a negative one, falls through
        // to the default prompt.
        switch (maskSelector.currentCosmeticIndex)
        {
            case 0:
                maskSelctedTextCosmetic.text = "Rich";
                break;
            case 1:
                maskSelctedTextCosmetic.text = "Powerful";
                break;
            case 2:
                maskSelctedTextCosmetic.text = "Honest";
                break;
            case 3:
                maskSelctedTextCosmetic.text = "Royalty";
                break;
            case 4:
                maskSelctedTextCosmetic.text = "Good Reputation";
                break;
            case 5:
                maskSelctedTextCosmetic.text = "Popular";
                break;
            default:
                maskSelctedTextCosmetic.text = "Select Cosmetic";
                break;
        }
    }
}
