// Stand-in for Camera Path's CameraPathAnimator: moves the animated object along the path (the path
// object's children, in order) at pathSpeed metres a second, looping or going back and forth.
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
    public enum orientationModes { none }
    public enum animationModes { loop, pingPong }

    public orientationModes orientationMode;
    public animationModes animationMode;
    public float pathSpeed = 1f;
    // Set by the scene: the object that travels the path.
    public Transform animationObject;

    float m_travelled;

    // Sends the object back to the path's start.
    public void Stop()
    {
        m_travelled = 0;
        Place();
    }

    void Update()
    {
        m_travelled += pathSpeed * Time.deltaTime;
        Place();
    }

    void Place()
    {
        if (animationObject == null) return;
        float length = 0;
        for (int i = 1; i < transform.childCount; i++) length += Vector3.Distance(transform.GetChild(i - 1).position, transform.GetChild(i).position);
        float d = animationMode == animationModes.loop ? Mathf.Repeat(m_travelled, length) : Mathf.PingPong(m_travelled, length);
        Vector3 p = transform.childCount > 0 ? transform.GetChild(0).position : transform.position;
        for (int i = 1; i < transform.childCount && d > 0; i++)
        {
            Vector3 a = transform.GetChild(i - 1).position, b = transform.GetChild(i).position;
            p = a + (b - a).normalized * Mathf.Min(d, Vector3.Distance(a, b));
            d -= Vector3.Distance(a, b);
        }
        animationObject.position = p;
    }
}
