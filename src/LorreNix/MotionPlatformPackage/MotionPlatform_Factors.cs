/*
 * Holds calibration multipliers set in the inspector for each platform direction, plus the
 * movement step that the controller's smoothing uses to limit how far each axis changes per call.
 */
using UnityEngine;

namespace LorreNix.MotionPlatformPackage
{
    public class MotionPlatform_Factors : MonoBehaviour
    {
        //Calibration
        public float factor_Global = 1f;
        public float factor_Vertical = 1f;
        public float factor_Left = 1f;
        public float factor_Right = 1f;
        public float factor_Front = 1f;
        public float factor_Back = 1f;
        public float factor_Top = 1f;
        public float factor_Bottom = 1f;

        //Save movement relative to fps
        public float movement_step = 1f;

    }
}
