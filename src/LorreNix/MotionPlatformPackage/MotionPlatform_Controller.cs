/*
 * Drives the selected ForceSeat motion platform each frame by turning pitch, roll and up values in
 * the -1 to 1 range into logical top-table positions and sending them through ForceSeatMI. Start
 * begins motion control only when the library is loaded. Update then picks one source per frame:
 * user input, custom modifiers or the manager's tracked transform, unless a script coroutine has
 * taken over. Each send scales the modifiers by the calibration factors and stores them as the
 * current modifiers. It also writes them into the shared m_platformPosition and remembers the
 * result, so an emergency stop can resend the last position.
 */
using MotionSystems;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

namespace LorreNix.MotionPlatformPackage
{
    public class MotionPlatform_Controller : MotionVR_BaseController
    {

        [Header("Settings")]
        protected ForceSeatMI m_fsmi;

        /// <summary>
        /// Last position sent. While the emergency stop is on it is resent unchanged, so the
        /// platform holds its pose instead of taking a new one.
        /// </summary>
        protected FSMI_TopTablePositionLogical _previousPositionLogical = new FSMI_TopTablePositionLogical();
        /// <summary>
        /// Reused for every send. Only pitch, roll and heave are rewritten later, so the size,
        /// state and mask set in Start stay on each position sent.
        /// </summary>
        protected FSMI_TopTablePositionLogical m_platformPosition = new FSMI_TopTablePositionLogical();
        
        protected override void Start()
        {
            m_fsmi = new ForceSeatMI();

            //Init ForceSeat
            if (m_fsmi.IsLoaded())
            {
                m_platformPosition.mask = 0;
                // The struct size is filled in once here, because later sends only change the axis
                // fields.
                m_platformPosition.structSize = (byte)Marshal.SizeOf(m_platformPosition);
                m_platformPosition.state = 0;

                // The mask is set before BeginMotionControl, so the first position sent already
                // carries it.
                m_platformPosition.mask = 6;
                m_fsmi.BeginMotionControl();
            }

            // base.Start runs after the library setup, so it already sees m_fsmi created.
            base.Start();
        }

