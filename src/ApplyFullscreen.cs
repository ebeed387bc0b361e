using System.Runtime.InteropServices;

using UnityEngine;



/// <summary>
/// Makes the window borderless-sized to the screen and maximized, using Win32 calls, so it only
/// works on Windows.
/// </summary>
public class ApplyFullscreen : MonoBehaviour
{
    [DllImport("user32.dll")]
    public static extern int SendMessage(int hWnd, // handle to destination window
        uint Msg, // message
        long wParam, // first message parameter
        long lParam // second message parameter
    );

    [DllImport("user32.dll")]
    static extern int GetActiveWindow();

    [DllImport("user32.dll")]
    static extern int MoveWindow(int hwnd, int x, int y, int nWidth, int nHeight, int bRepaint);

    [DllImport("user32.dll", EntryPoint = "SetWindowLongA")]
    static extern int SetWindowLong(int hwnd, int nIndex, int dwNewLong);

    [DllImport("user32.dll")]
    private static extern bool ShowWindowAsync(int hWnd, int nCmdShow);

    // Define window message constants
    public const int WM_SIZE = 5;
    public const int SIZE_MAXIMIZED = 2;

    public static ApplyFullscreen _instance;

    void Awake()
    {
        // A single instance lives across scene loads; any later copy removes only this component,
        // not its GameObject.
        if (_instance == null)
        {
            //If _Instance does not yet exist, then set it to this instance and make sure it is not destroyed on scene Loads.
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            //If _Instance already exists and it is not this instance, then we should Destroy it so that there aren't multiple instances of the ApplyFullscreen.
            Destroy(this);
        }
    }

    void Start()
    {
        // GetActiveWindow returns the window focused at Start; if another window has focus, it may
        // not be this one.
        int hWnd = GetActiveWindow();
        int width = Screen.width;
        int height = Screen.height;
        // Switches to windowed mode at the current size before moving the window to the top-left
        // corner.
        Screen.SetResolution(width, height, false);
        MoveWindow(hWnd, 0, 0, width, height, 1);
        // 3 is the Win32 show command SW_SHOWMAXIMIZED.
        ShowWindowAsync(hWnd, 3);
    }
}
