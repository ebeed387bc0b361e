/*
 * Builds the end-of-session summary screen. It reads the measurement list from the
 * ApplyParameterWhenCibleVrLoaded component on the "CibleVrManager" object and skips entry 0. Each
 * value is rounded to one decimal and written as a text list and as a dash-joined line, and the
 * code computes a trimmed average and a raw average with localized labels. Escape or joystick
 * button 1 goes back to the main menu through the manager, and Recommencer reloads the measuring
 * scene the same way.
 */
using HutongGames.PlayMaker;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RepositionnementcephaliqueFinDeSessions : MonoBehaviour {
public GameObject GameManager;
public GameObject Mesure;
public GameObject MesuresParameter;
public GameObject AverageParameter;
public GameObject RawAverageParameter;
public string ListeMesures;
public string Moyennes;

/// <summary>
/// Starting bounds for the running max and min; the first measurement that falls inside them
/// replaces them.
/// </summary>
public double valueMax = -1000;
public double valueMin = 1000;


public int measureNumber ;
public double moyenne;
public double moyenneBrute;

//Declaration langue
[SerializeField]
global::I2.Loc.Language langue;
    // Use this for initialization
    void Start () {
      GameManager = GameObject.Find("CibleVrManager").gameObject;

      // Starts at 1, so entry 0 is left out of the list, the sums and the extremes; the divisors
      // below use Count - 1 or Count - 3 to match.
      for(int i = 1; i < GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().ListeMesures.Count; i++)
      {

            double decimalNumber = System.Math.Round((double)GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().ListeMesures[i], 1);

            ListeMesures = ListeMesures + "Mesure " + i.ToString() + " : " + decimalNumber.ToString() + " \n";

            // The separator goes in only after existing text, so values 2.3 then 1.8 give "2.3 -
            // 1.8" when the field starts empty.
            if(MesuresParameter.GetComponent<Text>().text != string.Empty)
            {
                MesuresParameter.GetComponent<Text>().text = MesuresParameter.GetComponent<Text>().text + " - ";
            }

            MesuresParameter.GetComponent<Text>().text = MesuresParameter.GetComponent<Text>().text + decimalNumber.ToString();

            moyenneBrute = moyenneBrute + decimalNumber;

            if (valueMax < decimalNumber)
            {
                valueMax = decimalNumber;
            }

            if (valueMin > decimalNumber)
            {
                valueMin = decimalNumber;
            }
        }



        moyenne = moyenneBrute;

        // With more than three entries, the max and min are dropped. Example with Count 5 and
        // values 2, 4, 6, 8: the sum is 20, and 20 - 8 - 2 = 10, divided by 2 gives 5.0. With
        // three or fewer entries, the whole sum is averaged over Count - 1.
        if (GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().ListeMesures.Count > 3)
        {
            moyenne = moyenne - valueMax;
            moyenne = moyenne - valueMin;

            moyenne = moyenne /  (GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().ListeMesures.Count -3);           
        }
        else// sinon on fait la moyenne des mesures moins la premiere
        {
            moyenne = moyenne /  (GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().ListeMesures.Count -1);
        }

        moyenne = System.Math.Round(moyenne, 1);

        // The raw average always divides by Count - 1; with the same 2, 4, 6, 8 that is 20 / 4 =
        // 5.0.
        moyenneBrute = moyenneBrute /  (GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().ListeMesures.Count -1);

        moyenneBrute= System.Math.Round(moyenneBrute, 1);



        // Only French and English get labels; for any other language Moyennes is left unchanged.
        if(I2.Loc.LocalizationManager.CurrentLanguage == "French")
        {
            Moyennes = Moyennes + "Moyenne : " + moyenne + " \n";
            Moyennes = Moyennes + "Moyenne brute : " + moyenneBrute + " \n";
        }
        else if (I2.Loc.LocalizationManager.CurrentLanguage == "English")
        {
            Moyennes = Moyennes + "Average : " + moyenne + " \n";
            Moyennes = Moyennes + "Gross average : " + moyenneBrute + " \n";
        }

        
        AverageParameter.GetComponent<Text>().text = moyenne.ToString();
        RawAverageParameter.GetComponent<Text>().text = moyenneBrute.ToString();


        Mesure.GetComponent<Text>().text = ListeMesures;
        Mesure.transform.GetChild(0).GetComponent<Text>().text = Moyennes;


    }

    // Update is called once per frame
    void Update () {


        // Refreshed every frame from the manager's list.
        measureNumber = GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().ListeMesures.Count;

        // Appuis sur la touche escape, pour retourner en arierre
        if (Input.GetKey(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {

            // GetKey makes a held Escape call this on every frame, while the joystick button
            // triggers once per press.
            MenuPrincipal();

        }
    }

    //Retourne sur le MenuPrincipal
    public void MenuPrincipal()
    {
        GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().MenuPrincipal();
        
    }

    //Retourne sur la scene precedente
    public void Recommencer ()
    {
        GameManager.GetComponent<ApplyParameterWhenCibleVrLoaded>().RepositionnementcephaliqueVR();
    }
}
