/*
 * Builds a single winding tunnel of cells from a random start row at startX to a random end row at
 * endX. A randomized A*-style search finds a grid path within the bounds, and each path cell is
 * instantiated as a child at its grid position times spacing. Consecutive cells have their facing
 * walls hidden to join them, and the last cell is marked as the goal. DeleteMaze destroys the
 * children so the tunnel can be rebuilt, and getActualStart exposes the start rolled by the latest
 * generation.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// === Snake / Wiggly Tunnel version ===
public class SnakeTunnelGenerator : MonoBehaviour
{
    [Header("Maze Settings")]
    public float spacing = 1.0f;
    public GameObject cellPrefab;

    [Header("Boundary Settings")]
    public Vector2Int minBounds = new Vector2Int(-10, -10); // Bottom-left limit
    public Vector2Int maxBounds = new Vector2Int(10, 10);   // Top-right limit

    [Header("Randomized Path Settings")]
    public int startX = -10;
    public Vector2Int startYRange = new Vector2Int(-5, 5);
    public int endX = 10;
    public Vector2Int endYRange = new Vector2Int(-5, 5);
    [Range(0, 10)]
    public float wiggleChaos = 5f;

    // Actual values
    private Vector2Int actualStart;
    private Vector2Int actualEnd;

    public GameObject pen;

    void Start()
    {
    }

    public void GenerateMaze()
    {
        GenerateWigglyTunnel();
    }

    void GenerateWigglyTunnel()
    {

        // 1. Roll the actual dice within the allowed range
        actualStart = new Vector2Int(startX, Random.Range(startYRange.x, startYRange.y + 1));
        actualEnd = new Vector2Int(endX, Random.Range(endYRange.x, endYRange.y + 1));

        // Find a path that isn't a straight line
        List<Vector2Int> path = FindRandomizedPath(actualStart, actualEnd);

        // Returns before spawning anything, which leaves actualStart set but no tunnel.
        if (path == null) { Debug.LogError("No valid path found!"); return; }

        MazeCell prevCell = null;

        for (int i = 0; i < path.Count; i++)
        {
            Vector2Int gridPos = path[i];
            Vector3 spawnPos = new Vector3(gridPos.x * spacing, gridPos.y * spacing, 0);

            GameObject cellObj = Instantiate(cellPrefab, spawnPos, Quaternion.identity, transform);
            MazeCell currentCell = cellObj.GetComponent<MazeCell>();

            // The path runs from start to goal, so index 0 is the start cell.
            if (i == path.Count - 1)
            {
                // This is the last cell in the list, so it's our GOAL
                currentCell.SetAsGoal();
                cellObj.name = "GOAL_CELL";
            }
            else
            {
                cellObj.name = $"Segment_{i}";
            }

            if (prevCell != null)
            {
                // Path neighbours are one grid step apart, so exactly one branch in ConnectCells
                // matches.
                ConnectCells(prevCell, currentCell, path[i - 1], gridPos);
            }

            prevCell = currentCell;
        }

        if (pen != null)
        {
            // Move the pen to the start of the tunnel
            pen.transform.position = new Vector3(actualStart.x * spacing, actualStart.y * spacing, 0);
        }
    }

    List<Vector2Int> FindRandomizedPath(Vector2Int start, Vector2Int end)
    {
        // A plain list sorted on each pass; a position can sit in it more than once with different
        // priorities.
        List<Node> openList = new List<Node>();
        HashSet<Vector2Int> closedList = new HashSet<Vector2Int>();
        Dictionary<Vector2Int, Vector2Int> cameFrom = new Dictionary<Vector2Int, Vector2Int>();
        Dictionary<Vector2Int, float> gScore = new Dictionary<Vector2Int, float>();

        openList.Add(new Node(start, 0));
        gScore[start] = 0;
        // start maps to itself, but ReconstructPath stops at start without reading that entry.
        cameFrom[start] = start;

        while (openList.Count > 0)
        {
            // Get node with lowest priority (distance + wiggle)
            openList = openList.OrderBy(n => n.priority).ToList();
            Vector2Int current = openList[0].position;
            openList.RemoveAt(0);

            if (current == end)
                return ReconstructPath(cameFrom, start, end);

            closedList.Add(current);

            foreach (Vector2Int neighbor in new Vector2Int[] { Vector2Int.up, Vector2Int.down, Vector2Int.left, Vector2Int.right })
            {
                Vector2Int next = current + neighbor;

                // Check Bounds: Keep them within the boundary area
                if (next.x < minBounds.x || next.x > maxBounds.x ||
                    next.y < minBounds.y || next.y > maxBounds.y) continue;

                if (closedList.Contains(next)) continue;

                // "Wiggle": Add random movement cost
                float moveCost = gScore[current] + 1 + Random.Range(0f, wiggleChaos);

                if (!gScore.ContainsKey(next) || moveCost < gScore[next])
                {
                    gScore[next] = moveCost;
                    // Adds the straight-line distance to the end, for example 10 for (0, 0) with
                    // the end at (10, 0).
                    float priority = moveCost + Vector2.Distance(next, end);
                    openList.Add(new Node(next, priority));
                    cameFrom[next] = current;
                }
            }
        }
        // Reached only when the end can't be reached, such as when it lies outside the bounds.
        return null;
    }

    List<Vector2Int> ReconstructPath(Dictionary<Vector2Int, Vector2Int> cameFrom, Vector2Int start, Vector2Int end)
    {
        List<Vector2Int> path = new List<Vector2Int>();
        Vector2Int curr = end;
        // Follows the parent links back from end, then reverses them so the list runs from start
        // to end.
        while (curr != start)
        {
            path.Add(curr);
            curr = cameFrom[curr];
        }
        path.Add(start);
        path.Reverse();
        return path;
    }

    void ConnectCells(MazeCell prev, MazeCell current, Vector2Int prevGridPos, Vector2Int currentGridPos)
    {
        // For example, (2, 3) to (3, 3) gives right, so prev loses its right wall and current
        // loses its left.
        Vector2Int diff = currentGridPos - prevGridPos;

        if (diff == Vector2Int.right) { prev.rightWall.SetActive(false); current.leftWall.SetActive(false); }
        else if (diff == Vector2Int.left) { prev.leftWall.SetActive(false); current.rightWall.SetActive(false); }
        else if (diff == Vector2Int.up) { prev.topWall.SetActive(false); current.bottomWall.SetActive(false); }
        else if (diff == Vector2Int.down) { prev.bottomWall.SetActive(false); current.topWall.SetActive(false); }
    }

    public void DeleteMaze()
    {
        // Iterate backwards to safely destroy children
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during the
            // loop.
            Destroy(transform.GetChild(i).gameObject);
        }
        Debug.Log("Maze deleted.");
    }

    // Helper for the priority queue
    private class Node
    {
        public Vector2Int position;
        public float priority;
        public Node(Vector2Int pos, float prio) { position = pos; priority = prio; }
    }

    public Vector2Int getActualStart()
    {
        // Set by each generation; before any generation it is (0, 0).
        return actualStart;
    }
}
