/*
 * Keeps one persistent manager that holds the tracked transform and an array of controllers
 * indexed by PlatformType, and routes static queries to the selected controller. That controller
 * is chosen by SetCurrentController. If none has been chosen, the first getter call falls back to
 * the Prosimu_P5MP slot. Emergency-stop calls are forwarded to the selected controller, and they
 * do nothing or return false when no manager or controller exists.
 */
using MotionSystems;
using ProsimuPlatform;
using UnityEngine;



namespace LorreNix.MotionPlatformPackage
{
    public class MotionPlatform_Manager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. Until a manager has woken, the static lookups return null or defaults.
        /// </summary>
        public static MotionPlatform_Manager instance = null;

        /// <summary>
        /// The enum values also serve as indices into controller_MotionVR, 0, 1 and 2 in
        /// declaration order, so the array must be ordered the same way.
        /// </summary>
        public enum PlatformType
        {
            MotionSystem_PS_2RM_150,
            MotionSystem_PS_3TM_1000,
            Prosimu_P5MP
        }

        public Transform trackedObject;

        public MotionVR_BaseController[] controller_MotionVR;
        private MotionVR_BaseController _currentController = null;


        public bool activeOnStart = true;

        void Awake()
        {
            // The first manager to wake becomes the instance; a later duplicate destroys its own
            // game object.
            if (instance == null || instance == this)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
            DontDestroyOnLoad(gameObject);
        }

        public static MotionVR_BaseController GetActiveController()
        {
            if (instance == null)
                return null;

            return instance._GetActiveController();
        }



        public static bool IsNull()
        {
            return instance == null;
        }

        public static bool IsNotNull()
        {
            return (instance != null);
        }


        public MotionVR_BaseController _GetActiveController()
        {
            if (controller_MotionVR == null || controller_MotionVR.Length == 0)
                return null;
            // The fallback slot is index 2, so it needs at least three entries. With fewer entries
            // and nothing chosen, this returns null.
            if (_currentController == null && controller_MotionVR.Length > (int)PlatformType.Prosimu_P5MP)
                _currentController = controller_MotionVR[(int)PlatformType.Prosimu_P5MP];

            return _currentController;
        }

        public Modifier GetCurrentModifiers()
        {
			if (GetActiveController() != null)
				return GetActiveController().GetCurrentModifiers();
			return new Modifier();
        }

        public static void SetEmergencyStop(bool value)
        {
            if (IsNull())
                return;

            MotionVR_BaseController controller = GetActiveController();
            // Unity's Object-to-bool check also treats a destroyed controller as missing.
            if (!controller)
                return;

            controller.SetEmergencyStop(value);
        }

        public static bool isEmergencyStop()
        {
            if (IsNull())
                return false;

            MotionVR_BaseController controller = GetActiveController();
            if (!controller)
                return false;

            return controller.isEmergencyStop();
        }


        /// <summary>
        /// An out-of-range type leaves no controller selected; the next getter call then falls back
        /// to the default slot, the P5MP's, or gives null if the array has no such slot.
        /// </summary>
        public static void SetCurrentController(PlatformType platformType)
        {
            if (IsNull())
                return;

            if (instance.controller_MotionVR == null || instance.controller_MotionVR.Length == 0)
                instance._currentController = null;
            else if (instance.controller_MotionVR.Length <= (int)platformType)
                instance._currentController = null;
            else
                instance._currentController = instance.controller_MotionVR[(int)platformType];
        }

        public void SetCurrentController(int platformType)
        {
            SetCurrentController((PlatformType)platformType);
        }


        public static MotionVR_BaseController GetController(PlatformType platformType)
        {
            // Unlike the active-controller getter, this never falls back to a default slot and
            // returns null for any index past the end of the array.
            if (instance == null || instance.controller_MotionVR == null || instance.controller_MotionVR.Length == 0 ||
                instance.controller_MotionVR.Length <= (int)platformType)
                return null;

            return instance.controller_MotionVR[(int)platformType];
        }

        public static MotionVR_BaseController GetController(int platformType)
        {
            if (instance == null || instance.controller_MotionVR == null || instance.controller_MotionVR.Length == 0 ||
                instance.controller_MotionVR.Length <= platformType)
                return null;

            return instance.controller_MotionVR[platformType];
        }
    }
}
