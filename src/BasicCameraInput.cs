/*
 * Each physics step, reads two named input axes and passes their values to the CameraControl on
 * the same object.
 */
using UnityEngine;

[DisallowMultipleComponent]
[AddComponentMenu("RVP/C#/Camera/Basic Camera Input", 1)]
public class BasicCameraInput : MonoBehaviour
{
    CameraControl cam;
    public string xInputAxis;
    public string yInputAxis;

    void Start()
    {
        cam = GetComponent<CameraControl>();
    }

    void FixedUpdate()
    {
        // Input is skipped if Start found no CameraControl or either axis name is empty.
        if (cam && !string.IsNullOrEmpty(xInputAxis) && !string.IsNullOrEmpty(yInputAxis))
        {
            cam.SetInput(Input.GetAxis(xInputAxis), Input.GetAxis(yInputAxis));
        }
    }
}
