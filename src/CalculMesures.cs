using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//Ce code s'occupe du calcul de la mesure pour l'amplitude de mouvement (premier exercice) Itsvr1
public class CalculMesures : MonoBehaviour
{

    public GameObject Head;
    public CalculHeadAmplitude S_CalculHeadAmplitude;
    public bool first = true;
    public List<float> ListeMesures;

    public bool Droite;
    public GameObject FlecheDroite;
    public GameObject FlecheGauche;
    public GameObject TextCentrer;
    public GameObject TextFleche;

    public bool FlecheApparente;

    public bool FinDesMesures;

    public float MesureChanger;
    public float AngleDeDisparitionDuGuidage;

    public bool F_TimerLancer = false;
    public float timeT;
    public float SecondesApparitionFleche;

    public Text AmplitudeText;
    float AmplitudeMaxCurrent = 0f;

    // Use this for initialization
    void Start()
    {
        ListeMesures = new List<float>();
    }

    // Update is called once per frame
    void Update()
    {
        if (ListeMesures.Count == 0)
        {
            TextCentrer.SetActive(true);
        }
        else
        {
            TextCentrer.SetActive(false);
        }
        
        // The angle must be refreshed before the press is validated, or the stored reading would
        // be a frame old.
        InitialisationMesure();
        TimerUi();

        //Si l'utilisateur appuie sur espace, initaliser la mesure
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            ValidationMesure();
        }

        float view = Mathf.Abs(MesureChanger);

        // Shows the highest absolute yaw reached while the user is turning and no arrow is
        // visible. Once an arrow appears, the peak is reset.
        if (!FlecheApparente && !first)
        {
            if (AmplitudeMaxCurrent < view)
            {
                AmplitudeText.text = "Amplitude : " + view.ToString("0.0");
                AmplitudeMaxCurrent = view;
            }
        }
        else
        {
            AmplitudeMaxCurrent = 0f;
            AmplitudeText.text = string.Empty;
        }
    }

    //Fonction qui va calculer et stocker la valeur de l'angle
    public void InitialisationMesure()
    {
        MesureChanger = Head.transform.rotation.eulerAngles.y;
        if (MesureChanger > 180f)
        {
            // Maps Euler yaw from 0..360 to -180..180. For example, 350 becomes -10, so left turns
            // are negative.
            MesureChanger = (360 - MesureChanger) * -1f;
        }
    }


    //Fonction qui va stocker la valeur de l'angle dans une liste et qui determinera le sens du prochain triangle (en valeurs booléenes)
    public void ValidationMesure()
    {
        if (first)
        {
            // The first press resets the centre and refreshes the date file before anything else.
            // That press is also counted if it lies within the threshold.
            this.GetComponent<RefreshWriteDateFile>().RefreshWriteDateToFileNow();
            S_CalculHeadAmplitude.CentrerReset();
            first = false;
        }
        // A reading is accepted only while no arrow is shown and the head is within
        // ±AngleDeDisparitionDuGuidage. The first centred press is also stored.
        if (FlecheApparente == false && MesureChanger < AngleDeDisparitionDuGuidage && MesureChanger > AngleDeDisparitionDuGuidage * -1)
        {
            FlecheApparente = true;
            ListeMesures.Add(MesureChanger);
            Droite = !Droite;
            // Stops after RepositionnementRepetitions + 1 readings and copies them to the
            // persistent manager. Later presses keep re-adding while conditions hold.
            if (ListeMesures.Count > GameObject.Find("CibleVrManager").GetComponent<SessionParameters>().RepositionnementRepetitions)
            {

               
                foreach (float Valeur in ListeMesures)
                {
                    GameObject.Find("CibleVrManager").GetComponent<ApplyParameterWhenCibleVrLoaded>().ListeMesures.Add(Valeur);
                }

                FinDesMesures = true;
            }

        }

    }
    // ___________________________
    //Fonction qui va faire apparaitre les textes et l'angle sur l'interface
    public void TimerUi()
    {

        //Ui du sens des direction fleches
        if (ListeMesures.Count <= GameObject.Find("CibleVrManager").GetComponent<SessionParameters>().RepositionnementRepetitions)
        {
            if (FlecheApparente == true && F_TimerLancer == false)
            {
                if (Droite)
                {
                    FlecheDroite.SetActive(true);
                    FlecheGauche.SetActive(false);
                }
                else
                {
                    FlecheGauche.SetActive(true);
                    FlecheDroite.SetActive(false);
                }
                TextFleche.SetActive(true);
                F_TimerLancer = true;
            }
            if (F_TimerLancer == true)
            {
                // The arrow is hidden once the head turns past the threshold in either direction.
                // This re-arms ValidationMesure.
                if (MesureChanger > AngleDeDisparitionDuGuidage || MesureChanger < AngleDeDisparitionDuGuidage * -1)
                {
                    FlecheApparente = false;
                    F_TimerLancer = false;
                }
            }
            if (FlecheApparente == false)
            {
                FlecheGauche.SetActive(false);
                FlecheDroite.SetActive(false);
                TextFleche.SetActive(false);
            }
            //FIN de l'ui des fleches
        }
    }
}
