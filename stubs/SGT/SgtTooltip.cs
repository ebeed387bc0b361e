// Stand-in for the Space Graphics Toolkit tooltip: its text is shown as a GUI label.
using UnityEngine;

public static class SgtTooltip
{
    public static void DrawText(string text, TextAnchor anchor, int fontSize) { GUI.Show(text, false); }
}
