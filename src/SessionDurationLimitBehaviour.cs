using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The session's time limit. The first StartDurationTimer starts it and later calls are ignored.
/// When it runs out, the results go to the GP's output file and the end scene is loaded, the GP's
/// own one in GP mode.
/// </summary>
public class SessionDurationLimitBehaviour : MonoBehaviour
{
    public float DurationInSeconds = 600f;
    public string EndScene = null;
    public string GpEndScene = null;

    private bool m_started = false;

    public void StartDurationTimer()
    {
        if (m_started)
        {
            return;
        }
        m_started = true;
        Invoke("EndSession", DurationInSeconds);
    }

    private void EndSession()
    {
        GameObject.Find("OutputCommunicationManagerHandler").GetComponent<CommunicationManagerHandler>().RefreshOutputFile();
        SceneManager.LoadScene(GestionPatient.IsOn() ? GpEndScene : EndScene);
    }
}
