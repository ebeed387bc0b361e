// Stand-in for Unity's GL immediate-mode drawing: nothing is drawn; each call is recorded in
// GL.Calls (cleared by Player.Reset) so that a host or a test can read what was drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GL
    {
        public const int QUADS = 7;

        public static readonly List<string> Calls = new List<string>();

        static GL() { Player.ResetHooks += Calls.Clear; }

        internal static void Record(string call) { Calls.Add(call); }

        public static void PushMatrix() { Record("PushMatrix"); }
        public static void PopMatrix() { Record("PopMatrix"); }
        public static void LoadOrtho() { Record("LoadOrtho"); }
        public static void Begin(int mode) { Record("Begin(" + mode + ")"); }
        public static void End() { Record("End"); }
        public static void Vertex3(float x, float y, float z) { Record("Vertex3" + new Vector3(x, y, z)); }
    }
}
