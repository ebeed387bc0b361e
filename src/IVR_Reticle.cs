using UnityEngine;

/// <summary>
/// Holds only data; no behaviour runs on this component.
/// </summary>
public class IVR_Reticle : MonoBehaviour
{
    // Assign a reticle (i.e. crosshair, reticle) to these controllers.
    public GameObject reticleObject;

    public float gazePhase;
}
