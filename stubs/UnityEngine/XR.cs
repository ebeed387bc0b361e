// Stand-in for Unity's XR settings and head tracking: the device state is the host's to set
// (loadedDeviceName, isPresent); Recenter is counted in InputTracking.RecenterCount.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        static XRSettings() { Player.ResetHooks += Reset; Reset(); }

        public static bool enabled { get; set; }
        public static string loadedDeviceName { get; set; }
        public static float eyeTextureResolutionScale { get; set; }
        public static bool showDeviceView { get; set; }

        static void Reset()
        {
            enabled = false;
            loadedDeviceName = "";
            eyeTextureResolutionScale = 1f;
            showDeviceView = true;
        }
    }

    public static class XRDevice
    {
        static XRDevice() { Player.ResetHooks += () => isPresent = false; }

        public static bool isPresent { get; set; }
    }

    public static class InputTracking
    {
        static InputTracking() { Player.ResetHooks += () => RecenterCount = 0; }

        public static int RecenterCount { get; private set; }

        public static void Recenter() { RecenterCount++; }
    }
}
