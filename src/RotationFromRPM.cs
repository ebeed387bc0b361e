/*
 * Rotates this object about its local Z axis in proportion to a value, like a gauge needle. When a
 * DriveForce is assigned, the value comes from its feedbackRPM each frame.
 */
using UnityEngine;

public class RotationFromRPM : MonoBehaviour
{
    public float value = 0;
    public float value_min = 0;
    public float value_max = 100;
    public float angle_min = 0;
    public float angle_max = 90;

    private float _angle;
    public DriveForce transmitionListener;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(transmitionListener != null)
        {
            value = transmitionListener.feedbackRPM;
        }
        // Maps value_min..value_max onto angle_min..angle_max: with the defaults 50 gives 45°.
        // Values below value_min stay at angle_min; values above value_max extrapolate, so 150
        // gives 135°.
        float ratio = Mathf.Max(0, (value - value_min)) / (value_max - value_min);
        _angle = angle_min * (1 - ratio) + angle_max * ratio;

        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, _angle);
    }
}
