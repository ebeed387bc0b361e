/*
 * Runs once at startup. When a gp.lock file exists in the folder above the data folder, it waits
 * Delay seconds, exports measures, refreshes the output file, asks to quit and clicks Button.
 * Otherwise it only hides the black screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The script to manage "next button"
/// </summary>
public class ButtonActivatorBehaviour : MonoBehaviour
{
    public float Delay;
    public Button Button;
    public GameObject Blackscreen;
    public RepositionnementcephaliqueFinDeSessions repositionnementcephaliqueFin;
    public ExportMeasuresToGP exportMeasures;
    public CommunicationManagerHandler communicationManager;

    IEnumerator Start()
    {
        if (File.Exists(Application.dataPath + "/../gp.lock"))
        {
            yield return new WaitForSeconds(Delay);

            // The export runs only when both references are set, and it runs before the output
            // file is refreshed.
            if (repositionnementcephaliqueFin != null && exportMeasures != null)
            {
                exportMeasures.AddMeasuresToCommunicationHandler(repositionnementcephaliqueFin.measureNumber, communicationManager);
            }

            if (communicationManager)
            {
                communicationManager.RefreshOutputFile();
            }

            // Application.Quit returns, so the log and the click below still run.
            Application.Quit();
            Debug.Log("Invoking Quit from ButtonActivatorBehaviour");
            // In scene RepositionnementcephaliqueFinDeSession the click is skipped.
            if (SceneManager.GetActiveScene().name != "RepositionnementcephaliqueFinDeSession")
            {
                Button.onClick.Invoke();
            }
        }
        else
        {
            this.Blackscreen.SetActive(false);
        }
    }
}
