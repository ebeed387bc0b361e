/*
 * Keeps one manager object alive across scenes for the target exercise and its related scenes.
 * Each frame, Update checks which scene is active by name. In the menu it removes a duplicate
 * manager. In the target scene it refreshes the on-screen UI, sizes the reticle once from
 * SessionParameters, and ends the session by key or by countdown. In the end scene it shows the
 * stored success percentage. The public methods switch scenes and reset the per-session flags that
 * Update relies on, so SceneCibleVR must run before a new session for the UI lookup and reticle
 * sizing to repeat.
 */
using System.Collections.Generic;
using UnityEngine.XR;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine;

public class ApplyParameterWhenCibleVrLoaded : MonoBehaviour
{

    /// <summary>
    /// Set once the reticle is found and scaled; SceneCibleVR clears it so the next session sizes
    /// the reticle again.
    /// </summary>
    public bool ParametrageTerminer = false;
    public GameObject Reticule;
    /// <summary>
    /// Zero means no start time is recorded yet; Update fills it on the first frame of the target
    /// scene if it is still zero.
    /// </summary>
    public float F_TempsDucommencementDeLaSession = 0;
    /// <summary>
    /// Set true by FinDeSession so Update stops testing end conditions while the scene change is
    /// pending; cleared by MenuPrincipal and SceneCibleVR.
    /// </summary>
    public bool FindeSession = false;
    /// <summary>
    /// Whole-number percentage taken from ScoreCalculator at session end and shown by Update in the
    /// end scene.
    /// </summary>
    public float PourcentageReussite = 0;
    public bool VerifOtherGameManager = false;

    //Element UI a retrouver
    public GameObject BouttonFin = null;
    public GameObject BouttonDebut = null;
    public GameObject BouttonPause = null;

    public GameObject VisuelPourcentage = null;
    public GameObject VisuelTimer = null;
    public GameObject VisuelPourcentageClean = null;
    public GameObject VisuelTimerClean = null;
    /// <summary>
    /// True once ChangeUiButton has cached the UI objects by name; reset by SceneCibleVR because a
    /// reloaded scene has new objects.
    /// </summary>
    public bool UIRecuperer = false;

    /// <summary>
    /// Filled by CalculMesures at the end of its measurements and emptied when the
    /// head-repositioning scene is loaded.
    /// </summary>
    public List<float> ListeMesures;

    public GameObject CibleVRUI;

    [Header("Nom Des Scenes")]
    public string SceneMenu = null; // SceneMenu au lancement de l'application ou après une sessionCibleVr

    /// <summary>
    /// These scene names are compared with the active scene's name in Update, so they must match
    /// the build scene names exactly.
    /// </summary>
    public string SceneCibleVr = null;
    public string SceneFinDeSessionCibleVr = null;
    public string SceneAmplitudeVr = null;
    public string SceneRepositionnementCephaliqueVr = null;
    public string SceneFinDeSessionRepositionnementCephaliqueVr = null;


    // Use this for initialization
    void Start()
    {
        ListeMesures = new List<float>();
    }

