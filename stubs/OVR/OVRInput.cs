// Stand-in for Oculus OVRInput: the controllers' buttons, whose state the host sets with SetButton.
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
    public enum Button { One, Two, Three, Four }
    public enum Controller { Active }

    static readonly HashSet<Button> s_pressed = new HashSet<Button>();

    static OVRInput() { Player.ResetHooks += s_pressed.Clear; }

    // Host: presses or releases a button of the active controller.
    public static void SetButton(Button button, bool pressed) { if (pressed) s_pressed.Add(button); else s_pressed.Remove(button); }

    public static bool Get(Button button, Controller controller) { return s_pressed.Contains(button); }
}
