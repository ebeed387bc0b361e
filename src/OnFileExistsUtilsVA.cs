/*
 * Quits when both a lock file beside the application folder and a settings file in the current
 * user's profile exist, and changes a button's visibility on a configurable file as
 * OnFileExistsUtils does.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class OnFileExistsUtilsVA : MonoBehaviour
{
    public string Filepath;
    public Button ChangingButton;
    public bool RelativeToApplication;
    public bool TriggerAtStartExitApp;
    public bool TriggerAtStartDisableButton;

    public bool ExitAppOnCondition()
    {
        if ((File.Exists(Application.dataPath + "/../gp.lock") && File.Exists("C:/Users/" + System.Environment.UserName + "/AppData/LocalLow/Solvira/GPData/Settings.json")))
        {
            // The named quit object is destroyed immediately before quitting, and the method
            // returns true only when it asked to quit.
            DestroyImmediate(GameObject.Find("QuitGO"));
            Application.Quit();
            return true;
        }
        return false;
    }

    public void ChangeStateButtonOnCondition(bool value = false)
    {
        // A relative path is appended to the folder above Application.dataPath; the button changes
        // only if the file exists.
        if ((!RelativeToApplication && File.Exists(Filepath)) || (RelativeToApplication && File.Exists(Application.dataPath + "/../" + Filepath)))
        {
            ChangingButton.gameObject.SetActive(value);
        }
    }

    // Use this for initialization
    void Start()
    {
        if (TriggerAtStartExitApp)
        {
            ExitAppOnCondition();
        }
        if (TriggerAtStartDisableButton)
        {
            ChangeStateButtonOnCondition(false);
        }
    }
}
