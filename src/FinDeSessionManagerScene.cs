/*
 * Sends end-of-session menu actions to ApplyParameterWhenCibleVrLoaded on the "CibleVrManager"
 * object, which Start finds by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinDeSessionManagerScene : MonoBehaviour {

    public GameObject GameManager;

    // Use this for initialization
    void Start () {
        GameManager = GameObject.Find("CibleVrManager").gameObject;
    }
	
	// Update is called once per frame
	void Update () {
        // Escape or joystick button 1 acts like the main-menu button.
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            this.MenuPrincipal();
        }
	}

    public void MenuPrincipal()
    {
        GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().MenuPrincipal();
    }

    public void Recommencer()
    {       
        GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().SceneCibleVR();        
    }
}
