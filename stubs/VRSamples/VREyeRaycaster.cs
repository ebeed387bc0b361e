// Stand-in for VR Samples' VREyeRaycaster: the head's gaze ray caster, which the project only
// enables or disables.
using UnityEngine;

namespace VRStandardAssets.Utils
{
    public class VREyeRaycaster : MonoBehaviour { }
}
