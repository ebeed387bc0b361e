// Stand-in for Unity's Input. The host sets the state of keys, virtual buttons, axes and the mouse
// with the Set* calls; a Down is reported in the first frame after the change only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_lastKeys = new HashSet<KeyCode>(),
            s_keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> s_buttons = new HashSet<string>(), s_lastButtons = new HashSet<string>(),
            s_buttonsDown = new HashSet<string>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Unity has no such setters; here input state changes only through these calls.
        /// </summary>
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) s_keys.Add(key); else s_keys.Remove(key); }
        public static void SetButton(string name, bool pressed) { if (pressed) s_buttons.Add(name); else s_buttons.Remove(name); }
        public static void SetAxis(string name, float value) { s_axes[name] = value; }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }

        public static bool GetKey(KeyCode key) { return Has(s_keys, key); }
        public static bool GetKeyDown(KeyCode key) { return Has(s_keysDown, key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        /// <summary>
        /// An unknown button name gives false here, where Unity throws an ArgumentException for a
        /// button not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string name) { return s_buttonsDown.Contains(name); }
        /// <summary>
        /// An unset axis gives 0 here, where Unity throws for an axis that is not set up. The value
        /// is also never smoothed, so GetAxisRaw matches GetAxis.
        /// </summary>
        public static float GetAxis(string name) { return s_axes.TryGetValue(name, out float v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        // A button of joystick 1 also counts as that button of any joystick.
        static bool Has(HashSet<KeyCode> set, KeyCode key)
        {
            if (set.Contains(key)) return true;
            return key >= KeyCode.JoystickButton0 && key <= KeyCode.JoystickButton19 && set.Contains(key + 20);
        }

        static KeyCode KeyFromName(string name)
        {
            string n = name.ToLowerInvariant();
            switch (n)
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "return": return KeyCode.Return;
                case "enter": return KeyCode.KeypadEnter;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "[+]": return KeyCode.KeypadPlus;
                case "[-]": return KeyCode.KeypadMinus;
                case "+": return KeyCode.Plus;
                case "-": return KeyCode.Minus;
            }
            if (n.StartsWith("joystick button ")) return KeyCode.JoystickButton0 + int.Parse(n.Substring(16));
            if (n.StartsWith("joystick 1 button ")) return KeyCode.Joystick1Button0 + int.Parse(n.Substring(18));
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void BeginFrame()
        {
            Diff(s_keys, s_lastKeys, s_keysDown);
            Diff(s_buttons, s_lastButtons, s_buttonsDown);
        }

        static void Diff<T>(HashSet<T> now, HashSet<T> last, HashSet<T> down)
        {
            down.Clear();
            foreach (T k in now) if (!last.Contains(k)) down.Add(k);
            last.Clear();
            last.UnionWith(now);
        }

        internal static void Reset()
        {
            foreach (var set in new[] { s_keys, s_lastKeys, s_keysDown }) set.Clear();
            foreach (var set in new[] { s_buttons, s_lastButtons, s_buttonsDown }) set.Clear();
            s_axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
