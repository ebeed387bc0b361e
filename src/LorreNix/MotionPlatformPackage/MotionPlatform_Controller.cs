using MotionSystems;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

namespace LorreNix.MotionPlatformPackage
{
    /// <summary>
    /// Per-frame driver for a ForceSeatMI seat: picks emergency hold, scripted moves, keyboard,
    /// custom values or the tracked object, in that priority, and sends one logical position each
    /// frame.
    /// </summary>
    public class MotionPlatform_Controller : MotionVR_BaseController
    {

        [Header("Settings")]
        protected ForceSeatMI m_fsmi;

        protected FSMI_TopTablePositionLogical _previousPositionLogical = new FSMI_TopTablePositionLogical();
        protected FSMI_TopTablePositionLogical m_platformPosition = new FSMI_TopTablePositionLogical();
        private Coroutine C_ReturnToCurrentPosition;
        
        protected virtual void Start()
        {
            // Created unconditionally so Update and OnDestroy can call IsLoaded without a null
            // check; every hardware call is gated on IsLoaded.
            m_fsmi = new ForceSeatMI();

            //Init ForceSeat
            if (m_fsmi.IsLoaded())
            {
                m_platformPosition.mask = 0;
                // The native side reads structSize, so it must match the marshalled size of the
                // struct; it is set once because m_platformPosition is reused for every send.
                m_platformPosition.structSize = (byte)Marshal.SizeOf(m_platformPosition);
                m_platformPosition.state = 0;

                // The mask is overwritten here; only the axes selected by this value are taken
                // from the struct by the seat.
                m_platformPosition.mask = 6;
                m_fsmi.BeginMotionControl();
            }

            _isActive = MotionPlatform_Manager.instance.activeOnStart;
        }

