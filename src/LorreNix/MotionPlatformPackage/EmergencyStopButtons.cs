/*
 * Drives the emergency-stop UI for the motion platform controllers. At start every stop button,
 * resume button and the panel are hidden. Each frame, pressing the configured key, Return by
 * default, puts every motion controller into emergency stop. Visibility then follows the active
 * controller: stop buttons show while it is not stopped, and resume buttons and the panel show
 * while it is. The key only stops; clearing needs SetEmergencyStop(false), for example from a
 * resume button.
 */
using UnityEngine;

namespace LorreNix.MotionPlatformPackage
{
    public class EmergencyStopButtons : MonoBehaviour
    {
        public GameObject[] Button_EmergencyStop;
        public GameObject[] Button_Resume;
        public GameObject Panel_EmergencyStop;
        public KeyCode emergencyStop = KeyCode.Return;

        void Start()
        {
            foreach (GameObject button in Button_EmergencyStop)
            {
                if (button != null)
                    button.SetActive(false);
            }
            foreach (GameObject button in Button_Resume)
            {
                if (button != null)
                    button.SetActive(false);
            }
            // Unity's bool conversion is false for a missing or destroyed object, so an unassigned
            // panel is skipped.
            if (Panel_EmergencyStop)
            {
                Panel_EmergencyStop.SetActive(false);
            }
        }
    
        void Update()
        {        
            // The key is handled before the visibility refresh, so the buttons switch in the same
            // frame.
            if (Input.GetKeyDown(emergencyStop))
            {
                SetEmergencyStop(true);
            }

            foreach (GameObject button in Button_EmergencyStop)
            {
                if (button != null)
                {
                    button.SetActive(!MotionPlatform_Manager.GetActiveController().isEmergencyStop());
                }
            }
            foreach (GameObject button in Button_Resume)
            {
                if (button != null)
                {
                    button.SetActive(MotionPlatform_Manager.GetActiveController().isEmergencyStop());
                }
            }
            if (Panel_EmergencyStop)
            {
                Panel_EmergencyStop.SetActive(MotionPlatform_Manager.GetActiveController().isEmergencyStop());
            }
        }

        /// <summary>
        /// Applies the flag to every non-null controller in the manager's list, while the display
        /// reads only the active controller.
        /// </summary>
        public void SetEmergencyStop(bool b)
        {
            foreach (MotionVR_BaseController m in MotionPlatform_Manager.instance.controller_MotionVR)
            {
                if (m != null)
                {
                    Debug.Log("Set EmergencyStop of " + m.gameObject.name + ": " + b);
                    m.SetEmergencyStop(b);
                }
            }
        }
    }
}
