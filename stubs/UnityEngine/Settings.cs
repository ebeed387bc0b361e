// Stand-in for Unity's QualitySettings, RenderSettings and SystemInfo: the quality level names and
// the graphics device name are the host's to set; the values set are kept and read back.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static string[] s_names;
        static int s_level;

        static QualitySettings() { Player.ResetHooks += Reset; Reset(); }

        // Unity's default levels, until the host sets its own.
        public static string[] names
        {
            get { return (string[])s_names.Clone(); }
            set { s_names = value; s_level = Mathf.Clamp(s_level, 0, value.Length - 1); }
        }
        public static float lodBias { get; set; }

        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { s_level = Mathf.Clamp(index, 0, s_names.Length - 1); }

        static void Reset()
        {
            s_names = new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
            s_level = s_names.Length - 1;
            lodBias = 1f;
        }
    }

    public static class RenderSettings
    {
        static RenderSettings() { Player.ResetHooks += Reset; Reset(); }

        public static float fogDensity { get; set; }

        static void Reset() { fogDensity = 0.01f; }
    }

    public static class SystemInfo
    {
        static SystemInfo() { Player.ResetHooks += Reset; Reset(); }

        public static string graphicsDeviceName { get; set; }

        // What Unity reports when it runs without a graphics device.
        static void Reset() { graphicsDeviceName = "Null Device"; }
    }
}
