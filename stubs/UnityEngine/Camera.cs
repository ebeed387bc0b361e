// Stand-in for Unity's Camera. Nothing is drawn; current is the camera that a render callback is
// running for, set by the render step of the Player loop.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        public static Camera current { get; internal set; }
    }
}
