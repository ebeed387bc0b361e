/*
 * Inspector values for a platform: the amplitudes the visualisation multiplies modifiers by, and
 * the logical range the controller maps -1..1 onto.
 */
using UnityEngine;

namespace LorreNix.MotionPlatformPackage
{
    public class MotionPlatform_Settings : MonoBehaviour
    {
        public float AMPLITUDE_LEFT_TO_RIGHT = 20f;
        public float AMPLITUDE_FRONT_TO_BACK = 26f;
        public float AMPLITUDE_TOP_TO_BOTTOM = 1f;

        public int PLATFORM_POSITION_LOGIC_MIN = -32767;
        public int PLATFORM_POSITION_LOGIC_MAX = 32767;
    }
}
