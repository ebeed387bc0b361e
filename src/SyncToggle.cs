/*
 * Sets every listed toggle to the given state, disabling each while setting it, then raises its
 * own bool event once with that value.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SyncToggle : MonoBehaviour
{
    public Toggle[] toggles;
    /// <summary>
    /// The non-generic subclass lets Unity serialize the event so it shows in the Inspector.
    /// </summary>
    [Serializable]
    public class UnityEventBool : UnityEvent<bool> { };
    public UnityEventBool OnValueChanged;

    public void OnChangeValue(bool value)
    {
        foreach (Toggle toggle in toggles)
        {
            toggle.enabled = false;
            toggle.isOn = value;
            toggle.enabled = true;
        }
        OnValueChanged.Invoke(value);
    }
}
