// Stand-in for Unity's ParticleSystem: no particles are simulated; the playing state and the
// module values set through the module structs are kept on the system and read back.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_playing = true;
        float m_rateOverTime = 10f;
        Vector3 m_velocity;

        public bool isPlaying { get { return m_playing; } }
        public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule { m_System = this }; } }

        // As in Unity, the child systems play and stop with their parent.
        public void Play() { foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps.m_playing = true; }
        public void Stop() { foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps.m_playing = false; }

        public struct EmissionModule
        {
            internal ParticleSystem m_System;
            public MinMaxCurve rateOverTime { get { return m_System.m_rateOverTime; } set { m_System.m_rateOverTime = value.m_Constant; } }
        }

        public struct VelocityOverLifetimeModule
        {
            internal ParticleSystem m_System;
            public float xMultiplier { get { return m_System.m_velocity.x; } set { m_System.m_velocity.x = value; } }
            public float yMultiplier { get { return m_System.m_velocity.y; } set { m_System.m_velocity.y = value; } }
            public float zMultiplier { get { return m_System.m_velocity.z; } set { m_System.m_velocity.z = value; } }
        }

        // A constant curve, the only mode the scripts use.
        public struct MinMaxCurve
        {
            internal float m_Constant;

            public float Evaluate(float time) { return m_Constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve { m_Constant = constant }; }
        }
    }
}
