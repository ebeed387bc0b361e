/*
 * Each frame places three cursors at the left, right and averaged raw unit centre of mass from the
 * KFORCE manager. It does this by pinning each cursor's anchors to the given point.
 */
using UnityEngine;

namespace LorreNix.KFORCEPackage
{
    public class KFORCE_CenterOfMassPanel : MonoBehaviour
    {
        public RectTransform cursorLeft;
        public RectTransform cursorRight;
        public RectTransform cursor;

        // Update is called once per frame
        void Update()
        {
            // With no manager instance the cursors are left where they were.
            if (KFORCE_Manager.instance == null)
            {
                return;
            }
            PlaceCursor(cursorLeft, KFORCE_Manager.instance.GetUnitCenterOfMass_LeftRaw());
            PlaceCursor(cursorRight, KFORCE_Manager.instance.GetUnitCenterOfMass_RightRaw());
            PlaceCursor(cursor, KFORCE_Manager.instance.GetAverageUnitCenterOfMassRaw());
        }

        private void PlaceCursor(RectTransform rectTransform, Vector2 position)
        {
            // Anchors are normalized to the parent, so (0.5, 0.5) puts the cursor at the parent's
            // centre plus any anchored offset it keeps.
            rectTransform.anchorMin = rectTransform.anchorMax = position;
        }
    }
}
