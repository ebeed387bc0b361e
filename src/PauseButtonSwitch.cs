using UnityEngine;

/// <summary>
/// The session's pause button: each call switches it between its pause look and its resume look.
/// </summary>
public class PauseButtonSwitch : MonoBehaviour
{
    public GameObject VisuelPause;
    public GameObject VisuelReprendre;
    public bool EnPause;

    public void ChangePauseButton()
    {
        EnPause = !EnPause;
        VisuelPause.SetActive(!EnPause);
        VisuelReprendre.SetActive(EnPause);
    }
}
