/*
 * Extension methods that let code holding a base PointerEventData read the world-space ray and
 * read or write the swipe start stored on an OVRPointerEventData. IsVRPointer performs the type
 * check.
 */
namespace UnityEngine.EventSystems
{
    public static class PointerEventDataExtension
    {
        public static bool IsVRPointer(this PointerEventData pointerEventData)
        {
            // check if entry was an actual OVRPointerEventData
            return pointerEventData is OVRPointerEventData;
        }

        /// <summary>
        /// This method and the two swipe methods below cast with as. On a plain PointerEventData
        /// the cast yields null and the member access throws, so callers should check IsVRPointer
        /// first.
        /// </summary>
        public static UnityEngine.Ray GetRay(this PointerEventData pointerEventData)
        {
            OVRPointerEventData ovrPointerEventData = pointerEventData as OVRPointerEventData;
            return ovrPointerEventData.worldSpaceRay;
        }

        public static UnityEngine.Vector2 GetSwipeStart(this PointerEventData pointerEventData)
        {
            OVRPointerEventData ovrPointerEventData = pointerEventData as OVRPointerEventData;
            return ovrPointerEventData.swipeStart;
        }

        public static void SetSwipeStart(this PointerEventData pointerEventData, UnityEngine.Vector2 start)
        {
            OVRPointerEventData ovrPointerEventData = pointerEventData as OVRPointerEventData;
            ovrPointerEventData.swipeStart = start;
        }
    }
}
