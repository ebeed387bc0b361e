/*
 * Turns the platform's averaged center of mass into a joystick-like two-axis input for game code.
 * Each getter first checks that the KFORCE_Manager singleton exists and is in its Reading state,
 * returning zero otherwise. It then maps the manager's unit-range center of mass to -1..1 and,
 * except in GetAxisWithoutSensibility, scales it by Sensitivity and clamps it.
 */
using UnityEngine;
using LorreNix.KFORCEPackage;

namespace LorreNix.KFORCEPackage
{
    public class KFORCE_Input : MonoBehaviour
    {
        #region Input

        [Header("Input settings")]
        public float Sensitivity = 1;

        [Header("Horizontal Axis")]
        public string HorizontalAxisName = "KFORCEAxis_Horizontal";

        [Header("Vertical Axis")]
        public string VerticalAxisName = "KFORCEAxis_Vertical";

        public void SetSensitivity(float value)
        {
            Sensitivity = value;
        }
        /// <summary>
        /// Maps 0..1 to -1..1 per component: (0.75, 0.5) becomes (0.5, 0); GetUnitFromAxis is the
        /// exact inverse.
        /// </summary>
        public static Vector2 GetAxisFormUnit(Vector2 units)
        {
            return (2 * units) - Vector2.one;
        }     
        public static Vector2 GetUnitFromAxis(Vector2 axis)
        {
            return (axis + Vector2.one) / 2;
        }
        /// <summary>
        /// Scales and clamps each component separately, so with Sensitivity 2 the axis (0.5, -0.7)
        /// becomes (1, -1); a Sensitivity of 0 gives zero.
        /// </summary>
        public Vector2 ApplySensitivity(Vector2 axis)
        {
            return new Vector2(Mathf.Clamp(axis.x * Sensitivity, -1, 1), Mathf.Clamp(axis.y * Sensitivity, -1, 1));
        }
        public Vector2 GetAxisRaw()
        {
            if (KFORCE_Manager.instance == null)
            {                   
                return Vector2.zero;
            }
            if (KFORCE_Manager.instance.state != KFORCE_Manager.State.Reading)
            {
                return Vector2.zero;
            }
                      
            // Uses the manager's unsmoothed center of mass, where GetAxis uses the smoothed one.
            return ApplySensitivity(GetAxisFormUnit(KFORCE_Manager.instance.GetAverageUnitCenterOfMassRaw()));
        }
        public Vector2 GetAxis()
        {
            if (KFORCE_Manager.instance == null)
            {                             
                return Vector2.zero;
            }
            if(KFORCE_Manager.instance.state != KFORCE_Manager.State.Reading)
            {
                return Vector2.zero;
            }
        
            return ApplySensitivity(GetAxisFormUnit(KFORCE_Manager.instance.GetAverageUnitCenterOfMass()));
        }
        public Vector2 GetAxisWithoutSensibility()
        {
            if (KFORCE_Manager.instance == null)
            {
                return Vector2.zero;
            }

            if (KFORCE_Manager.instance.state != KFORCE_Manager.State.Reading)
            {
                return Vector2.zero;
            }

            // Skips sensitivity and clamping, so the result is bounded only by the range of the
            // manager's center of mass.
            return GetAxisFormUnit(KFORCE_Manager.instance.GetAverageUnitCenterOfMass());
        }

        public string GetInputHorizontalName()
        {
            return HorizontalAxisName;
        }
        public string GetInputVerticalName()
        {
            return VerticalAxisName;
        }

        #endregion
    }
}
