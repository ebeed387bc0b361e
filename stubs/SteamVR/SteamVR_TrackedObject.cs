// Stand-in for SteamVR's SteamVR_TrackedObject: the tracked device index of a controller's object
// (devices past the headset are numbered). No pose is tracked.
using UnityEngine;

public class SteamVR_TrackedObject : MonoBehaviour
{
    public enum EIndex { None = -1, Hmd }

    public EIndex index = EIndex.None;
}