        protected virtual void Update()
        {
            // Only the controller the manager has selected talks to the hardware; any other one
            // returns at once every frame.
            if (MotionPlatform_Manager.GetActiveController() != this)
                return;

            if (m_fsmi.IsLoaded() && plateformSettings)
            {
                if (_isActive)
                {
                    // An emergency stop cancels any running script move and clears the parked and
                    // centered flags. Because of that, a later ParkIt runs again instead of being
                    // skipped.
                    if (_emergencyStop)
                    {
                        StopMoves();
                        _isMovedByCoroutine = false;
                        
                        _isParked = false;
                        _isCentered = false;
                        _isControlledByScript = false;

                        SendEmergecyDataToPlateform();
                    }
                    else
                    {
                        // While a coroutine such as ParkIt's holds control, Update sends nothing
                        // and leaves that coroutine in charge.
                        if (!_isControlledByScript)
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
                }
                else
                {
                    // An inactive platform still gets a default Modifier every frame, and a
                    // warning is logged every frame.
                    SendDataToPlatform(new Modifier());
                    Debug.LogWarning("Inactive Platform");
                }
            }
            else
                Debug.LogWarning("Can't find Platform");
        }

        protected void OnDestroy()
        {
            // Motion control is ended only when the library is loaded, which matches Start, which
            // only begins it then.
            if (m_fsmi != null)
            {
                if (m_fsmi.IsLoaded())
                {
                    m_fsmi.EndMotionControl();
                    m_fsmi.Dispose();
                }
            }
        }


        public void Activate()
        {
            _isActive = true;
        }

        public void Deactivate()
        {
            _isActive = false;
        }


        //NO MOTION
        public bool IsParked()
        {
            return _isParked;
        }

        public bool IsCentered()
        {
            return _isCentered;
        }


        public void ParkIt()
        {
            // Does nothing if already parked. Otherwise it stops other moves and flags script
            // control so Update stops sending. It then moves to pitch 0, roll 0, up -1 through a
            // coroutine.
            if (!_isParked)
            {
                StopMoves();
                _isParked = true;
                _isCentered = false;
                _isControlledByScript = true;
                StartCoroutine(_GoToPositionAndKeep(new Modifier(0, 0, -1)));
            }
        }


        protected override void SendDataToPlatform(Transform item)
        {
            // A null transform is treated as a default Modifier instead of failing.
            if (item == null)
            {
                SendDataToPlatform(new Modifier());
                return;
            }

            FSMI_TopTablePositionLogical logicalPosition = TransformToLogicPositions(item);
            _previousPositionLogical = logicalPosition;
            m_fsmi.SendTopTablePosLog(ref logicalPosition);
        }

        protected override void SendDataToPlatform(Modifier customModifiers)
        {
            FSMI_TopTablePositionLogical logicalPosition = CustomModifiersToLogicPositions(customModifiers);
            _previousPositionLogical = logicalPosition;
            m_fsmi.SendTopTablePosLog(ref logicalPosition);
        }

        protected override void SendEmergecyDataToPlateform()
        {
            // Resends the stored field as it is, without running the factors again.
            m_fsmi.SendTopTablePosLog(ref _previousPositionLogical);
        }


        //ForceFeedback modif
        protected virtual FSMI_TopTablePositionLogical TransformToLogicPositions(Transform item)
        {
            // The transform becomes modifiers, is scaled by the calibration factors, and is kept
            // as _currentModifiers, so GetCurrentModifiers and the visualisation report what was
            // sent.
            Modifier transformModifiers = TransformToModifiers(item);
            Modifier multiplierModifiers = ApplyFactorsToModifiers(transformModifiers);
            _currentModifiers = multiplierModifiers;
            FSMI_TopTablePositionLogical logicalPosition = ModifierToPositionLogical(_currentModifiers);
            return logicalPosition;
        }

        //KFORCE modif --
        public static Modifier GetModifiersFromTransform(Transform item)
        {
            // Runs the same transform-to-modifiers and factor steps on the manager's active
            // controller without sending anything. It casts that controller to
            // MotionPlatform_Controller.
            Modifier transformModifiers = ((MotionPlatform_Controller)MotionPlatform_Manager.GetActiveController()).TransformToModifiers(item);
            Modifier multiplierModifiers = ((MotionPlatform_Controller)MotionPlatform_Manager.GetActiveController()).ApplyFactorsToModifiers(transformModifiers);
            return multiplierModifiers;
        }

        protected virtual FSMI_TopTablePositionLogical CustomModifiersToLogicPositions(Modifier modifiers)
        {
            // Custom modifiers skip the transform step but still get the calibration factors.
            Modifier frictionModifiers = ApplyFactorsToModifiers(modifiers);
            _currentModifiers = frictionModifiers;
            FSMI_TopTablePositionLogical logicalPosition = ModifierToPositionLogical(_currentModifiers);
            return logicalPosition;
        }


        //Move at SafeSpeed
        protected Modifier ApplyFrictionToModifiers(Modifier modifiers)
        {
            // Limits how far each axis may move from the last result in one call to movement_step
            // times RotationSpeedCoefficient. For example, previous pitch 0, target 1, step 0.1
            // and coefficient 1 give 0.1, then 0.2 on the next call. Min and Max stop an axis at
            // its target without overshooting it.
            float pitch = modifiers.pitch;
            float roll = modifiers.roll;
            float up = modifiers.up;

            if (modifiers.pitch > _previousModifiers.pitch)
            {
                pitch = Mathf.Min(modifiers.pitch, _previousModifiers.pitch + plateformFactors.movement_step * RotationSpeedCoefficient);
            }
            if (modifiers.pitch < _previousModifiers.pitch)
                pitch = Mathf.Max(modifiers.pitch, _previousModifiers.pitch - plateformFactors.movement_step * RotationSpeedCoefficient);

            if (modifiers.roll > _previousModifiers.roll)
                roll = Mathf.Min(modifiers.roll, _previousModifiers.roll + plateformFactors.movement_step * RotationSpeedCoefficient);
            if (modifiers.roll < _previousModifiers.roll)
                roll = Mathf.Max(modifiers.roll, _previousModifiers.roll - plateformFactors.movement_step * RotationSpeedCoefficient);

            if (modifiers.up > _previousModifiers.up)
                up = Mathf.Min(modifiers.up, _previousModifiers.up + plateformFactors.movement_step * RotationSpeedCoefficient);
            if (modifiers.up < _previousModifiers.up)
                up = Mathf.Max(modifiers.up, _previousModifiers.up - plateformFactors.movement_step * RotationSpeedCoefficient);

            // The result becomes the reference for the next call, so the limit holds across
            // consecutive calls.
            _previousModifiers = new Modifier(pitch, roll, up);
            return _previousModifiers;
        }

        protected float ApplyMotionSystemFactors(float modifier, float min, float max)
        {
            // Maps -1..1 linearly onto min..max. With -32767 and 32767, an input of 0 gives 0, 1
            // gives 32767 and 0.5 gives 16383.5; inputs outside -1..1 land outside min..max.
            return (((modifier + 1f) / 2f) * (max - min)) + min;
        }

        protected FSMI_TopTablePositionLogical ModifierToPositionLogical(Modifier modifiersFriction)
        {
            // The short cast drops the fraction, so 16383.5 becomes 16383.
            m_platformPosition.pitch = (short)ApplyMotionSystemFactors(modifiersFriction.pitch, plateformSettings.PLATFORM_POSITION_LOGIC_MIN, plateformSettings.PLATFORM_POSITION_LOGIC_MAX);
            m_platformPosition.roll = (short)ApplyMotionSystemFactors(modifiersFriction.roll, plateformSettings.PLATFORM_POSITION_LOGIC_MIN, plateformSettings.PLATFORM_POSITION_LOGIC_MAX);
            m_platformPosition.heave = (short)ApplyMotionSystemFactors(modifiersFriction.up, plateformSettings.PLATFORM_POSITION_LOGIC_MIN, plateformSettings.PLATFORM_POSITION_LOGIC_MAX);
            return m_platformPosition;
        }
    }
}
