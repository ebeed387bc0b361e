// Stand-in for SteamVR v1's SteamVR_Controller: one device per tracked index, whose buttons the host
// presses with SetPress; a press-down is reported in the first frame after the press only.
using System.Collections.Generic;
using UnityEngine;

public static class SteamVR_Controller
{
    public static class ButtonMask
    {
        public const ulong Touchpad = 1ul;
    }

    public class Device
    {
        readonly Dictionary<ulong, int> m_downFrame = new Dictionary<ulong, int>();

        // Host: presses or releases the buttons of the mask.
        public void SetPress(ulong mask, bool pressed)
        {
            if (!pressed) m_downFrame.Remove(mask);
            else if (!m_downFrame.ContainsKey(mask)) m_downFrame[mask] = Time.frameCount;
        }

        public bool GetPressDown(ulong mask) { return m_downFrame.TryGetValue(mask, out int frame) && frame == Time.frameCount; }
    }

    static readonly Dictionary<int, Device> s_devices = new Dictionary<int, Device>();

    static SteamVR_Controller() { Player.ResetHooks += s_devices.Clear; }

    public static Device Input(int deviceIndex)
    {
        if (!s_devices.TryGetValue(deviceIndex, out Device device)) s_devices[deviceIndex] = device = new Device();
        return device;
    }
}
