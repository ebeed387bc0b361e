// Stand-in for TextMesh Pro's dropdown: its options and a value clamped to them.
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
    }
}
