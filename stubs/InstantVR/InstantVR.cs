// Stand-in for InstantVR's rig component, which its movement scripts are given.
using UnityEngine;

namespace IVR
{
    public class InstantVR : MonoBehaviour { }
}
