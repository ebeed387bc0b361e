// Stand-in for Unity's immediate-mode GUI. Nothing is drawn: each GUI pass records the texts it
// shows in GUI.Drawn, and a button returns true once for a click the host queued with
// GUI.QueueClick(text) before that pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public static class GUI
    {
        static readonly List<string> s_queued = new List<string>(), s_clicks = new List<string>();
        static int s_frame = -1;

        // What the last GUI pass showed, in order.
        public static readonly List<string> Drawn = new List<string>();

        static GUI() { Player.ResetHooks += () => { s_queued.Clear(); s_clicks.Clear(); Drawn.Clear(); s_frame = -1; }; }

        public static void QueueClick(string text) { s_queued.Add(text); }

        internal static bool Show(string text, bool button)
        {
            if (s_frame != Time.frameCount)
            {
                s_frame = Time.frameCount;
                Drawn.Clear();
                s_clicks.Clear();
                s_clicks.AddRange(s_queued);
                s_queued.Clear();
            }
            Drawn.Add(text);
            return button && s_clicks.Remove(text);
        }

        public static bool Button(Rect position, string text) { return Show(text, true); }
    }

    public static class GUILayout
    {
        public static bool Button(string text) { return GUI.Show(text, true); }
        public static void Label(string text) { GUI.Show(text, false); }
    }
}
