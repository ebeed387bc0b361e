/*
 * Abstract base for motion seat controllers: it turns a tracked Transform's tilt and height into a
 * Modifier clamped to [-1, 1], scales it by per-direction factors, and passes it to
 * SendDataToPlatform, whose base Modifier version does nothing. CenterIt starts a coroutine that
 * eases the seat from the current modifiers to zero over about one second and then holds it there.
 * RestoreIt ends that hold and hands control back by ramping the direction factors from zero up to
 * their saved values. StopMoves cancels any coroutine and, if a restore was cut off mid-ramp, puts
 * the saved factors back.
 */
using System.Collections;
using UnityEngine;

namespace LorreNix.MotionPlatformPackage
{
    /// <summary>
    /// What every seat controller shares: its settings and factors, the state flags, custom and
    /// keyboard input, and the centre and restore moves. A device controller sends through
    /// SendDataToPlatform and is driven only while it is the manager's active controller.
    /// </summary>
    public abstract class MotionVR_BaseController : MonoBehaviour
    {
        public MotionPlatform_Settings plateformSettings;
        public MotionPlatform_Factors plateformFactors;
        public MotionPlatform_FlexibleMode plateformFlexibleMode;

        /// <summary>
        /// Reference height: TransformToModifiers measures the tracked item's height offset as
        /// item.position.y minus basePosition.y.
        /// </summary>
        public Vector3 basePosition;
        public float RotationSpeedCoefficient = 1f;

        protected bool _isActive;
        protected bool _emergencyStop;
        protected bool _useCustomModifiers;
        protected bool _controlledByUser;
        protected bool _isControlledByScript;
        protected bool _isMovedByCoroutine;
        protected bool _isParked;
        protected bool _isCentered;
        protected float _inputAxisUp;
        protected Modifier _customModifiers = new Modifier();
        protected Modifier _currentModifiers = new Modifier();
        protected Modifier _previousModifiers = new Modifier();
        /// <summary>
        /// Handle of the running restore; while it is non-null, StopMoves knows the factor ramp may
        /// be only partly done.
        /// </summary>
        private Coroutine C_ReturnToCurrentPosition;
        /// <summary>
        /// Factor values saved when the restore ramp begins, and written back when it finishes or
        /// is stopped.
        /// </summary>
        private float fact_Left, fact_Right, fact_Top, fact_Bottom, fact_Front, fact_Back;

