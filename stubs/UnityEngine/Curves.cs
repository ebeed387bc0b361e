// Stand-in for Unity's Gradient and AnimationCurve with their keys: evaluated as Unity does (a
// gradient blends its colour and alpha keys linearly; a curve is a Hermite spline through its keys
// with their tangents; both clamp outside their keys).
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        /// <summary>
        /// Any number of keys is kept, while Unity's gradient holds at most eight of each kind.
        /// </summary>
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = colorKeys.OrderBy(k => k.time).ToArray();
            m_AlphaKeys = alphaKeys.OrderBy(k => k.time).ToArray();
        }

        public Color Evaluate(float time)
        {
            int i = Segment(m_ColorKeys.Select(k => k.time).ToArray(), time, out float u);
            Color c = Color.Lerp(m_ColorKeys[i].color, m_ColorKeys[Math.Min(i + 1, m_ColorKeys.Length - 1)].color, u);
            int j = Segment(m_AlphaKeys.Select(k => k.time).ToArray(), time, out float v);
            c.a = Mathf.Lerp(m_AlphaKeys[j].alpha, m_AlphaKeys[Math.Min(j + 1, m_AlphaKeys.Length - 1)].alpha, v);
            return c;
        }

        // The key that starts the segment holding time, and the share of the way to the next key.
        static int Segment(float[] times, float time, out float u)
        {
            u = 0f;
            for (int i = 0; i < times.Length - 1; i++)
            {
                if (time >= times[i + 1]) continue;
                if (time > times[i]) u = (time - times[i]) / (times[i + 1] - times[i]);
                return i;
            }
            return times.Length - 1;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve() { m_Keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys.OrderBy(k => k.time).ToArray(); }

        /// <summary>
        /// Equal times give two keys here, so the curve reads valueStart up to that time and
        /// valueEnd after it; Unity returns one key, reading valueStart everywhere.
        /// </summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        /// <summary>
        /// Only clamping is done outside the keys, Unity's default; this stub has no wrap modes.
        /// </summary>
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            for (int i = 0; i < m_Keys.Length - 1; i++)
            {
                Keyframe a = m_Keys[i], b = m_Keys[i + 1];
                if (time >= b.time) continue;
                // An infinite tangent makes the segment a step.
                if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
                float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                     + (3f * t2 - 2f * t3) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }
}