        protected virtual void Update()
        {
            // Every controller in the scene runs Update, but only the one the manager reports as
            // active may talk to hardware.
            if (MotionPlatform_Manager.GetActiveController() != this)
                return;

            if (m_fsmi.IsLoaded() && plateformSettings)
            {
                if (_isActive)
                {
                    if (_emergencyStop)
                    {
                        // Emergency stop cancels park, centre and restore coroutines and clears
                        // their flags, so releasing the stop falls back to live input instead of
                        // resuming a scripted move.
                        StopAllCoroutines();
                        _isMovedByCoroutine = false;
                        
                        _isParked = false;
                        _isCentered = false;
                        _isControlledByScript = false;

                        // Resends the last position every frame so the seat freezes where it is
                        // rather than jumping to neutral.
                        SendEmergecyDataToPlateform();
                    }
                    else
                    {
                        // While a park or centre coroutine owns the seat, live sources are skipped
                        // so the two never send in the same frame.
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
                    // An inactive but loaded platform is held at neutral, which is mid-range on
                    // every axis.
                    SendDataToPlatform(new Modifier());
                    Debug.LogWarning("Inactive Platform");
                }
            }
            else
                Debug.LogWarning("Can't find Platform");
        }

        protected void OnDestroy()
        {
            if (m_fsmi != null)
            {
                if (m_fsmi.IsLoaded())
                {
                    // Motion control is ended before Dispose so the seat is released while the
                    // native handle is still valid.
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


        public void SetEmergencyStop(bool value)
        {
            _emergencyStop = value;
        }

        public bool isEmergencyStop()
        {
            return _emergencyStop;
        }


        public void StartUsingCustomModifiers(Vector2 customModifiers, float heightModifier = 0f)
        {
            _useCustomModifiers = true;
            _customModifiers = new Modifier(customModifiers.x, customModifiers.y, heightModifier);
        }

        public void StopUsingCustomModifiers()
        {
            _useCustomModifiers = false;
            _customModifiers = new Modifier();
        }


        public Modifier GetCurrentModifiers()
        {
            return _currentModifiers;
        }


        //INPUT USER
        public void SetControllerByUser(bool b)
        {
            _controlledByUser = b;
        }

        public bool IsControllerByUser()
        {
            return _controlledByUser;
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
            // Repeated calls while already parked do nothing, so a button held down does not
            // restart the one-second move.
            if (!_isParked)
            {
                StopAllCoroutines();
                _isParked = true;
                _isCentered = false;
                _isControlledByScript = true;
                // Heave -1 is the bottom of the range, pitch and roll level.
                StartCoroutine(_GoToPositionAndKeep(new Modifier(0, 0, -1)));
            }
        }

        public void CenterIt()
        {
            if (!_isCentered)
            {
                StopAllCoroutines();
                _isParked = false;
                _isCentered = true;
                _isControlledByScript = true;
                StartCoroutine(_GoToPositionAndKeep(new Modifier(0, 0, 0)));
            }
        }

        /// <summary>
        /// Only meaningful after ParkIt or CenterIt; with live control already in charge it does
        /// nothing.
        /// </summary>
        public void RestoreIt()
        {
            if (_isControlledByScript)
            {
                StopAllCoroutines();

                // StopAllCoroutines does not touch _isControlledByScript, so this second test is
                // always true here.
                if (_isControlledByScript)
                {
                    C_ReturnToCurrentPosition = StartCoroutine(_ReturnToCurrentPosition());
                }
            }
        }

        public bool IsMovedByCoroutine()
        {
            return _isMovedByCoroutine;
        }


        protected virtual void SendDataToPlatform(Transform item)
        {
            // A missing tracked object sends neutral rather than throwing each frame.
            if (item == null)
            {
                SendDataToPlatform(new Modifier());
                return;
            }

            FSMI_TopTablePositionLogical logicalPosition = TransformToLogicPositions(item);
            // Kept so an emergency stop can keep holding this exact position.
            _previousPositionLogical = logicalPosition;
            m_fsmi.SendTopTablePosLog(ref logicalPosition);
        }

        protected virtual void SendDataToPlatform(Modifier customModifiers)
        {
            FSMI_TopTablePositionLogical logicalPosition = CustomModifiersToLogicPositions(customModifiers);
            _previousPositionLogical = logicalPosition;
            m_fsmi.SendTopTablePosLog(ref logicalPosition);
        }

        protected virtual void SendEmergecyDataToPlateform()
        {
            // Passed by ref to the native call; the stored last position is what gets resent.
            m_fsmi.SendTopTablePosLog(ref _previousPositionLogical);
        }


        //ForceFeedback modif
        protected virtual FSMI_TopTablePositionLogical TransformToLogicPositions(Transform item)
        {
            Modifier transformModifiers = TransformToModifiers(item);
            Modifier multiplierModifiers = ApplyFactorsToModifiers(transformModifiers);
            _currentModifiers = multiplierModifiers;
            FSMI_TopTablePositionLogical logicalPosition = ModifierToPositionLogical(_currentModifiers);
            return logicalPosition;
        }

        //KFORCE modif --
        public static Modifier GetModifiersFromTransform(Transform item)
        {
            Modifier transformModifiers = ((MotionPlatform_Controller)MotionPlatform_Manager.GetActiveController()).TransformToModifiers(item);
            Modifier multiplierModifiers = ((MotionPlatform_Controller)MotionPlatform_Manager.GetActiveController()).ApplyFactorsToModifiers(transformModifiers);
            return multiplierModifiers;
        }

        protected virtual FSMI_TopTablePositionLogical CustomModifiersToLogicPositions(Modifier modifiers)
        {
            Modifier frictionModifiers = ApplyFactorsToModifiers(modifiers);
            _currentModifiers = frictionModifiers;
            FSMI_TopTablePositionLogical logicalPosition = ModifierToPositionLogical(_currentModifiers);
            return logicalPosition;
        }



        /// <summary>
        /// Maps a transform to modifiers in -1..1 per axis; height is measured from basePosition,
        /// and half the amplitude counts as full travel. Example: amplitude 1, 0.25 above base,
        /// modifier 0.5.
        /// </summary>
        protected Modifier TransformToModifiers(Transform item)
        {
            Vector2 PitchRoll = TransformToPitchRoll(item); // in degree
            float heightOffset = item.position.y - basePosition.y;

            Vector2 vectorModifiers = PitchRollToVectorModifiers(PitchRoll);
            heightOffset = Mathf.Clamp(heightOffset / (plateformSettings.AMPLITUDE_TOP_TO_BOTTOM / 2f), -1f, 1f);

            Modifier modifiers = new Modifier(vectorModifiers, heightOffset);
            return modifiers;
        }

        protected Vector2 TransformToPitchRoll(Transform item)
        {
            // Forward and right flattened onto the ground plane are the level reference; if either
            // points straight up or down its flattened form is zero and that angle comes out as 0.
            Vector3 flatForward = new Vector3(item.forward.x, 0, item.forward.z).normalized;
            Vector3 flatRight = new Vector3(item.right.x, 0, item.right.z).normalized;
            // Sign flipped so nose up gives positive pitch in the seat's convention.
            float pitch = -SignedAngle(item.forward, flatForward, item.right);
            float roll = SignedAngle(item.right, flatRight, item.forward);
            return new Vector2(pitch, roll);
        }

        protected Vector2 PitchRollToVectorModifiers(Vector2 pitchRoll)
        {
            float Pitch = pitchRoll.x;
            float Roll = pitchRoll.y;

            // Half the amplitude in degrees maps to ±1. Example: amplitude 26, pitch 6.5° gives
            // 0.5, and 20° clamps to 1.
            float ModifierX = Mathf.Clamp(Pitch / (plateformSettings.AMPLITUDE_FRONT_TO_BACK / 2f), -1f, 1f);
            float ModifierY = Mathf.Clamp(Roll / (plateformSettings.AMPLITUDE_LEFT_TO_RIGHT / 2f), -1f, 1f);

            return new Vector2(ModifierX, ModifierY);
        }


        //Factors
        protected Modifier ApplyFactorsToModifiers(Modifier modifiers)
        {
            Modifier modifiersFactors = new Modifier(modifiers.pitch, modifiers.roll, modifiers.up);
            if (modifiersFactors.pitch > 0)
                modifiersFactors.pitch = plateformFactors.factor_Front * modifiers.pitch;
            else
                modifiersFactors.pitch = plateformFactors.factor_Back * modifiers.pitch;
            if (modifiersFactors.roll > 0)
                modifiersFactors.roll = plateformFactors.factor_Right * modifiers.roll;
            else
                modifiersFactors.roll = plateformFactors.factor_Left * modifiers.roll;

            if (modifiersFactors.up > 0)
                modifiersFactors.up = plateformFactors.factor_Top * modifiers.up;
            else
                modifiersFactors.up = plateformFactors.factor_Bottom * modifiers.up;

            return modifiersFactors;
        }


        //Move at SafeSpeed
        protected Modifier ApplyFrictionToModifiers(Modifier modifiers)
        {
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

            _previousModifiers = new Modifier(pitch, roll, up);
            return _previousModifiers;
        }

        /// <summary>
        /// Maps -1..1 linearly onto min..max. Example: -32767..32767 gives -1 → -32767, 0 → 0, 0.5
        /// → 16383.5.
        /// </summary>
        protected float ApplyMotionSystemFactors(float modifier, float min, float max)
        {
            return (((modifier + 1f) / 2f) * (max - min)) + min;
        }

        protected FSMI_TopTablePositionLogical ModifierToPositionLogical(Modifier modifiersFriction)
        {
            // The short casts truncate and do not saturate, so the settings limits must lie within
            // the short range and factors above 1 can wrap.
            m_platformPosition.pitch = (short)ApplyMotionSystemFactors(modifiersFriction.pitch, plateformSettings.PLATFORM_POSITION_LOGIC_MIN, plateformSettings.PLATFORM_POSITION_LOGIC_MAX);
            m_platformPosition.roll = (short)ApplyMotionSystemFactors(modifiersFriction.roll, plateformSettings.PLATFORM_POSITION_LOGIC_MIN, plateformSettings.PLATFORM_POSITION_LOGIC_MAX);
            m_platformPosition.heave = (short)ApplyMotionSystemFactors(modifiersFriction.up, plateformSettings.PLATFORM_POSITION_LOGIC_MIN, plateformSettings.PLATFORM_POSITION_LOGIC_MAX);
            return m_platformPosition;
        }




        /// <summary>
        /// Angle from `from` to `to` measured around `axis` after projecting both onto the plane
        /// normal to it, in -180..180; parallel or zero vectors give 0.
        /// </summary>
        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
        {
            Vector3 P1 = ProjectPointOnPlane(Vector3.zero, axis, from);
            Vector3 P2 = ProjectPointOnPlane(Vector3.zero, axis, to);
            Vector3 cross = Vector3.Cross(P1, P2);
            if (cross == Vector3.zero)
                return 0;
            float Angle = Vector3.Angle(P1, P2);
            // The cross product points along the axis for a counter-clockwise turn, so more than
            // 90° from the axis means a negative angle.
            if (Vector3.Angle(cross, axis) > 90.0f)
                return -Angle;
            return Angle;
        }

        public static Vector3 ProjectPointOnPlane(Vector3 plane_origin, Vector3 plane_normal, Vector3 point)
        {
            Vector3 normalized = plane_normal.normalized;
            Vector3 rhs = point - plane_origin;
            float num = Vector3.Dot(rhs, normalized);
            return point - num * normalized;
        }


        //KEYBOARD INPUTS
        private Modifier GetInputModifers()
        {
            // Horizontal axis becomes roll and Vertical becomes pitch through the swapped order in
            // the return statement.
            float Pitch = Input.GetAxis("Horizontal");
            float Roll = Input.GetAxis("Vertical");
            float Up = -Input.GetAxis("Mouse ScrollWheel");

            // The keypad height value eases back to zero when the keys are released; 5 per second
            // approximately, and the dead zone stops it lerping forever.
            if (Mathf.Abs(_inputAxisUp) > 0.01f)
                _inputAxisUp = Mathf.Lerp(_inputAxisUp, 0f, 5f * Time.deltaTime);
            if (Input.GetKey(KeyCode.Plus) || Input.GetKey(KeyCode.KeypadPlus))
                _inputAxisUp = Mathf.Clamp(_inputAxisUp + 5f * Time.deltaTime, -1f, 1f);
            if (Input.GetKey(KeyCode.Minus) || Input.GetKey(KeyCode.KeypadMinus))
                _inputAxisUp = Mathf.Clamp(_inputAxisUp - 5f * Time.deltaTime, -1f, 1f);
            // Scroll wheel takes precedence in any frame where it moves; otherwise the held-key
            // value is used.
            if (Up == 0f) Up = _inputAxisUp;

            return new Modifier(Roll, Pitch, Up);
        }



        /// <summary>
        /// Blends from the current modifiers to `to` over about one second of frames, then keeps
        /// the coroutine alive while parked or centred; Update skips sending meanwhile, so the seat
        /// simply stays at the last sent value.
        /// </summary>
        private IEnumerator _GoToPositionAndKeep(Modifier to)
        {
            UnityEngine.Debug.Log("Goto " + to.pitch + "," + to.roll + "," + to.up);

            _isMovedByCoroutine = true;
            Modifier from = _currentModifiers;
            float time = 0f;
            while (time < 1f)
            {
                time += Time.deltaTime;
                // Clamp01 keeps the last step from overshooting when a long frame pushes time past
                // 1.
                SendDataToPlatform(Modifier.Lerp(from, to, Mathf.Clamp01(time)));
                yield return new WaitForEndOfFrame();
            }
            SendDataToPlatform(to);
            _isMovedByCoroutine = false;
            while (_isCentered || _isParked)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Returns from park through centre, then ramps the direction factors from zero up to their
        /// saved values over one second so live motion fades in.
        /// </summary>
        private IEnumerator _ReturnToCurrentPosition()
        {
            _isMovedByCoroutine = true;

            //Return to Centered
            bool prevIsCentered = _isCentered;
            _isParked = false;
            // Clearing both flags ends the wait loop in any earlier hold coroutine.
            _isCentered = false;

            if (!prevIsCentered)
                yield return _GoToPositionAndKeep(new Modifier(0, 0, 0));

            _isMovedByCoroutine = true;

            //Smoothly restore input factors
            float fact_Left = plateformFactors.factor_Left;
            float fact_Right = plateformFactors.factor_Right;
            float fact_Top = plateformFactors.factor_Top;
            float fact_Bottom = plateformFactors.factor_Bottom;
            float fact_Front = plateformFactors.factor_Front;
            float fact_Back = plateformFactors.factor_Back;
            // Live input resumes here, while the factors are still near zero, so the ramp scales
            // it.
            _isControlledByScript = false;

            float time = 0f;
            while (time < 1f)
            {
                time += Time.deltaTime;

                plateformFactors.factor_Left = Mathf.Lerp(0, fact_Left, time);
                plateformFactors.factor_Right = Mathf.Lerp(0, fact_Right, time);
                plateformFactors.factor_Top = Mathf.Lerp(0, fact_Top, time);
                plateformFactors.factor_Bottom = Mathf.Lerp(0, fact_Bottom, time);
                plateformFactors.factor_Front = Mathf.Lerp(0, fact_Front, time);
                plateformFactors.factor_Back = Mathf.Lerp(0, fact_Back, time);

                yield return new WaitForEndOfFrame();
            }

            // Exact saved values restored, since the last lerp step may stop short of 1.
            plateformFactors.factor_Left = fact_Left;
            plateformFactors.factor_Right = fact_Right;
            plateformFactors.factor_Top = fact_Top;
            plateformFactors.factor_Bottom = fact_Bottom;
            plateformFactors.factor_Front = fact_Front;
            plateformFactors.factor_Back = fact_Back;

            _isMovedByCoroutine = false;
            C_ReturnToCurrentPosition = null;
        }
    }
}