    void Update()
    {
        // When the menu is shown, removes a second "CibleVrManager" object so only one keeps
        // state. VerifOtherGameManager stops the check until MenuPrincipal clears it again.
        if (SceneManager.GetActiveScene().name == SceneMenu && VerifOtherGameManager == false)
        {
            // GameObject.Find returns the first match, which may be this object itself. In that
            // case nothing is destroyed and the check runs again next frame. Of the two, the copy
            // that the menu scene loaded goes; the one kept across scenes holds the session.
            GameObject otherGameManager = GameObject.Find("CibleVrManager").gameObject;
            if (otherGameManager != gameObject)
            {
                DestroyImmediate(gameObject.scene == SceneManager.GetActiveScene() ? gameObject : otherGameManager);
                VerifOtherGameManager = true;
            }

        }


        // While the target scene is active, every frame refreshes the UI, records the start time,
        // sizes the reticle and checks the end conditions.
        if (SceneManager.GetActiveScene().name == SceneCibleVr)
        {
            ChangeUiButton();

            if (F_TempsDucommencementDeLaSession == 0)
            {
                F_TempsDucommencementDeLaSession = Time.time;
            }

            //Bloc de recuppération du reticule et modification de la taille selon la taille renseigner dans les parametres de départ de la partie
            if (ParametrageTerminer == false)
            {


                // ViseurType 1 takes the scene object named ReticuleRig. Type 2 reads the
                // ReticuleRig field of the InterchangeIndexController on [CameraRig].
                if (GetComponent<SessionParameters>().ViseurType == 1)
                {
                    Reticule = GameObject.Find("ReticuleRig").gameObject;
                }
                if (GetComponent<SessionParameters>().ViseurType == 2)
                {
                    Reticule = GameObject.Find("[CameraRig]").GetComponent<InterchangeIndexController>().ReticuleRig;
                }

                // If no reticle was found, for example with another ViseurType,
                // ParametrageTerminer stays false and the lookup runs again next frame.
                if (Reticule != null)
                {
                    if (GetComponent<SessionParameters>().ViseurType == 1)
                    {
                        Vector3 TailleDuReticule = Reticule.transform.localScale;
                        // SizeOfReticule is a string parsed as a float, and all three axes are set
                        // to the same value, so any earlier non-uniform scale is replaced. For
                        // example, "5" gives 0.5 per axis for type 1.
                        TailleDuReticule.x = (float.Parse(GetComponent<SessionParameters>().SizeOfReticule)) * 0.1f;
                        TailleDuReticule.y = (float.Parse(GetComponent<SessionParameters>().SizeOfReticule)) * 0.1f;
                        TailleDuReticule.z = (float.Parse(GetComponent<SessionParameters>().SizeOfReticule)) * 0.1f;
                        Reticule.transform.localScale = TailleDuReticule;
                    }

                    if (GetComponent<SessionParameters>().ViseurType == 2)
                    {
                        Vector3 TailleDuReticule = Reticule.transform.localScale;
                        // Type 2 uses a factor of 1.8, so "5" gives 9 per axis.
                        TailleDuReticule.x = (float.Parse(GetComponent<SessionParameters>().SizeOfReticule)) * 1.8f;
                        TailleDuReticule.y = (float.Parse(GetComponent<SessionParameters>().SizeOfReticule)) * 1.8f;
                        TailleDuReticule.z = (float.Parse(GetComponent<SessionParameters>().SizeOfReticule)) * 1.8f;
                        Reticule.transform.localScale = TailleDuReticule;
                    }
                    ParametrageTerminer = true;
                }
            }



            // Endcondition false means the session ends only on input. True adds a countdown based
            // on SessionParameters.Timer.
            if (FindeSession == false)
            {
                //Si l'état de fin en timer est sur false
                if (GetComponent<SessionParameters>().Endcondition == false)
                {
                    // Because && binds tighter than ||, Escape alone always ends the session.
                    // JoystickButton1 ends it only when OVR buttons Two and Four are not held.
                    if (Input.GetKeyDown(KeyCode.Escape)
                        || Input.GetKeyDown(KeyCode.JoystickButton1)
                        && !OVRInput.Get(OVRInput.Button.Two, OVRInput.Controller.Active) && !OVRInput.Get(OVRInput.Button.Four, OVRInput.Controller.Active))
                    {
                        GameObject.Find("CibleVRManagerScene").GetComponent<CallCibleVrManager>().Terminer();
                    }
                }
                //_____________________________________________________________________

                //Si l'état de fin en timer est sur True
                else
                {
                    // Remaining time is Timer minus the seconds since ScoreCalculator's saved
                    // start, rounded. With Timer "60" and a start at 10 s, the session ends at
                    // about 69.5 s, once the remainder rounds to 0.
                    if (Mathf.RoundToInt(float.Parse(GetComponent<SessionParameters>().Timer) - ((Time.time) - GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().SauvegardeDuDebutDuTempsDuCalculDesStats)) == 0)
                    {
                        GameObject.Find("CibleVRManagerScene").GetComponent<CallCibleVrManager>().Terminer();
                    }
                    if (Input.GetKeyDown(KeyCode.Escape)
                        || Input.GetKeyDown(KeyCode.JoystickButton1)
                        && !OVRInput.Get(OVRInput.Button.Two, OVRInput.Controller.Active) && !OVRInput.Get(OVRInput.Button.Four, OVRInput.Controller.Active))
                    {
                        GameObject.Find("CibleVRManagerScene").GetComponent<CallCibleVrManager>().Terminer();
                    }
                }
                //_____________________________________________________________________
            }
        }

        // Rewritten every frame in the end scene from the value stored by StockDesValeursFinales,
        // for example "87 %".
        if (SceneManager.GetActiveScene().name == SceneFinDeSessionCibleVr)
        {
            GameObject PourcentageText = GameObject.Find("Pourcentage").gameObject;
            PourcentageText.GetComponent<Text>().text = PourcentageReussite + " %";
        }
    }


