/*
 * Scales this object to the main orthographic camera's visible width and height on Start, in edit
 * mode too.
 */
using UnityEngine;

[ExecuteAlways]
public class BackgroundAutoFit : MonoBehaviour
{
    void Start()
    {
        Fit();
    }

    void Fit()
    {
        Camera cam = Camera.main;

        float height = 2f * cam.orthographicSize;
        float width = height * cam.aspect;

        transform.localScale = new Vector3(width, height, 1f);
    }
}
