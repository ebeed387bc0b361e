/*
 * Spreads the rendering of a set of cameras over frames. Cameras more than angleMax degrees off
 * the main camera's forward direction are disabled. The rest are enabled one at a time, a new one
 * every interval frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class CamerasOptimisation : MonoBehaviour
{
    public Camera mainCamera;
    public Camera[] cameras;
    public float angleMax = 60;
    public float interval;
    private int frameCounter;
    private List<Camera> visiblesCameras;
    // Start is called before the first frame update
    void Start()
    {
        visiblesCameras = new List<Camera>();
        foreach (Camera camera in cameras)
        {
            camera.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        visiblesCameras.Clear();
        foreach (Camera camera in cameras)
        {

            if (Vector3.Angle(mainCamera.transform.forward, camera.transform.position - mainCamera.transform.position) < angleMax)
            {
                visiblesCameras.Add(camera);
            }
            else
            {
                camera.enabled = false;
            }
        }
        for (int i = 0; i < visiblesCameras.Count; i++)
        {
            // With interval 2 and three visible cameras, the counter cycles from 0 to 5. Cameras
            // 0, 1 and 2 render at counts 0, 2 and 4, and none renders at 1, 3 or 5.
            visiblesCameras[i].enabled = ((i * Mathf.RoundToInt(interval)) == frameCounter);
        }
        // An interval that rounds to 0 would make the modulus zero, so the counter is held at 0.
        // Every visible camera then matches and renders each frame.
        if (Mathf.RoundToInt(interval) == 0 || visiblesCameras.Count == 0)
        {
            frameCounter = 0;
        }
        else
        {
            frameCounter = (frameCounter + 1) % (visiblesCameras.Count * Mathf.RoundToInt(interval));
        }
    }
}
