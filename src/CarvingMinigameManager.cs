/*
 * Runs the maze-carving minigame: ResetMinigame rebuilds the tunnel and moves the pen to its start
 * cell, and OnWin sets hasWon, fades the maze if its generator carries a CarvingWinAnimation, and
 * asks the GameManager to move on after delayTime.
 */
using UnityEngine;

public class CarvingMinigameManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private SatisfactionSystem satisfactionSystem;
    [SerializeField] private GameObject shootingGameManager;
    [SerializeField] private SlideController slideController;
    [SerializeField] private GameObject shootingGameUI;
    [SerializeField] private GameManager gameManager;

    //creates maze object
    public SnakeTunnelGenerator mazeGenerator;
    //creates pen and controlls it
    public PenController pen;

    [Header("Minigame State")]
    public bool hasWon = false;

    void Start()
    {
        // auto find if not assigned
        if (mazeGenerator == null)
            mazeGenerator = FindFirstObjectByType<SnakeTunnelGenerator>();
        if (pen == null)
            pen = FindFirstObjectByType<PenController>();

        // A pen must be assigned or present in the scene, and it starts disabled, so carving waits
        // until something else enables it.
        pen.DisablePen();
       
    }

    void Update()
    {       
        
    }

    // ===============================
    // 🎯 Called when pen reaches goal
    // ===============================
    public void OnWin(float delayTime)
    {
        hasWon = true;   //stops carving     

        Debug.Log("Player won the maze!");

        // Fade the maze out when its generator carries the win animation
        if (mazeGenerator != null)
        {
            CarvingWinAnimation winAnimation = mazeGenerator.GetComponent<CarvingWinAnimation>();
            if (winAnimation != null)
            {
                winAnimation.PlayFadeOut();
            }
        }

        gameManager.carvingToNext(delayTime);
    }

    // ===============================
    // 🔄 Reset minigame & generate maze
    // ===============================
    public void ResetMinigame()
    {
        hasWon = false;

        if (mazeGenerator != null)
        {
            // Destroy is deferred to the end of the frame, so the old cells still exist while the
            // new ones spawn.
            mazeGenerator.DeleteMaze();
            mazeGenerator.GenerateMaze();
        }

        // 🖊️ Reset pen to start
        if (pen != null && mazeGenerator != null)
        {
            // The start cell uses the generator's spacing, as the cells do, so start (-10, 3) at
            // spacing 1 gives (-10, 3, 0); this must follow GenerateMaze, which rolls the start.
            Vector2Int start = mazeGenerator.getActualStart();
            Vector3 startPos = new Vector3(
                start.x * mazeGenerator.spacing,
                start.y * mazeGenerator.spacing,
                0f
            );

            pen.ResetPen(startPos);
        }

        Debug.Log("Minigame reset & carving started.");
    }
}
