/*
 * Declares plain data types. Three are Serializable so Unity can edit them in the inspector; each
 * pairs a name with sprites, an on flag, or a placeholder and value text. The other three pair an
 * Image, Text or GameObject with an Original value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace JalreNor
{   
    [Serializable]
    public class DynamicImageField
    {
        public string name;
        public Sprite placeholderSprite;
        public Sprite replacementSprite;
    }

    [Serializable]
    public class DynamicSectionField
    {
        public string name;
        public bool isOn;
    }

    [Serializable]
    public class ParameterizedTextField 
    {
    	public string name;
    	public string placeholder;
    	public string value;
    }

    public class ImageField
    {
        public Image Image { get; set; }
        public string Name { get; set; }
        public Sprite Original { get; set; }
    }

    public class TextField
    {
        public Text Text { get; set; }
        public string Original { get; set; }
    }

    public class SectionField
    {
        public GameObject GameObject { get; set; }
        public string Name { get; set; }
        public bool Original { get; set; }
    }
}
