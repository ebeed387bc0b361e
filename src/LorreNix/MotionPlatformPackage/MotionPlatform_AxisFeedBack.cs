/*
 * Each frame, reads the active controller's current Modifier and shows it on whichever UI elements
 * are assigned: a cursor placed by roll and pitch, a slider for up, and an outline built from the
 * controller's four direction factors. Nothing runs while the manager reports null.
 */
using UnityEngine;

namespace LorreNix.MotionPlatformPackage
{
	public class MotionPlatform_AxisFeedBack : MonoBehaviour
    {
        public RectTransform cursor2D = null;
        public UnityEngine.UI.Slider cursor1D = null;
        public UnityEngine.UI.Extensions.UILineRenderer lineRenderer = null;

        // Update is called once per frame
        void Update()
        {
            if (MotionPlatform_Manager.IsNull()) return;

            Modifier mod = MotionPlatform_Manager.GetActiveController().GetCurrentModifiers();
            // Pitch is used as y and roll as x. Adding 360 before the modulo keeps the angle in
            // 0..360, so roll 0 and pitch -1 give 270.
            float theta = (360f + Mathf.Atan2(mod.pitch, mod.roll) * Mathf.Rad2Deg) % 360f;
            float magnitude = Mathf.Clamp01(new Vector2(mod.roll, mod.pitch).magnitude);
            if (cursor2D)
            {
                // Converts back to an anchor point centred on 0.5. Because the magnitude is
                // clamped to 1, roll 1 and pitch 1 give theta 45 and anchor (0.854, 0.854), which
                // lies on the circle rather than in the corner.
                Vector2 v = new Vector2(.5f + .5f * magnitude * Mathf.Cos(theta * Mathf.Deg2Rad), .5f + .5f * magnitude * Mathf.Sin(theta * Mathf.Deg2Rad));
                cursor2D.anchorMax = v;
                cursor2D.anchorMin = v;
            }
            if (cursor1D)
            {
                // Maps up from -1..1 onto the slider's 0..1.
                cursor1D.normalizedValue = mod.up / 2f + .5f;
            }
            if (lineRenderer && !MotionPlatform_Manager.GetActiveController().IsMovedByCoroutine())
            {
                Vector2[] points = new Vector2[51];
                for (int i = 0; i < 51; i++)
                {
                    // Point 50 uses i % 50 = 0, repeating the first point so the outline closes.
                    float tmpTheta = 2f * Mathf.PI * (i % 50) / 50f;

                    float _x = Mathf.Cos(tmpTheta);
                    float _y = Mathf.Sin(tmpTheta);

                    if (_x > 0)
                        _x *= MotionPlatform_Manager.GetActiveController().plateformFactors.factor_Right;
                    else
                        _x *= MotionPlatform_Manager.GetActiveController().plateformFactors.factor_Left;

                    if (_y > 0)
                        _y *= MotionPlatform_Manager.GetActiveController().plateformFactors.factor_Front;
                    else
                        _y *= MotionPlatform_Manager.GetActiveController().plateformFactors.factor_Back;

                    // Shifts -1..1 into the 0..1 space that the line renderer's points use here.
                    points[i] = (new Vector2(_x, _y) + Vector2.one) / 2;
                }
                lineRenderer.Points = points;
            }
        }
    }
}
