/*
 * Drives a Prosimu P5MP motion platform over a serial port from Unity. Start builds a
 * communication manager from the platform dimensions and safety percentage, then opens the COM
 * port, and Update decides each frame which modifiers to send. Outgoing values pass through the
 * base controller and are scaled by the configured factors. They are then stored as the current
 * modifiers and sent as pitch, negated roll and height. The emergency path resends that stored
 * copy, so it carries a real position only once SendDataToPlatform has run.
 */
using System;
using UnityEngine;
using LorreNix.MotionPlatformPackage.Prosimu_P5MP;

namespace LorreNix.MotionPlatformPackage
{
    [Serializable]
    public class P5MP_Factors : MotionPlatform_Factors
    {
    }

    [Serializable]
    public class P5MP_Settings : MotionPlatform_Settings
    {
        /// <summary>
        /// Dimensions in meters, read only in Start when the manager is constructed, so later
        /// changes do not reach that manager.
        /// </summary>
        public float PLATEFORM_LENGTH_METERS = 1.41f;
        public float PLATEFORM_WIDTH_METERS = 0.9f;
        public float VERRIN_LENGTH_METERS = 0.1f;

        /// <summary>
        /// Kept between 0 and 1 by the inspector and passed to the manager as its fourth
        /// constructor argument.
        /// </summary>
        [Range(0.0f, 1.0f)] public float SECURITY_PERCENTAGE = 0.95f;
    }

    [Serializable]
    public class P5MP_FlexibleMode : MotionPlatform_FlexibleMode
    {
    }

    public class P5MP_Controller : MotionVR_BaseController
    {
        public P5MP_Settings specialPlateformSettings;
        public MotionPlatform_FlexibleMode specialPlateformFlexibleMode;

        public int COMPort;

        Prosimu_P5MP_CommunicationManager P5MPManager;

        /// <summary>
        /// This power cap reaches the platform only when keypad Enter is pressed, not in Start.
        /// </summary>
        [Range(1, 100)]
        public int PowerCap;
        private int currentPowerCap;

        private float timeSinceLastPowerCap;

        protected override void Start()
        {
            // The manager is created from the geometry before the port is opened, and base.Start
            // runs only after BeginMotionControl.
            P5MPManager = new Prosimu_P5MP_CommunicationManager(specialPlateformSettings.PLATEFORM_LENGTH_METERS,
                                                             specialPlateformSettings.PLATEFORM_WIDTH_METERS,
                                                              specialPlateformSettings.VERRIN_LENGTH_METERS,
                                                              specialPlateformSettings.SECURITY_PERCENTAGE);

            // Builds a Windows device path of the form \\.\COM plus the number, a form that also
            // reaches ports above COM9.
            P5MPManager.BeginMotionControl("\\\\.\\COM" + COMPort);

            base.Start();

            currentPowerCap = PowerCap;
        }

        void Update()
        {
            // This key check runs before the active-controller test, so even a non-active P5MP
            // controller can push its power cap.
            if (Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                Debug.Log("Updating power cap to " + PowerCap + " on COM port " + COMPort);
                P5MPManager.SetPowerCap(COMPort, PowerCap);
            }

            if (MotionPlatform_Manager.GetActiveController() != this)
            {
                return;
            }

            // Envoi des informations à la plateforme
            if (P5MPManager.IsLoaded() && specialPlateformSettings)
            {
                if (_isActive)
                {
                    if (_emergencyStop)
                    {
                        // Stops moves and clears the coroutine, parked, centered and script flags
                        // before resending the last position.
                        StopMoves();
                        _isMovedByCoroutine = false;
                        _isParked = false;
                        _isCentered = false;
                        _isControlledByScript = false;
                        SendEmergecyDataToPlateform();
                    }
                    else if (!_isControlledByScript)
                    {
                        if (_controlledByUser)
                            SendDataToPlatform(GetInputModifers());
                        else
                        {
                            if (_useCustomModifiers)
                                SendDataToPlatform(_customModifiers);
                            else
                                SendDataToPlatform(MotionPlatform_Manager.instance.trackedObject);
                        }
                    }
                }
                else
                {
                    // An inactive platform still receives a freshly constructed Modifier each
                    // frame rather than nothing.
                    SendDataToPlatform(new Modifier());
                    Debug.LogWarning("Inactive Platform");
                }
            }
            else Debug.LogWarning("Can't find Platform");
        }

        private void OnDestroy()
        {
            P5MPManager.Dispose();
        }

        protected override void SendDataToPlatform(Modifier customModifiers)
        {
            // The base call receives the unscaled modifiers; the factors are applied only
            // afterwards.
            base.SendDataToPlatform(customModifiers);

            customModifiers = ApplyFactorsToModifiers(customModifiers);

            _currentModifiers = customModifiers;
            // Roll is sent negated, while pitch and height go through unchanged.
            P5MPManager.SendPosition(customModifiers.pitch, -customModifiers.roll, customModifiers.up);
        }

        protected override void SendEmergecyDataToPlateform()
        {
            // The last scaled position is resent as it is, whatever the factors have become.
            P5MPManager.SendPosition(_currentModifiers.pitch, -_currentModifiers.roll, _currentModifiers.up);
        }

        protected override Vector2 PitchRollToVectorModifiers(Vector2 pitchRoll)
        {
            float x = pitchRoll.x;
            float y = pitchRoll.y;

            // Normalises each angle by the manager's real maximum and clamps it to -1..1: with a
            // max x of 10, x = 5 gives 0.5 and x = 15 gives 1.
            float out_x = Mathf.Clamp(x / P5MPManager.GetRealMaxAmplitudes().x, -1, 1);
            float out_y = Mathf.Clamp(y / P5MPManager.GetRealMaxAmplitudes().y, -1, 1);

            return new Vector2(out_x, out_y);
        }

        protected override float HeightDiffToModifier(float heightDiff)
        {
            // Height uses the same normalisation against the top-to-bottom amplitude: with an
            // amplitude of 0.2, a difference of -0.05 gives -0.25.
            return Mathf.Clamp(heightDiff / specialPlateformSettings.AMPLITUDE_TOP_TO_BOTTOM, -1, 1);
        }
    }
}
