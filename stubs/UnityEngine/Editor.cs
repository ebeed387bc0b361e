// Stand-in for Unity's Gizmos, ScreenCapture and the Assertions.Must namespace: editor drawing and
// screen captures; nothing is rendered, so nothing is drawn or written.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) { }
    }
}

namespace UnityEngine.Assertions.Must
{
    // Only named by a using directive.
    public static class MustExtensions { }
}
