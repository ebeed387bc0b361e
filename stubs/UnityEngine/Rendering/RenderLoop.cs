// Stand-in for Unity's render step (after LateUpdate): each enabled camera on an active object
// "renders" in turn. Nothing is drawn, but the render callbacks are sent with Camera.current set.
using System.Linq;

namespace UnityEngine.Rendering
{
    internal static class RenderLoop
    {
        internal static void Run()
        {
            GameObject[] objects = Player.AllObjects().Where(go => go.activeInHierarchy).ToArray();
            foreach (Camera camera in objects.SelectMany(go => go.GetComponents<Camera>()).ToArray())
            {
                if (!camera.isActiveAndEnabled) continue;
                Camera.current = camera;
                // OnWillRenderObject: scripts beside an enabled renderer on a layer the camera sees.
                foreach (GameObject go in objects)
                {
                    if (!go.activeInHierarchy || (camera.cullingMask & (1 << go.layer)) == 0) continue;
                    if (!go.GetComponents<Renderer>().Any(r => r.enabled)) continue;
                    Send(go, "OnWillRenderObject");
                }
                Send(camera.gameObject, "OnPostRender");
                Camera.current = null;
            }
        }

        static void Send(GameObject go, string message)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled) Player.Send(mb, message);
        }
    }
}
