// Stand-in for Unity UI's graphics: Graphic (colour), MaskableGraphic, Image, RawImage and Text
// (string, font style, best fit). Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        Material m_Material;

        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get { return m_Material ?? (m_Material = new Material(Shader.Find("UI/Default"))); } set { m_Material = value; } }
        /// <summary>
        /// Returns null here, where Unity's Graphic gives a white texture and Image gives its
        /// sprite's texture.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public override Texture mainTexture { get { return texture; } }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public FontStyle fontStyle { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
    }
}
