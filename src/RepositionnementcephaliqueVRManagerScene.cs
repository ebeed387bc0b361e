/*
 * Finds the manager object at start. Each frame it requests the end screen from the manager when
 * Escape or joystick button 1 is pressed, or when the sibling CalculMesures sets FinDesMesures.
 */
using UnityEngine;

public class RepositionnementcephaliqueVRManagerScene : MonoBehaviour {
public GameObject GameManager;
    // Use this for initialization
    void Start () {

      GameManager = GameObject.Find("CibleVrManager").gameObject;


    }
    
    // Update is called once per frame
    void Update () {

      if(Input.GetKey(KeyCode.Escape) || GetComponent<CalculMesures>().FinDesMesures == true || Input.GetKeyDown(KeyCode.JoystickButton1))
      {
        EcranDeFin();
      }
    }


    public void EcranDeFin()
    {
      GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().RepositionnementcephaliqueFinDeSessions();
    }


}
