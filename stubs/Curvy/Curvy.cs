// Stand-in for Curvy: a spline through its control points (the spline object's children, in order,
// joined straight), and the example MetaDataController moving its object along a spline at Speed.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public enum CurvyClamping { Loop, PingPong }

    public class CurvySpline : MonoBehaviour
    {
        internal float Length
        {
            get
            {
                float length = 0;
                for (int i = 1; i < transform.childCount; i++) length += Vector3.Distance(transform.GetChild(i - 1).position, transform.GetChild(i).position);
                return length;
            }
        }

        internal Vector3 Interpolate(float distance)
        {
            Vector3 p = transform.childCount > 0 ? transform.GetChild(0).position : transform.position;
            for (int i = 1; i < transform.childCount && distance > 0; i++)
            {
                Vector3 a = transform.GetChild(i - 1).position, b = transform.GetChild(i).position;
                p = a + (b - a).normalized * Mathf.Min(distance, Vector3.Distance(a, b));
                distance -= Vector3.Distance(a, b);
            }
            return p;
        }
    }
}

namespace FluffyUnderware.Curvy.Examples
{
    // Loop starts over at the spline's end; PingPong turns back at either end.
    public class MetaDataController : MonoBehaviour
    {
        public CurvySpline Spline;
        public float Speed;
        public CurvyClamping Clamping;

        float m_travelled;

        void Update()
        {
            if (Spline == null) return;
            m_travelled += Speed * Time.deltaTime;
            float length = Spline.Length;
            transform.position = Spline.Interpolate(Clamping == CurvyClamping.Loop ? Mathf.Repeat(m_travelled, length) : Mathf.PingPong(m_travelled, length));
        }
    }
}
