/*
 * Applies a FormatManager format to the Text on the same object every frame, in edit mode too,
 * scaling its best-fit maximum size by the screen ratio.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorreNix.Formatting
{
    [ExecuteInEditMode]
    public class TextAutoFormatting : MonoBehaviour
    {
        [SerializeField]
        public int formatIndex = 0;
        private int old_formatIndex = 0;
        Text _text;

        // Use this for initialization
        void Start()
        {
            Update();
        }

        // Update is called once per frame
        void Update()
        {
            if (_text == null)
            {
                _text = GetComponent<Text>();
            }

            if (_text != null && FormatManager.instance)
            {
                // An out-of-range index keeps the last valid one rather than dropping to the
                // default format.
                if (formatIndex >= 0 && formatIndex < FormatManager.instance.formatTypes.Count)
                {
                    old_formatIndex = formatIndex;
                }

                // Size 14 at ratio 0.667 gives floor(9.33) = 9; the clamp keeps the size at least
                // 1.
                int maximumFontSize = Mathf.Max(1, Mathf.FloorToInt(FormatManager.instance.GetFontSize(old_formatIndex) * FormatManager.instance.GetRatio()));

                _text.resizeTextForBestFit = true;
                _text.resizeTextMinSize = 1;
                _text.resizeTextMaxSize = maximumFontSize;
                _text.fontStyle = FormatManager.instance.GetFontStyle(old_formatIndex);
            }
        }
    }
}
