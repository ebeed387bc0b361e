// Stand-in for Unity's RectTransform and RectOffset: a Transform with anchors, pivot and size in
// its parent's rectangle; anchoredPosition is the pivot's offset from the anchors' reference point.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { Vector2 p = anchoredPosition; m_AnchorMin = value; anchoredPosition = p; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { Vector2 p = anchoredPosition; m_AnchorMax = value; anchoredPosition = p; } }

        // The anchors' share of the parent's size, plus sizeDelta.
        internal Vector2 Size
        {
            get { return parent is RectTransform p ? Vector2.Scale(p.Size, m_AnchorMax - m_AnchorMin) + m_SizeDelta : m_SizeDelta; }
        }

        // Where the anchors put the pivot, in the parent's space (origin at the parent's pivot).
        Vector2 AnchorReference
        {
            get
            {
                if (!(parent is RectTransform p)) return Vector2.zero;
                return Vector2.Scale(p.Size, m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot) - p.m_Pivot);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference; }
            set { Vector2 p = value + AnchorReference; localPosition = new Vector3(p.x, p.y, localPosition.z); }
        }
    }

    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
    }
}
