/*
 * Shows the mask selector's current pattern index as text every frame, with six pattern names for
 * indices 0 to 5 and a prompt for any other value. Enabling the component puts the index at 6, the
 * value GameManager.mask2ToNext refuses to move past.
 */
using UnityEngine;
using TMPro;

public class ChangeSelectedMaskPatternText : MonoBehaviour
{
    public TextMeshProUGUI maskSelctedTextPattern;
    public MaskSelector maskSelector;

    void Start()
    {
    }

    void Update()
    {
        if (maskSelector == null) return;

        applySelectedTextPatternForMask2();
    }

    void OnEnable()
    {
        // Reset to default when the panel activates
        maskSelector.currentPatternIndex = 6;
    }

    void applySelectedTextPatternForMask2()
    {
        // Index 6, set by OnEnable, and any other value outside 0 to 5 show the prompt instead of
        // a pattern name.
        switch (maskSelector.currentPatternIndex)
        {
            case 0:
                maskSelctedTextPattern.text = "Smart";
                break;
            case 1:
                maskSelctedTextPattern.text = "Outgoing";
                break;
            case 2:
                maskSelctedTextPattern.text = "Brave";
                break;
            case 3:
                maskSelctedTextPattern.text = "Confident";
                break;
            case 4:
                maskSelctedTextPattern.text = "Down To Earth";
                break;
            case 5:
                maskSelctedTextPattern.text = "Cracked";
                break;
            default:
                maskSelctedTextPattern.text = "Select Pattern";
                break;
        }
    }
}
