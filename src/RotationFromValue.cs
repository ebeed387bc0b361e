/*
 * Turns this object about local Z like a speedometer needle, reading the value from CarSpeed.speed
 * each frame whenever a listener is assigned.
 */
using UnityEngine;

public class RotationFromValue : MonoBehaviour
{
    public float value = 0;
    public float value_min = 0;
    public float value_max = 100;
    public float angle_min = 0;
    public float angle_max = 90;

    private float _angle;
    public CarSpeed carSpeedListener;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (carSpeedListener != null)
        {
            value = carSpeedListener.speed;
        }
        // Linear map with the lower end clamped only: with the defaults a speed of 30 gives 27°,
        // and 200 gives 180°.
        float ratio = Mathf.Max(0, (value - value_min)) / (value_max - value_min);
        _angle = angle_min * (1 - ratio) + angle_max * ratio;

        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, _angle);
    }
}
