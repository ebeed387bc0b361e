using UnityEngine;
using UnityEngine.SceneManagement;

public class AmplitudeVrManagerScene : MonoBehaviour
{


    public GameObject GameManager;

    // Start is called before the first frame update
    void Start()
    {
        
           
            // An object named "CibleVrManager" must exist when Start runs.
            GameManager = GameObject.Find("CibleVrManager").gameObject;
        

       
    }

        // Update is called once per frame
    void Update()
    {

        // Escape or joystick button 1 both return to the main menu.
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {

            MenuPrincipal();
        }

    }

    public void MenuPrincipal()
    {

        // Ignored while GestionPatient.IsOn() returns true.
        if (!GestionPatient.IsOn())
        {
            GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().MenuPrincipal();

        }

       
    }



    
}
