using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays out panels side by side along x, one screen width (plus spacing) apart, so that each slide
/// shows exactly one panel.
/// </summary>
public class PanelAutoPositioner : MonoBehaviour
{
    [Header("Panel Settings")]
    [SerializeField] private Transform[] panels; // Assign your panel transforms in order

    [SerializeField] private bool positionOnStart = true;
    [SerializeField] private bool updateOnScreenResize = true;

    [Header("Spacing")]
    [SerializeField] private float additionalSpacing = 0f; // Extra space between panels

    private Camera mainCamera;
    private float screenWidth;
    private Vector2 lastScreenSize;

    void Start()
    {
        mainCamera = Camera.main;
        if (mainCamera == null)
        {
            Debug.LogError("Main camera not found!");
            return;
        }

        if (positionOnStart)
        {
            PositionPanels();
        }

        // If no main camera is found, Start returns before setting lastScreenSize, so the first
        // Update sees a size change and repositions anyway.
        lastScreenSize = new Vector2(Screen.width, Screen.height);
    }

    void Update()
    {
        if (updateOnScreenResize)
        {
            Vector2 currentScreenSize = new Vector2(Screen.width, Screen.height);
            if (currentScreenSize != lastScreenSize)
            {
                PositionPanels();
                lastScreenSize = currentScreenSize;
            }
        }
    }

    public void PositionPanels()
    {
        if (panels == null || panels.Length == 0)
        {
            Debug.LogWarning("No panels assigned to position!");
            return;
        }

        CalculateScreenWidth();

        // Track which positions we've used to avoid duplicates
        HashSet<Transform> positionedPanels = new HashSet<Transform>();

        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i] == null) continue;

            // Skip if this panel reference has already been positioned
            if (positionedPanels.Contains(panels[i]))
            {
                Debug.Log($"Skipping duplicate panel at index {i} ({panels[i].name}) - already positioned");
                continue;
            }

            Vector3 newPosition = panels[i].position;
            // x is the array index times the step, with null and skipped entries still using up
            // their index. Example: a width of 17.78 with no spacing puts index 2 at 35.56.
            newPosition.x = (screenWidth + additionalSpacing) * i;
            panels[i].position = newPosition;

            positionedPanels.Add(panels[i]); // Mark as positioned
            Debug.Log($"Panel {i} ({panels[i].name}) positioned at x = {newPosition.x}");
        }
    }

    private void CalculateScreenWidth()
    {
        if (mainCamera == null)
        {
            Debug.LogError("Main camera not found!");
            return;
        }

        // With no camera, screenWidth keeps its last value; that is 0 before any successful
        // calculation, which stacks all panels at x = 0.
        if (mainCamera.orthographic)
        {
            // This is the fast, accurate method for orthographic cameras
            screenWidth = mainCamera.orthographicSize * 2f * mainCamera.aspect;
        }
        else
        {
            // For perspective cameras, we need to calculate based on distance
            float distance = Mathf.Abs(transform.position.z - mainCamera.transform.position.z);
            // Visible height at a given distance is 2·d·tan(fov/2). Example: d=10 and fov=60 give
            // about 11.55; times an aspect of 1.78 that is about 20.5 wide.
            float height = 2f * distance * Mathf.Tan(mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            screenWidth = height * mainCamera.aspect;
        }
    }

    // Method to manually reposition a specific panel
    public void MovePanelToPosition(Transform panel, int newPositionIndex)
    {
        if (panel == null) return;

        CalculateScreenWidth();

        Vector3 newPosition = panel.position;
        newPosition.x = (screenWidth + additionalSpacing) * newPositionIndex;
        panel.position = newPosition;

        Debug.Log($"Moved {panel.name} to position {newPositionIndex}");
    }

    // Method to get calculated positions without moving panels
    public float GetPanelXPosition(int index)
    {
        CalculateScreenWidth();
        return (screenWidth + additionalSpacing) * index;
    }

    // Public method to call from UnityEvents
    public void UpdatePositions()
    {
        PositionPanels();
    }

    // Get the number of panels
    public int GetPanelCount()
    {
        return panels != null ? panels.Length : 0;
    }

    // Get panel at specific index
    public Transform GetPanelAtIndex(int index)
    {
        // panels is not null-checked here, unlike GetPanelCount.
        return (index >= 0 && index < panels.Length) ? panels[index] : null;
    }
}