        protected virtual void Start()
        {
            // Reads MotionPlatform_Manager.instance, so the manager's instance must be set before
            // this Start runs.
            _isActive = MotionPlatform_Manager.instance.activeOnStart;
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
            // The vector's x becomes pitch, its y becomes roll, and heightModifier becomes up.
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

        public void CenterIt()
        {
            if (!_isCentered)
            {
                StopMoves();
                _isParked = false;
                _isCentered = true;
                _isControlledByScript = true;
                // The coroutine keeps running while _isCentered stays true, so the seat is held at
                // zero until a restore or StopMoves ends it.
                StartCoroutine(_GoToPositionAndKeep(new Modifier(0, 0, 0)));
            }
        }

        public void RestoreIt()
        {
            if (_isControlledByScript)
            {
                // Ends the centering hold before the restore starts. This path does not go through
                // StopMoves.
                StopAllCoroutines();

                if (_isControlledByScript)
                {
                    C_ReturnToCurrentPosition = StartCoroutine(_ReturnToCurrentPosition());
                }
            }
        }

        /// <summary>
        /// Stops every move; a restore stopped during its ramp puts the direction factors back to
        /// their saved values rather than leaving them reduced.
        /// </summary>
        protected void StopMoves()
        {
            StopAllCoroutines();
            // _isControlledByScript becomes false only after the restore has saved the factors.
            // The factors are therefore written back only when the saved values come from this
            // restore.
            if (C_ReturnToCurrentPosition != null && !_isControlledByScript)
            {
                plateformFactors.factor_Left = fact_Left;
                plateformFactors.factor_Right = fact_Right;
                plateformFactors.factor_Top = fact_Top;
                plateformFactors.factor_Bottom = fact_Bottom;
                plateformFactors.factor_Front = fact_Front;
                plateformFactors.factor_Back = fact_Back;
            }
            C_ReturnToCurrentPosition = null;
        }

        public bool IsMovedByCoroutine()
        {
            return _isMovedByCoroutine;
        }

        protected virtual void SendDataToPlatform(Transform item)
        {
            if (item == null)
            {
                SendDataToPlatform(new Modifier());
                return;
            }
            SendDataToPlatform(TransformToModifiers(item));
        }

        protected virtual void SendDataToPlatform(Modifier customModifiers)
        {
        }

        protected abstract void SendEmergecyDataToPlateform();

        protected Modifier TransformToModifiers(Transform item)
        {
            Vector2 PitchRoll = TransformToPitchRoll(item); // in degree
            float heightOffset = item.position.y - basePosition.y;

            // The result is pitch and roll in degrees, with 0 for each when the item's forward and
            // right vectors are level.
            Vector2 vectorModifiers = PitchRollToVectorModifiers(PitchRoll);
            heightOffset = HeightDiffToModifier(heightOffset);

            Modifier modifiers = new Modifier(vectorModifiers, heightOffset);
            return modifiers;
        }

        protected Vector2 TransformToPitchRoll(Transform item)
        {
            Vector3 flatForward = new Vector3(item.forward.x, 0, item.forward.z).normalized;
            Vector3 flatRight = new Vector3(item.right.x, 0, item.right.z).normalized;
            float pitch = -SignedAngle(item.forward, flatForward, item.right);
            float roll = SignedAngle(item.right, flatRight, item.forward);
            return new Vector2(pitch, roll);
        }

        protected virtual Vector2 PitchRollToVectorModifiers(Vector2 pitchRoll)
        {
            float Pitch = pitchRoll.x;
            float Roll = pitchRoll.y;

            // The amplitude is the full front-to-back range, so half of it maps to ±1. With an
            // amplitude of 30, a pitch of 7.5 gives 0.5 and a pitch of 20 clamps to 1.
            float ModifierX = Mathf.Clamp(Pitch / (plateformSettings.AMPLITUDE_FRONT_TO_BACK / 2f), -1f, 1f);
            float ModifierY = Mathf.Clamp(Roll / (plateformSettings.AMPLITUDE_LEFT_TO_RIGHT / 2f), -1f, 1f);

            return new Vector2(ModifierX, ModifierY);
        }


        protected virtual float HeightDiffToModifier(float heightDiff)
        {
            // Same mapping for height. With an amplitude of 0.4, an offset of 0.1 gives 0.5.
            return Mathf.Clamp(heightDiff / (plateformSettings.AMPLITUDE_TOP_TO_BOTTOM / 2f), -1f, 1f);
        }

        //Factors
        protected Modifier ApplyFactorsToModifiers(Modifier modifiers)
        {
            Modifier modifiersFactors = new Modifier(modifiers.pitch, modifiers.roll, modifiers.up);
            // A positive value uses the Front, Right or Top factor; zero or a negative value uses
            // Back, Left or Bottom. For example, pitch -0.4 with factor_Back 0.5 gives -0.2.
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

        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
        {
            // Both vectors are projected onto the plane normal to axis. The angle between the
            // projections takes its sign from whether their cross product points along or against
            // the axis.
            Vector3 P1 = ProjectPointOnPlane(Vector3.zero, axis, from);
            Vector3 P2 = ProjectPointOnPlane(Vector3.zero, axis, to);
            Vector3 cross = Vector3.Cross(P1, P2);
            // The cross product is zero when the projections are zero, parallel or opposite, and 0
            // is returned in each of these cases.
            if (cross == Vector3.zero)
                return 0;
            float Angle = Vector3.Angle(P1, P2);
            if (Vector3.Angle(cross, axis) > 90.0f)
                return -Angle;
            return Angle;
        }

        public static Vector3 ProjectPointOnPlane(Vector3 plane_origin, Vector3 plane_normal, Vector3 point)
        {
            Vector3 normalized = plane_normal.normalized;
            Vector3 originToPoint = point - plane_origin;
            float distance = Vector3.Dot(originToPoint, normalized);
            // Removes the point's component along the normal. With the origin at zero, this gives
            // the vector's projection onto the plane.
            return point - distance * normalized;
        }

        //KEYBOARD INPUTS
        protected Modifier GetInputModifers()
        {
            float Pitch = Input.GetAxis("Horizontal");
            float Roll = Input.GetAxis("Vertical");
            float Up = -Input.GetAxis("Mouse ScrollWheel");

            // Without key input, the held height value decays toward 0; it stops changing once it
            // is within 0.01.
            if (Mathf.Abs(_inputAxisUp) > 0.01f)
                _inputAxisUp = Mathf.Lerp(_inputAxisUp, 0f, 5f * Time.deltaTime);
            // Holding plus or minus moves the value by 5 per second, about 0.083 per frame at 60
            // fps, clamped to [-1, 1]. A non-zero scroll wheel reading takes precedence over it.
            if (Input.GetKey(KeyCode.Plus) || Input.GetKey(KeyCode.KeypadPlus))
                _inputAxisUp = Mathf.Clamp(_inputAxisUp + 5f * Time.deltaTime, -1f, 1f);
            if (Input.GetKey(KeyCode.Minus) || Input.GetKey(KeyCode.KeypadMinus))
                _inputAxisUp = Mathf.Clamp(_inputAxisUp - 5f * Time.deltaTime, -1f, 1f);
            if (Up == 0f) Up = _inputAxisUp;

            // The arguments go in pitch, roll, up order, so the Vertical axis drives pitch and the
            // Horizontal axis drives roll.
            return new Modifier(Roll, Pitch, Up);
        }



        protected IEnumerator _GoToPositionAndKeep(Modifier to)
        {
            UnityEngine.Debug.Log("Goto " + to.pitch + "," + to.roll + "," + to.up);

            _isMovedByCoroutine = true;
            Modifier from = _currentModifiers;
            float time = 0f;
            // The ease is linear over one second of Time.deltaTime, which is about 60 steps at 60
            // fps.
            while (time < 1f)
            {
                time += Time.deltaTime;
                SendDataToPlatform(Modifier.Lerp(from, to, Mathf.Clamp01(time)));
                yield return new WaitForEndOfFrame();
            }
            // Sends the exact target, since the last eased step is clamped but may be cut short.
            SendDataToPlatform(to);
            _isMovedByCoroutine = false;
            // Hold loop: it sends nothing and only keeps the coroutine alive, so StopAllCoroutines
            // can end the hold.
            while (_isCentered || _isParked)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        private IEnumerator _ReturnToCurrentPosition()
        {
            _isMovedByCoroutine = true;

            //Return to Centered
            bool prevIsCentered = _isCentered;
            // Both flags are cleared before re-centering so that the nested coroutine's hold loop
            // exits as soon as its ease finishes.
            _isParked = false;
            _isCentered = false;

            // A seat that was already centered is at zero, so no second ease is needed.
            if (!prevIsCentered)
                yield return _GoToPositionAndKeep(new Modifier(0, 0, 0));

            // The nested ease cleared this flag when it finished, so it is set again for the ramp.
            _isMovedByCoroutine = true;

            //Smoothly restore input factors
            fact_Left = plateformFactors.factor_Left;
            fact_Right = plateformFactors.factor_Right;
            fact_Top = plateformFactors.factor_Top;
            fact_Bottom = plateformFactors.factor_Bottom;
            fact_Front = plateformFactors.factor_Front;
            fact_Back = plateformFactors.factor_Back;
            // From this point StopMoves restores the saved factors if the ramp is stopped, and
            // RestoreIt ignores further calls.
            _isControlledByScript = false;

            float time = 0f;
            while (time < 1f)
            {
                time += Time.deltaTime;

                // Input influence grows gradually from zero. With a saved factor of 0.8, the
                // factor is 0.4 at time 0.5, and Lerp keeps it within [0, saved].
                plateformFactors.factor_Left = Mathf.Lerp(0, fact_Left, time);
                plateformFactors.factor_Right = Mathf.Lerp(0, fact_Right, time);
                plateformFactors.factor_Top = Mathf.Lerp(0, fact_Top, time);
                plateformFactors.factor_Bottom = Mathf.Lerp(0, fact_Bottom, time);
                plateformFactors.factor_Front = Mathf.Lerp(0, fact_Front, time);
                plateformFactors.factor_Back = Mathf.Lerp(0, fact_Back, time);

                yield return new WaitForEndOfFrame();
            }

            // Sets the exact saved values, since the loop's last step may stop just short of them.
            plateformFactors.factor_Left = fact_Left;
            plateformFactors.factor_Right = fact_Right;
            plateformFactors.factor_Top = fact_Top;
            plateformFactors.factor_Bottom = fact_Bottom;
            plateformFactors.factor_Front = fact_Front;
            plateformFactors.factor_Back = fact_Back;

            _isMovedByCoroutine = false;
            // Clearing the handle means a later StopMoves will not overwrite the factors with
            // these older saved values.
            C_ReturnToCurrentPosition = null;
        }
    }
}
