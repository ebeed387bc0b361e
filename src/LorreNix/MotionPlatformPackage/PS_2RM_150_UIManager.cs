/*
 * Binds a Unity control panel to the motion platform controller chosen by targetPlatformType.
 * Start copies that controller's factors and mode flags into the sliders and toggles once. After
 * that, Update writes the five slider values back into the factors each frame, except while the
 * controller is moved by a coroutine. It also refreshes the percentage labels, an amplitude
 * rectangle, per-side angle readouts and force-sensor status objects. Toggle states are read back
 * from the controller every frame, so the controller, not the UI, holds the mode state, and the
 * public methods serve as UI event targets that forward requests to the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using LorreNix.KFORCEPackage;

namespace LorreNix.MotionPlatformPackage
{
    public class PS_2RM_150_UIManager : MonoBehaviour
    {
        /// <summary>
        /// Every lookup in this class goes through this type, and each GetController call resolves
        /// it again.
        /// </summary>
        public MotionPlatform_Manager.PlatformType targetPlatformType;
        public Slider Slider_Global;
        public Slider Slider_Left;
        public Slider Slider_Right;
        public Slider Slider_Front;
        public Slider Slider_Back;
        public Text Value_Global;
        public Text Value_Left;
        public Text Value_Right;
        public Text Value_Front;
        public Text Value_Back;
        /// <summary>
        /// These feedback labels show the same slider percentages as the Value_ labels.
        /// </summary>
        public Text FeedBackValue_Left;
        public Text FeedBackValue_Right;
        public Text FeedBackValue_Front;
        public Text FeedBackValue_Back;
        /// <summary>
        /// A rectangle whose anchors the side sliders stretch outward from the centre, as computed
        /// in Update.
        /// </summary>
        public RectTransform Transform_AxisMaximalAmplitude;
        public RectTransform Transform_AxisCursor;

        public Text Text_CurrentAngleFront;
        public Text Text_CurrentAngleBack;
        public Text Text_CurrentAngleLeft;
        public Text Text_CurrentAngleRight;

        public Text Text_MaxAngleFront;
        public Text Text_MaxAngleBack;
        public Text Text_MaxAngleLeft;
        public Text Text_MaxAngleRight;

        public GameObject OBJ_FlexibleModeSearching;
        public GameObject OBJ_FlexibleSensibilityModeSearching;
        public GameObject OBJ_FlexibleModeError;
        public GameObject OBJ_FlexibleModeFound;

        public Toggle Toggle_FlexibleMode;
        public Toggle Toggle_FlexibleModeSensibility;
        public Toggle Toggle_ManualMode;

        /// <summary>
        /// Index 1 of this array is switched on during an emergency stop, so the array needs at
        /// least two entries.
        /// </summary>
        public Toggle[] Toggles_PlatformPositionControl;

        void Start()
        {
            // Without a manager there is nothing to bind, so the panel keeps its inspector values.
            if (MotionPlatform_Manager.IsNull()) return;
            // Each UI reference is optional, and a missing one is skipped.
            if(Slider_Global)
            Slider_Global.normalizedValue = MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Global;
            if (Slider_Left)
                Slider_Left.normalizedValue = MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Left;
            if (Slider_Right)
                Slider_Right.normalizedValue = MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Right;
            if (Slider_Front)
                Slider_Front.normalizedValue = MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Front;
            if (Slider_Back)
                Slider_Back.normalizedValue = MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Back;

            if (Toggle_FlexibleModeSensibility)
                Toggle_FlexibleModeSensibility.isOn = MotionPlatform_Manager.GetController(targetPlatformType).plateformFlexibleMode.IsUsingSensibility();
            if (Toggle_FlexibleMode)
                Toggle_FlexibleMode.isOn = MotionPlatform_Manager.GetController(targetPlatformType).plateformFlexibleMode.IsFlexibleModeActive();
            if (Toggle_ManualMode)
                Toggle_ManualMode.isOn = MotionPlatform_Manager.GetController(targetPlatformType).IsControllerByUser();
        }

        void Update()
        {
            if (MotionPlatform_Manager.IsNull()) return;
            // While a coroutine moves the controller the sliders stop writing factors, so a
            // scripted move is not rescaled from this panel.
            if (!MotionPlatform_Manager.GetController(targetPlatformType).IsMovedByCoroutine())
            {
                if (Slider_Global)
                    MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Global = Slider_Global.normalizedValue;
                if (Slider_Left)
                    MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Left = Slider_Left.normalizedValue;
                if (Slider_Right)
                    MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Right = Slider_Right.normalizedValue;
                if (Slider_Front)
                    MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Front = Slider_Front.normalizedValue;
                if (Slider_Back)
                    MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Back = Slider_Back.normalizedValue;
            }

            // Labels show the normalized slider value as a rounded whole percentage, so 0.456
            // becomes 46%.
            if (Value_Global)
                Value_Global.text = (Slider_Global.normalizedValue * 100).ToString("F0") + "%";
            if (Value_Left)
                Value_Left.text = (Slider_Left.normalizedValue * 100).ToString("F0") + "%";
            if (Value_Right)
                Value_Right.text = (Slider_Right.normalizedValue * 100).ToString("F0") + "%";
            if (Value_Front)
                Value_Front.text = (Slider_Front.normalizedValue * 100).ToString("F0") + "%";
            if (Value_Back)
                Value_Back.text = (Slider_Back.normalizedValue * 100).ToString("F0") + "%";

            if (FeedBackValue_Left)
                FeedBackValue_Left.text = (Slider_Left.normalizedValue * 100).ToString("F0") + "%";
            if (FeedBackValue_Right)
                FeedBackValue_Right.text = (Slider_Right.normalizedValue * 100).ToString("F0") + "%";
            if (FeedBackValue_Front)
                FeedBackValue_Front.text = (Slider_Front.normalizedValue * 100).ToString("F0") + "%";
            if (FeedBackValue_Back)
                FeedBackValue_Back.text = (Slider_Back.normalizedValue * 100).ToString("F0") + "%";

            // Each side slider pushes its edge from the centre 0.5 towards the border: left at 0.4
            // gives anchorMin.x = Lerp(0.5, 0, 0.4) = 0.3, and right at 1 gives anchorMax.x = 1.
            if (Transform_AxisMaximalAmplitude)
                Transform_AxisMaximalAmplitude.anchorMin = (new Vector2(Mathf.Lerp(0.5f, 0, Slider_Left.normalizedValue), Mathf.Lerp(0.5f, 0, Slider_Back.normalizedValue)));
            if (Transform_AxisMaximalAmplitude)
                Transform_AxisMaximalAmplitude.anchorMax = (new Vector2(Mathf.Lerp(0.5f, 1, Slider_Right.normalizedValue), Mathf.Lerp(0.5f, 1, Slider_Front.normalizedValue)));

            // Modifiers come from the manager's current controller, while the maxima below come
            // from targetPlatformType's controller.
            Modifier modifier = MotionPlatform_Manager.instance.GetCurrentModifiers();

            // The maximum is half the front-to-back amplitude scaled by the front factor: factor
            // 0.5 and amplitude 30 give 7.5, and pitch 0.4 then reads 3.0.
            float MaxFrontAngle = (MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Front * MotionPlatform_Manager.GetController(targetPlatformType).plateformSettings.AMPLITUDE_FRONT_TO_BACK) / 2;
            // Positive pitch shows on the front readout and negative pitch on the back, with
            // dashes on the other side; pitch 0 reads 0.0 on both.
            if (Text_CurrentAngleFront)
                Text_CurrentAngleFront.text = (modifier.pitch >= 0) ? (modifier.pitch * MaxFrontAngle).ToString("F1") : "---";
            if (Text_MaxAngleFront)
                Text_MaxAngleFront.text = string.Format("/ {0}°", MaxFrontAngle.ToString("F1"));

            float MaxBackAngle = (MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Back * MotionPlatform_Manager.GetController(targetPlatformType).plateformSettings.AMPLITUDE_FRONT_TO_BACK) / 2;
            if (Text_CurrentAngleBack)
                Text_CurrentAngleBack.text = (modifier.pitch <= 0) ? (-modifier.pitch * MaxBackAngle).ToString("F1") : "---";
            if (Text_MaxAngleBack)
                Text_MaxAngleBack.text = string.Format("/ {0}°", MaxBackAngle.ToString("F1"));

            // Roll is handled the same way using the left-to-right amplitude, with positive roll
            // read on the left and negative roll on the right.
            float MaxLeftAngle = (MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Left * MotionPlatform_Manager.GetController(targetPlatformType).plateformSettings.AMPLITUDE_LEFT_TO_RIGHT) / 2;
            if (Text_CurrentAngleLeft)
                Text_CurrentAngleLeft.text = (modifier.roll >= 0) ? (modifier.roll * MaxLeftAngle).ToString("F1") : "---";
            if (Text_MaxAngleLeft)
                Text_MaxAngleLeft.text = string.Format("/ {0}°", MaxLeftAngle.ToString("F1"));

            float MaxRightAngle = (MotionPlatform_Manager.GetController(targetPlatformType).plateformFactors.factor_Right * MotionPlatform_Manager.GetController(targetPlatformType).plateformSettings.AMPLITUDE_LEFT_TO_RIGHT) / 2;
            if (Text_CurrentAngleRight)
                Text_CurrentAngleRight.text = (modifier.roll <= 0) ? (-modifier.roll * MaxRightAngle).ToString("F1") : "---";
            if (Text_MaxAngleRight)
                Text_MaxAngleRight.text = string.Format("/ {0}°", MaxRightAngle.ToString("F1"));

            // While the force sensor is not reading, IsSearchingValid chooses between the
            // searching object and the error object. While it is reading, the found and
            // sensibility-searching objects show together.
            if (OBJ_FlexibleModeSearching)
                OBJ_FlexibleModeSearching.SetActive(!KFORCE_Manager.instance.IsReading() && KFORCE_Manager.instance.IsSearchingValid());
            if (OBJ_FlexibleSensibilityModeSearching)
                OBJ_FlexibleSensibilityModeSearching.SetActive(KFORCE_Manager.instance.IsReading());
            if (OBJ_FlexibleModeError)
                OBJ_FlexibleModeError.SetActive(!KFORCE_Manager.instance.IsReading() && !KFORCE_Manager.instance.IsSearchingValid());
            if (OBJ_FlexibleModeFound)
                OBJ_FlexibleModeFound.SetActive(KFORCE_Manager.instance.IsReading());
            // The toggles are set from the controller every frame, so a click that the controller
            // does not keep is undone on the next frame.
            if (Toggle_FlexibleModeSensibility)
                Toggle_FlexibleModeSensibility.isOn = MotionPlatform_Manager.GetController(targetPlatformType).plateformFlexibleMode.IsUsingSensibility();
            if (Toggle_FlexibleMode)
                Toggle_FlexibleMode.isOn = MotionPlatform_Manager.GetController(targetPlatformType).plateformFlexibleMode.IsFlexibleModeActive();
            if (Toggle_ManualMode)
                Toggle_ManualMode.isOn = MotionPlatform_Manager.GetController(targetPlatformType).IsControllerByUser();

            // Position controls are locked while a coroutine moves the platform, so this panel
            // cannot request a new move mid-move.
            foreach (Toggle T in Toggles_PlatformPositionControl)
            {
                if (T)
                    T.interactable = !MotionPlatform_Manager.GetController(targetPlatformType).IsMovedByCoroutine();
            }

            // During an emergency stop the second position toggle is switched on each frame.
            if (MotionPlatform_Manager.isEmergencyStop()) Toggles_PlatformPositionControl[1].isOn = true;
          }

        public void SetGlobalAmplitude(float value)
        {
            // Setting normalizedValue to its current value raises no onValueChanged, so the
            // listeners are invoked by hand to let the same amplitude be applied again.
            if (Slider_Global.normalizedValue == value)
            {
                Slider_Global.onValueChanged.Invoke(Slider_Global.value);
            }
            Slider_Global.normalizedValue = value;
        }

        public void SetFlexibleMode(bool flexibleMode)
        {
            MotionPlatform_Manager.GetController(targetPlatformType).plateformFlexibleMode.SetFlexibleMode(flexibleMode);
        }

        public void SetManualMode(bool manualMode)
        {
            MotionPlatform_Manager.GetController(targetPlatformType).SetControllerByUser(manualMode);
        }

        public void ParkIt(bool park)
        {
            if (park)
            {
                MotionPlatform_Manager.GetController(targetPlatformType).CenterIt();
            }
        }
        public void CenterIt(bool center)
        {
            // Only a toggle turning on acts here; a toggle turning off does nothing.
            if (center)
            {
                MotionPlatform_Manager.GetController(targetPlatformType).CenterIt();
            }
        }
        public void RestoreIt(bool restore)
        {
            // As with centering, only a true value triggers the restore.
            if (restore)
            {
                MotionPlatform_Manager.GetController(targetPlatformType).RestoreIt();
            }
        }

        /// <summary>
        /// Forwards straight to the controller's flexible mode, and Update then syncs the toggle
        /// back from it.
        /// </summary>
        public void SetUsingSensibility(bool b)
        {
            MotionPlatform_Manager.GetController(targetPlatformType).plateformFlexibleMode.SetUsingSensibility(b);
        }

        public void SetAsCurrentPlatformSystem(bool b)
        {
            // Only a toggle turning on makes this panel's platform current; the false callback
            // sent when the toggle is deselected is ignored.
            if (b)
            {
                MotionPlatform_Manager.SetCurrentController(targetPlatformType);
            }
        }
    }
}
