/*
 * Holds a list of named text formats (font size and style) in one scene-wide instance and scales
 * sizes to the screen, and TextAutoFormatting reads it through the static instance each frame.
 * Awake claims the instance, Update claims it again in edit mode and names any unnamed entries,
 * and a lookup with an out-of-range index falls back to a default Format.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorreNix.Formatting
{
    [System.Serializable]
    public class Format
    {
        public string formatName = string.Empty;
        public int fontSize = 14;
        public FontStyle fontStyle;
    }

    [ExecuteInEditMode]
    public class FormatManager : MonoBehaviour
    {
        public static FormatManager instance = null;

        public bool dontDestroyOnLoad = false;
        public Vector2 baseRatio = new Vector2(1920, 1080);
        public List<Format> formatTypes = new List<Format>();

        private void Awake()
        {
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(this);
            }

            if (instance == null)
            {
                instance = this;
            }
            else
            {
                // Only this component is removed, not its GameObject, so a second manager leaves
                // its object in place.
                Destroy(this);
            }
        }

        private void Update()
        {
            if (instance == null)
            {
                // Re-runs Awake whenever no instance is registered, so this manager registers
                // itself even if Awake did not run first.
                Awake();
            }

            for (int i = 0; i < formatTypes.Count; i++)
            {
                if(formatTypes[i].formatName == string.Empty)
                {
                    // Empty names take their index, so the third entry becomes Format_2.
                    formatTypes[i].formatName = "Format_" + i;
                }
            }
        }

        public bool isFormatCreated(int formatIndex)
        {
            return formatIndex >= 0 && formatIndex < formatTypes.Count;
        }

        public Format GetFormat(int formatIndex)
        {
            if ( !isFormatCreated(formatIndex))
            {
                // A fresh Format has size 14 and the default style, so an out-of-range index
                // returns that instead of indexing past the list.
                return new Format();
            }

            return formatTypes[formatIndex];
        }

        public int GetFontSize(int formatIndex)
        {
            return GetFormat(formatIndex).fontSize;
        }

        public FontStyle GetFontStyle(int formatIndex)
        {
            return GetFormat(formatIndex).fontStyle;
        }

        public float GetRatio()
        {
            // Reads the static instance's base size, not this object's. At 1280x720 both ratios
            // are 0.667; at 1920x800 the result is min(1.0, 0.741) = 0.741, so text fits the
            // tighter axis.
            float ratioWidth = Screen.width / instance.baseRatio.x;
            float ratioHeight = Screen.height / instance.baseRatio.y;

            return Mathf.Min(ratioWidth, ratioHeight);
        }
    }
}
