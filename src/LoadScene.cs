using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Class with functions to manage the scenes.
/// </summary>
public class LoadScene : MonoBehaviour
{   
    public Camera m_camera;
    
    float m_timer;
    bool m_quit = false;
    string m_sceneName;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
        if (m_quit)
        {
            m_timer -= Time.deltaTime;
            if (m_timer <= 0)
            {
                Debug.Log("Load scene " + m_sceneName);
                // m_quit stays true, so this call repeats each frame until the scene is replaced.
                SceneManager.LoadScene (m_sceneName, LoadSceneMode.Single);
            }
        }
    }

	/// <summary>
    /// Function to add the scene using the scen name.
    /// </summary>
    public void LoadAdditiveScene(string sceneName)
    {
        Debug.Log("Load scene " + sceneName);
        // Additive keeps the current scene loaded alongside the new one.
        SceneManager.LoadScene (sceneName, LoadSceneMode.Additive);
    }

	/// <summary>
    /// Function to change the scene using the scen name.
    /// </summary>
    public void LoadSingleScene(string sceneName)
    {
        // Loading is deferred by 1 second; the camera is blanked meanwhile so the screen shows
        // black.
        m_quit = true;
        m_timer = 1.0f;
        m_sceneName = sceneName;
        
        m_camera.cullingMask = 0;
        m_camera.backgroundColor = Color.black;
    }
    
	/// <summary>
    /// Function to change the scene using the scen index.
    /// </summary>
    public void LoadSingleScene_i(int i)
    {
        Debug.Log("Load scene " + i);
        // Loads immediately by build index, without the black delay of LoadSingleScene.
        SceneManager.LoadScene (i);
    }

	/// <summary>
    /// Function to quit the app.
    /// </summary>
    public void Quit() {
        Application.Quit();
    }
}
