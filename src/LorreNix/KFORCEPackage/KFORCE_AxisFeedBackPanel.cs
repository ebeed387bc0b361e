/*
 * Each frame moves a cursor to the platform axis, with the named-axis fallback on and no
 * sensibility, converted by KFORCE_Input.GetUnitFromAxis into anchor space.
 */
using UnityEngine;
using KI = LorreNix.KFORCEPackage.Input;

namespace LorreNix.KFORCEPackage
{
    public class KFORCE_AxisFeedBackPanel : MonoBehaviour
    {
        public RectTransform cursor;

        // Update is called once per frame
        void Update()
        {
            PlaceCursor(cursor, KFORCE_Input.GetUnitFromAxis(KI.GetPlatformAxis(true, false)));
        }

        private void PlaceCursor(RectTransform rectTransform, Vector2 position)
        {
            // Setting both anchors to one point places the cursor at that fraction of its parent's
            // rect.
            rectTransform.anchorMin = rectTransform.anchorMax = position;
        }
    }
}
