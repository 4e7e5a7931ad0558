/*
 * Copies the mask selector's current eye index into a TextMeshPro label each frame, naming the six
 * eye variants for indices 0 to 5 and showing a prompt otherwise. OnEnable sets the index to 6,
 * which GameManager.mask1ToNext reads as nothing chosen yet.
 */
using UnityEngine;
using TMPro;

public class ChangeSelectedMaskEyeText : MonoBehaviour
{
    public TextMeshProUGUI maskSelctedTextEye;
    public MaskSelector maskSelector;

    void Start()
    {
    }

    void Update()
    {
        // Without a selector the label keeps whatever text it last had.
        if (maskSelector == null) return;

        applySelectedTextEyeForMask1();
    }

    void OnEnable()
    {
        // Reset to default when the panel activates
        maskSelector.currentEyeIndex = 6;
    }

    void applySelectedTextEyeForMask1()
    {
        switch (maskSelector.currentEyeIndex)
        {
            case 0:
                maskSelctedTextEye.text = "Happy";
                break;
            case 1:
                maskSelctedTextEye.text = "Angry";
                break;
            case 2:
                maskSelctedTextEye.text = "Sad";
                break;
            case 3:
                maskSelctedTextEye.text = "Shy";
                break;
            case 4:
                maskSelctedTextEye.text = "Poker Face";
                break;
            case 5:
                maskSelctedTextEye.text = "Surprised";
                break;
            default:
                maskSelctedTextEye.text = "Select Eye";
                break;
        }
    }
}
