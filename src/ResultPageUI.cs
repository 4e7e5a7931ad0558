using UnityEngine;
using TMPro;

/// <summary>
/// The results page: the satisfaction and its three parts. Its "Next Customer" button is wired to
/// GameManager.ResetToStart.
/// </summary>
public class ResultPageUI : MonoBehaviour
{
    public GameObject resultPanel;
    public TextMeshProUGUI resultText;
    public SatisfactionSystem satisfactionSystem;

    public void ShowResults()
    {
        resultText.text = "Satisfaction: " + satisfactionSystem.satisfaction.ToString("F0") + "%"
            + "\nRequest: " + (satisfactionSystem.requestScore * 100f).ToString("F0") + "%"
            + "\nCarving: " + (satisfactionSystem.carveScore * 100f).ToString("F0") + "%"
            + "\nPainting: " + (satisfactionSystem.paintScore * 100f).ToString("F0") + "%";
        resultPanel.SetActive(true);
    }

    public void HideResults()
    {
        resultPanel.SetActive(false);
    }
}