    //Fonction qui charge la scene d'amplitude VR
    public void AmplitudeVR()
    {
        // The active scene is captured before LoadScene so the unload call targets the scene being
        // left. The other scene-switch methods use the same sequence.
        Scene currentScene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(SceneAmplitudeVr);
        SceneManager.UnloadSceneAsync(currentScene);
    }
    //Fin de fonction

    //Fonction qui charge la scene de fin de session 
    public void FinDeSession()
    {

        // The output file is refreshed and the final score is read while the session scene's
        // objects are still findable, before the scene change is requested.
        GameObject.Find("OutputCommunicationManagerHandler").GetComponent<CommunicationManagerHandler>().RefreshOutputFile();

        //_________________________________________
        //Calcul du score final et génération du daily score
        StockDesValeursFinales();
        //_________________________________________
        Scene currentScene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(SceneFinDeSessionCibleVr);
        SceneManager.UnloadSceneAsync(currentScene);
        // Stops Update from calling Terminer again before the end scene becomes active.
        FindeSession = true;


    }
    //Fin de fonction

    //Fonction qui charge la scene d'acheil dans le menu principal 
    public void MenuPrincipal()
    {
        FindeSession = false;
        // Re-enables the duplicate-manager check in Update for the menu scene being loaded.
        VerifOtherGameManager = false;

        Scene currentScene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(SceneMenu);
        SceneManager.UnloadSceneAsync(currentScene);
    }
    //Fin de fonction

    //Fonction qui charge la scene de Cible VR 
    public void SceneCibleVR()
    {
        // Resets the start time and every per-session flag so the next target session finds its
        // UI, sizes the reticle and checks end conditions again.
        F_TempsDucommencementDeLaSession = Time.time;
        FindeSession = false;
        UIRecuperer = false;
        ParametrageTerminer = false;
        Scene currentScene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(SceneCibleVr);
        SceneManager.UnloadSceneAsync(currentScene);
    }
    //Fin de fonction

