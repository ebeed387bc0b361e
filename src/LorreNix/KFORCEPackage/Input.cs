/*
 * Wraps Unity's axis queries so a KFORCE platform can stand in for named input axes. When the
 * manager exists and the requested name equals the platform's horizontal or vertical input name,
 * the x or y of the platform axis is returned. Any other name, or no manager, goes to
 * UnityEngine.Input. GetPlatformAxis returns the platform vector directly and falls back to the
 * "Horizontal" and "Vertical" axes when there is no manager.
 */
using UnityEngine;
using K = LorreNix.KFORCEPackage.KFORCE_Manager;

namespace LorreNix.KFORCEPackage
{
    public class Input
    {
        public static float GetAxis(string axisName)
        {
            // The horizontal name is checked first, so if both platform names are equal, the x
            // component wins.
            if (K.IsNotNull() && K.Inputs.GetInputHorizontalName() == axisName)
            {
                return K.Inputs.GetAxis().x;
            }
            else if (K.IsNotNull() && K.Inputs.GetInputVerticalName() == axisName)
            {
                return K.Inputs.GetAxis().y;
            }
            else
            {
                return UnityEngine.Input.GetAxis(axisName);
            }
        }

        public static float GetAxisRaw(string axisName)
        {
            if (K.IsNotNull() && K.Inputs.GetInputHorizontalName() == axisName)
            {
                return K.Inputs.GetAxisRaw().x;
            }
            else if (K.IsNotNull() && K.Inputs.GetInputVerticalName() == axisName)
            {
                return K.Inputs.GetAxisRaw().y;
            }
            else
            {
                return UnityEngine.Input.GetAxisRaw(axisName);
            }
        }

        public static Vector2 GetPlatformAxis(bool useXBOXController = true, bool useSensibility = false)
        {
            if (K.IsNull())
            {
                // With no manager, these calls skip the platform checks and read Unity's axes.
                return new Vector2(GetAxis("Horizontal"), GetAxis("Vertical"));
            }
            else
            {
                // useSensibility chooses between the platform axis with sensibility applied and
                // the axis without it.
                Vector2 axis = useSensibility ? K.Inputs.GetAxis() : K.Inputs.GetAxisWithoutSensibility();
                // Only an exactly zero platform vector, with the flag set, falls back to the named
                // axes.
                if (axis == default(Vector2) && useXBOXController)
                {
                    // If the platform input names are "Horizontal" or "Vertical", these calls
                    // route back to the platform and again return its values.
                    return new Vector2(GetAxis("Horizontal"), GetAxis("Vertical"));
                }
                else
                {
                    return axis;
                }
            }
        }
    }
}
