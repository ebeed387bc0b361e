// Stand-in for Unity UI's layout: a horizontal group places its active children in a row inside its
// padding, hung from the top left corner, when the layout is rebuilt. Child sizes are kept.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }

        internal abstract void Arrange();
    }

    public class HorizontalLayoutGroup : LayoutGroup
    {
        internal override void Arrange()
        {
            float x = padding.left;
            foreach (Transform child in transform)
            {
                if (!(child is RectTransform rt) || !child.gameObject.activeSelf) continue;
                Vector2 size = rt.Size;
                rt.anchorMin = rt.anchorMax = new Vector2(0f, 1f);
                rt.anchoredPosition = new Vector2(x + size.x * rt.m_Pivot.x, -size.y * (1f - rt.m_Pivot.y));
                x += size.x;
            }
        }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            foreach (LayoutGroup group in layoutRoot.GetComponentsInChildren<LayoutGroup>()) group.Arrange();
        }
    }
}
