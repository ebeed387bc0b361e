// Stand-in for TextMesh Pro's dropdown: its options, a value clamped to them and its caption.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        int m_Value;
        public List<OptionData> options { get; } = new List<OptionData>();

        public int value
        {
            get { return m_Value; }
            set { if (options.Count > 0) m_Value = Mathf.Clamp(value, 0, options.Count - 1); }
        }

        public TMP_Text captionText { get; set; }

        // Shows the selected option's text in the caption.
        public void RefreshShownValue()
        {
            if (captionText != null && options.Count > 0) captionText.text = options[m_Value].text;
        }
    }

    // TextMesh Pro's text: the string it shows.
    public abstract class TMP_Text : MaskableGraphic
    {
        public string text { get; set; }
    }
}
