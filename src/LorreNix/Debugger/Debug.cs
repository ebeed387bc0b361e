/*
 * Static helpers that wrap Unity's console logging by building one rich-text line from an optional
 * colored type tag, an optional caller name and the message, with GetColorHex choosing the tag
 * color for both log methods.
 */
using UnityEngine;

namespace LorreNix.Debugger
{
    public class Debug : MonoBehaviour
    {
        /// <summary>
        /// Parts are appended in a fixed order; for example Log("ready", "Player", DebugType.START)
        /// prints &lt;color=#665a3f&gt;&lt;b&gt;[START]&lt;/b&gt;&lt;/color&gt; Player : ready.
        /// </summary>
        public static void Log(string log, string callerName = "", DebugType? debugType = null)
        {
            string fullLog = string.Empty;
            if (debugType != null)
            {
                fullLog += "<color=" + GetColorHex(debugType.Value) + "><b>[" + debugType.Value.ToString() + "]</b></color> ";
            }

            if (callerName != string.Empty)
            {
                fullLog += callerName + " : ";
            }

            fullLog += log;

            // Fully qualified because inside this class the name Debug refers to this class, not
            // to Unity's.
            UnityEngine.Debug.Log(fullLog);
        }

        public static void LogError(string log, string callerName = "", DebugType? debugType = null)
        {
            string fullLog = string.Empty;
            if (debugType != null)
            {
                fullLog += "<color=" + GetColorHex(debugType.Value) + "><b>[" + debugType.Value.ToString() + "]</b></color> ";
            }
            // The red span opens after the type tag, so only the caller name and message turn red
            // while the tag keeps its own color.
            fullLog += "<color=#ff0000>";

            if (callerName != string.Empty)
            {
                fullLog += callerName + " : ";
            }
            fullLog += log + "</color>";

            UnityEngine.Debug.LogError(fullLog);
        }

        public static string GetColorHex(DebugType debugType)
        {
            switch (debugType)
            {
                case DebugType.AWAKE:
                    return "#beb387";

                case DebugType.START:
                    return "#665a3f";

                case DebugType.EVENT:
                    return "#21669b";

                case DebugType.ACTION:
                    return "#844185";

                case DebugType.IA:
                    return "#3b745b";

                case DebugType.PLATFORM:
                    return "#ffa500";

                case DebugType.DEBUG:
                    return "#888888";

                // Any enum value without its own case falls back to a light grey.
                default:
                    return "#e8e8e8";
            }
        }
    }
}
