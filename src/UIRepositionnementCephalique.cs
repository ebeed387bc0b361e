using UnityEngine;
using I2.Loc;

public class UIRepositionnementCephalique : MonoBehaviour {

    public GameObject AngleY;
	// Use this for initialization
	void Start () {        
    }
	
	// Update is called once per frame
	void Update () {
        // This needs a CalculMesures on this object. The value is rounded to one decimal, so 12.34
        // shows as 12.3.
        AngleY.GetComponent<UnityEngine.UI.Text>().text = (LocalizationManager.GetTermTranslation("Positionnement Cephalique") + " : " + System.Math.Round(this.GetComponent<CalculMesures>().MesureChanger, 1));
    }
}
