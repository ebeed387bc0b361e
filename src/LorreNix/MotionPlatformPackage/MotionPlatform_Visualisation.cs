/*
 * Mirrors the active controller's current modifiers onto a scene model each frame by tilting and
 * raising the platform and stretching the piston to match. For a P5MP_Controller the angles and
 * height stay at zero.
 */
using UnityEngine;

namespace LorreNix.MotionPlatformPackage
{
    public class MotionPlatform_Visualisation : MonoBehaviour
    {
        public Transform Base;
        public Transform Piston;
        public Transform Platform;

        void Update()
        {
            if (MotionPlatform_Manager.GetActiveController() != null)
            {
                Modifier modifiers = MotionPlatform_Manager.GetActiveController().GetCurrentModifiers();
                float pitch = 0;
                float roll = 0;
                float up = 0;

                //Altitude
                if (MotionPlatform_Manager.GetActiveController().GetType() == typeof(P5MP_Controller))
                {
                }
                else
                {
                    // Modifiers span -1 to 1, so half the amplitude is the tilt each way: a
                    // modifier of 1 with a front-to-back amplitude of 26 tilts 13 degrees.
                    pitch = modifiers.pitch * MotionPlatform_Manager.GetActiveController().plateformSettings.AMPLITUDE_FRONT_TO_BACK / 2f;
                    roll = modifiers.roll * MotionPlatform_Manager.GetActiveController().plateformSettings.AMPLITUDE_LEFT_TO_RIGHT / 2f;
                    up = modifiers.up; // 'Up' is already between -1 and 1
                }

                try
                {
                    Platform.localEulerAngles = new Vector3(pitch, 0f, -roll);
                    // An up value of -1 puts the platform at 0.2, 0 at 0.5 and 1 at 0.8. The
                    // piston's scale then follows that height, so a height of 0.5 gives a scale of
                    // 1.25.
                    Platform.localPosition = Vector3.up * Mathf.Lerp(0.2f, 0.8f, (up / 2f) + 0.5f);
                    Piston.localScale = new Vector3(1f, Mathf.Lerp(0f, 2.5f, Platform.localPosition.y), 1f);
                }
                catch (System.Exception)
                {
                    Debug.Log(pitch + ":" + roll + ":" + up);
                }

            }
        }
    }
}
