/*
 * Reacts to a file's presence by quitting the application or changing a button's visibility,
 * either on demand or at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class OnFileExistsUtils : MonoBehaviour
{
    public string Filepath;
    public Button ChangingButton;
    public bool RelativeToApplication;
    public bool TriggerAtStartExitApp;
    public bool TriggerAtStartDisableButton;

    public void ExitAppOnCondition()
    {
        // The path is used as given or, when relative, appended to the folder above
        // Application.dataPath; nothing happens if the file is absent.
        if ((!RelativeToApplication && File.Exists(Filepath)) || (RelativeToApplication && File.Exists(Application.dataPath + "/../" + Filepath)))
        {
            Application.Quit();
        }
    }

    public void ChangeStateButtonOnCondition(bool value = false)
    {
        if ((!RelativeToApplication && File.Exists(Filepath)) || (RelativeToApplication && File.Exists(Application.dataPath + "/../" + Filepath)))
        {
            ChangingButton.gameObject.SetActive(value);
        }
    }

    // Use this for initialization
    void Start ()
    {
        if (TriggerAtStartExitApp)
        {
            ExitAppOnCondition();
        }
        if (TriggerAtStartDisableButton)
        {
            // At Start the button is hidden when the file exists.
            ChangeStateButtonOnCondition(false);
        }
    }
}
