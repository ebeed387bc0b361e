// Stand-in for Randomation Vehicle Physics: the input component's axis names, the camera's input and a drive force's RPM.
using UnityEngine;

public class BasicInput : MonoBehaviour
{
    public string accelAxis, brakeAxis, steerAxis, rollAxis, boostButton, ebrakeAxis;
}

public class CameraControl : MonoBehaviour
{
    public float xInput, yInput;

    public void SetInput(float x, float y) { xInput = x; yInput = y; }
}

[System.Serializable]
public class DriveForce
{
    public float feedbackRPM;
}
