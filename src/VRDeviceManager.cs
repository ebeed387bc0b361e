using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// Tells which VR device is loaded: m_OVR is true while it is the Oculus one.
/// </summary>
public class VRDeviceManager : MonoBehaviour
{
    public bool m_OVR
    {
        get { return XRSettings.loadedDeviceName == "Oculus"; }
    }
}
