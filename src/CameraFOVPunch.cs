/*
 * Eases an orthographic camera's size toward a target each frame; PunchIn sets the target to
 * speedSize and PunchOut sets it back to normalSize.
 */
using UnityEngine;

public class CameraFOVPunch : MonoBehaviour
{
    public Camera cam;
    
	[Header("Orthographic Zoom")]
    public float normalSize = 5f;     
    public float speedSize = 4.2f;     
    public float lerpSpeed = 10f;
    private float targetSize;

	private void Start()
    {
        if (!cam) cam = Camera.main;
        cam.orthographic = true;
        targetSize = normalSize;
    }
    private void Update()
    {
        // Closes about 10 × 1/60 ≈ 0.17 of the remaining gap per frame at 60 fps.
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, targetSize, Time.deltaTime * lerpSpeed);
    }

    public void PunchIn()
    {
        targetSize = speedSize;
    }

    public void PunchOut()
    {
        targetSize = normalSize;
    }

}
