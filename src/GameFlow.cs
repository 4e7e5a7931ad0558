using UnityEngine;
using TMPro;

/// <summary>
/// The shooting round: each click on the target is a hit and moves it to a new random point in the
/// play area; enough hits end the round and move the game on.
/// </summary>
public class GameFlow : MonoBehaviour
{
    [Header("References")]
    public RectTransform target;
    public RectTransform playArea;
    public TextMeshProUGUI hitsText;

    [Header("Round Settings")]
    public int hitsNeeded = 5;
    public float hitRadius = 40f;
    public float nextStageDelay = 1f;

    private int hits;
    private bool roundActive = false;

    public void startShooterGame()
    {
        hits = 0;
        roundActive = true;
        MoveTarget();
        UpdateHitsText();
    }

    void Update()
    {
        if (!roundActive) return;

        // Target and mouse are both in screen pixels
        if (Input.GetMouseButtonDown(0) && Vector2.Distance(Input.mousePosition, target.position) <= hitRadius)
        {
            hits++;
            UpdateHitsText();

            if (hits >= hitsNeeded)
            {
                roundActive = false;
                GameManager.Instance.shootingToNext(nextStageDelay);
            }
            else
            {
                MoveTarget();
            }
        }
    }

    void MoveTarget()
    {
        Rect area = playArea.rect;
        target.position = playArea.position + new Vector3(
            Random.Range(area.x, area.x + area.width),
            Random.Range(area.y, area.y + area.height),
            0f
        );
    }

    void UpdateHitsText()
    {
        hitsText.text = "Hits: " + hits + " / " + hitsNeeded;
    }
}
