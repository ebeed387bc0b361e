/*
 * Tracks an on/off flexible mode and a sensitivity flag, and maps a two-axis rotation input onto
 * pitch and roll using a coefficient for each axis. Turning the mode off also tells the active
 * controller to stop using custom modifiers, which returns control to its other sources.
 */
using UnityEngine;

namespace LorreNix.MotionPlatformPackage
{
    public class MotionPlatform_FlexibleMode : MonoBehaviour
    {

        public KeyCode toggleKey;
        public bool useSensibility = false;
        protected bool _flexibleMode = false;

        public float coeffPitch = 1f;
        public float coeffRoll = 1f;
        public bool invertPitchAndRoll = true;


        protected virtual void Update()
        {

        }

        public void StartFlexibleMode()
        {
			_flexibleMode = true;
        }

        public void StopFlexibleMode()
        {
            _flexibleMode = false;
            MotionPlatform_Manager.GetActiveController().StopUsingCustomModifiers();
        }


        public void SetFlexibleMode(bool value)
        {
            // Only an actual change of state calls Start or Stop, so passing the same value twice
            // never calls StopUsingCustomModifiers twice.
            if (value == true && !_flexibleMode)
                StartFlexibleMode();
            if (value == false && _flexibleMode)
                StopFlexibleMode();
        }

        public bool IsFlexibleModeActive()
        {
            return _flexibleMode;
        }


        //Move only platform.
        protected Vector2 KFORCERotationsToMotionVR(Vector2 axis)
        {

            // With inversion on, input y feeds pitch and x feeds roll: (0.2, 0.5) with both
            // coefficients at 1 gives (0.5, 0.2).
            if (invertPitchAndRoll)
                return new Vector2(axis.y * coeffPitch, axis.x * coeffRoll);
            else
                return new Vector2(axis.x * coeffPitch, axis.y * coeffRoll);
        }



        // SENSIBILITY MOVEMENT
        public bool IsUsingSensibility()
        {
            return useSensibility;
        }

        public void SetUsingSensibility(bool b)
        {
            useSensibility = b;
        }

    }
}
