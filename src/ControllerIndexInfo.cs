using UnityEngine;

/// <summary>
/// Follows the tracked device index of its controller (EIndexOfController); OldEIndexOfController
/// keeps the index it had before a swap.
/// </summary>
public class ControllerIndexInfo : MonoBehaviour
{
    public SteamVR_TrackedObject.EIndex EIndexOfController;
    public SteamVR_TrackedObject.EIndex OldEIndexOfController;

    void Update()
    {
        EIndexOfController = GetComponent<SteamVR_TrackedObject>().index;
    }
}
