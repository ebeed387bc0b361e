// Stand-in for Unity UI Extensions: the line graphic (its points) and the VR input module, which
// hands the VR cursor's enter, exit and submit to the target's handlers.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : MaskableGraphic
    {
        public Vector2[] Points { get; set; } = new Vector2[0];
    }

    public class VRInputModule : UIBehaviour
    {
        public static Vector3 cursorPosition;

        public static void PointerEnter(GameObject obj) { Send<IPointerEnterHandler>(obj, h => h.OnPointerEnter(new PointerEventData())); }
        public static void PointerExit(GameObject obj) { Send<IPointerExitHandler>(obj, h => h.OnPointerExit(new PointerEventData())); }
        public static void PointerSubmit(GameObject obj) { Send<ISubmitHandler>(obj, h => h.OnSubmit(new BaseEventData())); }

        // Like Unity's event system: only active, enabled handlers get the event.
        static void Send<T>(GameObject obj, Action<T> call)
        {
            foreach (T handler in obj.GetComponents<T>())
                if (!(handler is Behaviour b) || b.isActiveAndEnabled) call(handler);
        }
    }
}
