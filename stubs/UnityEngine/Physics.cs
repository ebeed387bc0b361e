// Stand-in for Unity's physics: colliders, rigidbodies, ray casts and trigger messages. Rays and
// overlaps are tested against the world bounds of the enabled colliders on active objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        static HashSet<(Collider, Collider)> s_overlaps = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = Cast(ray, maxDistance);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Cast(new Ray(origin, direction), maxDistance);
        }

        // Nearest first; a ray starting inside a collider does not hit it.
        static RaycastHit[] Cast(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Live())
                if (c.bounds.IntersectRay(ray, out float d) && d >= 0f && d <= maxDistance)
                    hits.Add(new RaycastHit { m_Collider = c, m_Point = ray.GetPoint(d), m_Distance = d });
            // Hits are sorted nearest first here; Unity's RaycastAll gives hits in no guaranteed
            // order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static Collider[] Live()
        {
            return Player.AllObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.m_components.OfType<Collider>()).Where(c => c.enabled).ToArray();
        }

        // Run after each FixedUpdate: OnTriggerEnter / OnTriggerExit when two colliders, one of them
        // a trigger, start or stop overlapping.
        internal static void TriggerStep()
        {
            Collider[] live = Live();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider a = live[i], b = live[j];
                    // No Rigidbody is required here, unlike Unity, which sends trigger messages
                    // only when one of the two colliders has a Rigidbody. OnTriggerStay is never
                    // sent.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a.bounds, b.bounds)) now.Add((a, b));
                }
            var was = s_overlaps;
            s_overlaps = now;
            foreach (var p in now.Where(p => !was.Contains(p))) { Send(p.Item1, "OnTriggerEnter", p.Item2); Send(p.Item2, "OnTriggerEnter", p.Item1); }
            foreach (var p in was.Where(p => !now.Contains(p))) { Send(p.Item1, "OnTriggerExit", p.Item2); Send(p.Item2, "OnTriggerExit", p.Item1); }
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        // Trigger messages reach every script on the object, disabled ones included, as in Unity.
        static void Send(Collider to, string message, Collider other)
        {
            if (!to.m_destroyed) to.gameObject.SendMessage(message, other);
        }

        internal static void Reset() { s_overlaps.Clear(); }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal float m_Distance;

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
        public Vector3 point { get { return m_Point; } }
        public float distance { get { return m_Distance; } }
    }

    public abstract class Collider : Component
    {
        static Collider()
        {
            Player.FixedStepHooks += Physics.TriggerStep;
            Player.ResetHooks += Physics.Reset;
        }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return WorldBounds(); } }

        internal abstract Bounds WorldBounds();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds()
        {
            // The collider is taken as the world-axis box around its eight transformed corners. A
            // rotated box is therefore hit or overlapped in the empty corners of that box, while
            // Unity tests the oriented box itself.
            var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            Vector3 e = size * 0.5f;
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }
    }

    // Values set are read back; nothing is simulated.
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public RigidbodyConstraints constraints { get; set; }
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }
}