    //Fonction qui charge la scène de repositionnement cephalique (gauche puis droit) 
    public void RepositionnementcephaliqueVR()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(SceneRepositionnementCephaliqueVr);
        SceneManager.UnloadSceneAsync(currentScene);
        // Clears values from earlier runs so CalculMesures appends only this run's measurements.
        ListeMesures.Clear();

    }
    //Fin de fonction

    //Fonction qui charge la scene de fin de session du repositionnement cephalique
    public void RepositionnementcephaliqueFinDeSessions()
    {

        Scene currentScene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(SceneFinDeSessionRepositionnementCephaliqueVr);
        SceneManager.UnloadSceneAsync(currentScene);

    }
    //Fin de fonction 
    public void StockDesValeursFinales()
    {
        //Stock le pourcentage Final de reussite Puis le converti en int
        PourcentageReussite = Mathf.RoundToInt(GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().PoucentageDeReussite);

    }

    /// <summary>
    /// Caches the UI objects on its first call, then sets them every frame from ScoreCalculator's
    /// state and the end-condition mode.
    /// </summary>
    public void ChangeUiButton()
    {
        if (UIRecuperer == false)
        {
            BouttonFin = GameObject.Find("End_Button");

            BouttonDebut = GameObject.Find("Start_Button");

            BouttonPause = GameObject.Find("Pause_Button");



            VisuelPourcentage = GameObject.Find("Pourcentage");

            VisuelTimer = GameObject.Find("Timer");
            VisuelPourcentageClean = GameObject.Find("PourcentageClean");

            VisuelTimerClean = GameObject.Find("TimerClean");

            UIRecuperer = true;
        }
        // Stats started: Start is hidden, End and Pause are shown, and the live precision is
        // displayed.
        if (GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().DebutDuCalculDesStats == true)
        {
            if (GetComponent<SessionParameters>().Endcondition == true)
            {
                VisuelTimer.SetActive(true);
                // Countdown display. With Timer "60" and 15.4 s elapsed, it shows "45 Secs".
                VisuelTimer.GetComponent<Text>().text = Mathf.RoundToInt(float.Parse(GetComponent<SessionParameters>().Timer) - ((Time.time) - GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().SauvegardeDuDebutDuTempsDuCalculDesStats)).ToString() + " Secs";
                BouttonDebut.SetActive(false);

                VisuelPourcentage.SetActive(true);
                VisuelPourcentage.GetComponent<Text>().text = "Precision : " + Mathf.RoundToInt(GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().PoucentageDeReussite).ToString() + " %";
                BouttonFin.SetActive(true);
                BouttonPause.SetActive(true);

            }
            else
            {
                VisuelTimer.SetActive(true);
                // Without a timer, the display counts elapsed seconds upward instead.
                VisuelTimer.GetComponent<Text>().text = Mathf.RoundToInt((Time.time) - GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().SauvegardeDuDebutDuTempsDuCalculDesStats).ToString() + " Secs";
                BouttonDebut.SetActive(false);

                VisuelPourcentage.SetActive(true);
                VisuelPourcentage.GetComponent<Text>().text = "Precision : " + Mathf.RoundToInt(GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().PoucentageDeReussite).ToString() + " %";
                BouttonFin.SetActive(true);
                BouttonPause.SetActive(true);
            }

            // The Clean texts always show elapsed time, even in countdown mode.
            VisuelTimerClean.GetComponent<Text>().text = Mathf.RoundToInt((Time.time - GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().SauvegardeDuDebutDuTempsDuCalculDesStats)).ToString();
            VisuelPourcentageClean.GetComponent<Text>().text = Mathf.RoundToInt(GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().PoucentageDeReussite).ToString() + "%";
        }
        else
        {
            // Before stats start, Start is shown, End and Pause are hidden, and the placeholders
            // are the full timer or 0 with 100 % precision.
            if (GetComponent<SessionParameters>().Endcondition == true)
            {
                VisuelTimer.SetActive(true);
                VisuelTimer.GetComponent<Text>().text = Mathf.RoundToInt(float.Parse(GetComponent<SessionParameters>().Timer)) + " Secs";
                BouttonDebut.SetActive(true);

                VisuelPourcentage.SetActive(true);
                VisuelPourcentage.GetComponent<Text>().text = "Precision : "  + "100" + " %";
                BouttonFin.SetActive(false);
                BouttonPause.SetActive(false);

            }
            else
            {
                VisuelTimer.SetActive(true);
                VisuelTimer.GetComponent<Text>().text = "0" + " Secs";
                VisuelTimerClean.GetComponent<Text>().text = "0";
                BouttonDebut.SetActive(true);

                VisuelPourcentage.SetActive(true);
                VisuelPourcentage.GetComponent<Text>().text = "Precision : " + "100" + " %";
                BouttonFin.SetActive(false);
                BouttonPause.SetActive(false);

            }
            // Sets the Clean timer to "0" in both branches, overriding nothing else.
            VisuelTimerClean.GetComponent<Text>().text = ("0");
            VisuelPourcentageClean.GetComponent<Text>().text = "100" + "%";
        }
    }


}
