/*
 * Holds one maze cell's four wall objects and background sprite, records whether the cell is the
 * goal and whether it has been touched, and tints the background for each state.
 */
using UnityEngine;

public class MazeCell : MonoBehaviour
{
    public bool visited = false;
    private bool hasBeenTouched = false;
    private bool isGoal = false;

    public GameObject leftWall;
    public GameObject rightWall;
    public GameObject topWall;
    public GameObject bottomWall;

    [Header("Visuals")]
    public SpriteRenderer cellBackground;

    public void MarkAsTouched()
    {
        // A goal cell turns gold instead of white when touched, and the flag is set even when
        // there is no background.
        if (cellBackground != null && !isGoal)
        {
            cellBackground.color = Color.white;
        }
        else if (cellBackground != null)
        {
            cellBackground.color = Color.gold;
        }
        hasBeenTouched = true;
    }

    public void SetAsGoal()
    {
        isGoal = true;
        if (cellBackground != null) cellBackground.color = Color.green; // Visual difference
    }

    public bool HasBeenTouched()
    {
        return hasBeenTouched;
    }
}
