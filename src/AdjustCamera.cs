/*
 * Moves the camera rig up or down by 0.001 units each frame while the up or down arrow is held;
 * holding both cancels out.
 */
using UnityEngine;

public class AdjustCamera : MonoBehaviour
{
    public GameObject CameraRig;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            Vector3 add = CameraRig.transform.position;
            add.y += 0.001f;
            CameraRig.transform.position = add;
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            Vector3 remov = CameraRig.transform.position;
            remov.y -= 0.001f;
            CameraRig.transform.position = remov;
        }

    }
}
