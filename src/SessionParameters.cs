/*
 * Holds the settings of an exercise session, copying them from Unity UI dropdowns, input fields, a
 * slider and a toggle into public fields. Each FormeType method stores a shape code, mirrors it
 * into the PlayMaker global FormeTypeGlobal, and then rereads only the dropdowns that apply to
 * that shape. The per-shape readers branch on FormeType, so it must be set before they run. Start
 * waits one frame before reading the initial UI state, and a coroutine fills in the repetition
 * count five seconds later. RandomUI works in the other direction, writing the fields back into
 * the dropdowns, while Update shows or hides the timer labels in scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

public class SessionParameters : MonoBehaviour
{
    /// <summary>
    /// Filled from the current shape's orientation and direction dropdowns, where index 0 gives
    /// false and 1 gives true. Orientation is never set for shape 2, and Sens is never set for
    /// shape 6, so for those shapes each keeps whatever an earlier shape left.
    /// </summary>
    public bool Orientation, Sens;

    /// <summary>
    /// Set to 3, 2 or 1 from sinusoid period dropdown indices 0, 1 and 2 (a reversed order), and
    /// only while FormeType is 4.
    /// </summary>
    public float Periode;

    /// <summary>
    /// True when the Infini toggle is off. TimerUILabel reads it every frame to decide whether the
    /// timer inputs are shown.
    /// </summary>
    public bool Endcondition;

    public bool Circuit;

    public bool Bezier;

    public bool Disparition;

    /// <summary>
    /// Kept as the raw input-field text without parsing, so they can hold any string, including an
    /// empty one.
    /// </summary>
    public string DisparitionIntervale, DisparitionPendant;

    /// <summary>
    /// Receives the diagonal orientation dropdown index 0 to 3 unchanged, as a float. Any other
    /// index leaves the previous value.
    /// </summary>
    public float OrientationDiagonale;

    /// <summary>
    /// Cache used by ResizeReticule. PositionViseurFunction clears it whenever the sight type is
    /// chosen.
    /// </summary>
    private GameObject Reticule;

    /// <summary>
    /// Every dropdown referenced below must carry a Dropdown component, because the readers call
    /// GetComponent&lt;Dropdown&gt;() and use the result directly.
    /// </summary>
    [Header("Ligne")]
    public GameObject DropDownTailleLigne;
    public GameObject DropDownOrientationLigne, DropDownSensLigne;


    [Header("Cercle")]
    public GameObject DropDownSensCercle;
    public GameObject DropDownDiametreCercle;

    [Header("Elipse")]
    public GameObject DropDownTailleElipse;
    public GameObject DropDownOrientationElipse;
    public GameObject DropDownSensElipse;

    [Header("Sinusiode")]
    public GameObject DropDownTailleSinusiode;
    public GameObject DropDownOrientationSinusiode, DropDownSensSinusiode;
    public GameObject DropDownPeriodeSinusiode;
    public GameObject DropDownBezier;

    [Header("Huit")]
    public GameObject DropDownTailleHuit;
    public GameObject DropDownOrientationHuit;
    public GameObject DropDownSensHuit;

    [Header("Diagonale")]
    public GameObject DropDownTailleDiagonale;
    public GameObject DropDownOrientationDiagonale;

    [Header("Commun")]
    public GameObject InputFieldSpeed;
    public GameObject SliderReticulesize;
    public GameObject InputFieldReticulesize;
    /// <summary>
    /// TimerUILabel tests only TimerUILabel1 for null before toggling all three, so these are
    /// expected to be assigned together.
    /// </summary>
    public GameObject TimerUILabel1, TimerUIText, TimerUILabel2;
    public GameObject ReticuleVisual, DropDownCircuit, DropDownDisparition, InputfieldDisparitionIntervale, InputfieldDisparitionPendant, DropDownPositionViseur;
    public GameObject ToggleInfini;

    [Header("Scene Repositionnement Cephalique")]
    public float RepositionnementRepetitions;
    [Header("CommunRepositionnement")]
    public GameObject RepositionnementRepetitionsUIText;

    [Header("Others")]
    public GameObject ParamètreSceance_GO;

    /// <summary>
    /// Shape code. The FormeType methods set 1 for line, 2 for circle, 3 for ellipse, 4 for
    /// sinusoid, 5 for eight and 6 for diagonal, and every reader and RandomUI branch on these
    /// values.
    /// </summary>
    public int FormeType = 1;
    /// <summary>
    /// Always one of 2, 4, 8, 12 or 16 when it comes from a dropdown. RandomUI maps only those five
    /// values back to indices.
    /// </summary>
    public float Taille = 2;
    /// <summary>
    /// Timer, Speed and SizeOfReticule are stored as text. ResizeReticule parses SizeOfReticule
    /// with float.Parse on every call.
    /// </summary>
    public string Timer = "5";
    public string Speed = "1";
    public string SizeOfReticule = "1";
    /// <summary>
    /// Set to 1 or 2 from DropDownPositionViseur, and it selects which rig ResizeReticule looks up
    /// and how that rig is scaled.
    /// </summary>
    public float ViseurType = 1;


    /// <summary>
    /// Unity runs this as a coroutine, so the UI is read at the end of the first frame rather than
    /// during Start itself.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        InitialisationUI();
    }

    private void Update()
    {
        TimerUILabel();
    }


    /// <summary>
    /// Because FormeType is still at its default of 1 here, DistanceOfcourse reads only the line
    /// size dropdown. Orientation, Sens, Periode, Endcondition and Timer are not read here, so they
    /// keep their field values until their own handlers run.
    /// </summary>
    public void InitialisationUI()
    {
        DistanceOfcourse();
        SpeedOfCible();
        SizeOfReticulefunctionSlider();
        CircuitFunction();
        BezierFunction();
        DisparitionFunction();
        DisparitionIntervalleFunction();
        DisparitionPendantFunction();


        StartCoroutine(_InitialisationUI());

    }

        /// <summary>
        /// Uses WaitForSecondsRealtime, so the five-second delay is unaffected by Time.timeScale.
        /// Empty text gives 12, and any other text goes through int.Parse, which throws on
        /// non-numeric text. The result is written back so an empty label ends up showing 12.
        /// </summary>
        IEnumerator _InitialisationUI()
    {
        yield return new WaitForSecondsRealtime(5);
        RepositionnementRepetitions = RepositionnementRepetitionsUIText.GetComponent<Text>().text != string.Empty ? int.Parse(RepositionnementRepetitionsUIText.GetComponent<Text>().text) : 12;
        Debug.Log("Get RepositionnementRepetitions = " + RepositionnementRepetitions);
        RepositionnementRepetitionsUIText.GetComponent<Text>().text = RepositionnementRepetitions.ToString();
    }

    /*contient les fonctions liées aux dropdowns*/

    public void FormeTypeLigne()
    {
        FormeType = 1;
        // Looks up the PlayMaker global by name and keeps it equal to FormeType.
        FsmInt FT = HutongGames.PlayMaker.FsmVariables.GlobalVariables.FindFsmInt("FormeTypeGlobal");
        FT.Value = FormeType;
        // FormeType is assigned first because OrientationChange, DistanceOfcourse and
        // SensRotationCible pick their dropdown from it.
        OrientationChange();
        DistanceOfcourse();
        SensRotationCible();
    }

    public void FormeTypeCercle()
    {
        // No OrientationChange call is needed here, since that method has no case for shape 2.
        FormeType = 2;
        FsmInt FT = HutongGames.PlayMaker.FsmVariables.GlobalVariables.FindFsmInt("FormeTypeGlobal");
        FT.Value = FormeType;
        SensRotationCible();
        DistanceOfcourse();
    }

    public void FormeTypeElipse()
    {
        FormeType = 3;
        FsmInt FT = HutongGames.PlayMaker.FsmVariables.GlobalVariables.FindFsmInt("FormeTypeGlobal");
        FT.Value = FormeType;
        OrientationChange();
        DistanceOfcourse();
        SensRotationCible();
    }

    public void FormeTypeSinuzoide()
    {
        FormeType = 4;
        FsmInt FT = HutongGames.PlayMaker.FsmVariables.GlobalVariables.FindFsmInt("FormeTypeGlobal");
        FT.Value = FormeType;
        OrientationChange();
        DistanceOfcourse();
        SensRotationCible();
        // The sinusoid is the only shape that also rereads the period and Bezier dropdowns.
        PeriodeSinusoide();
        BezierFunction();
    }

    public void FormeTypeHuit()
    {
        FormeType = 5;
        FsmInt FT = HutongGames.PlayMaker.FsmVariables.GlobalVariables.FindFsmInt("FormeTypeGlobal");
        FT.Value = FormeType;
        OrientationChange();
        DistanceOfcourse();
        SensRotationCible();
    }

    public void FormeTypeDiagonale()
    {
        FormeType = 6;
        FsmInt FT = HutongGames.PlayMaker.FsmVariables.GlobalVariables.FindFsmInt("FormeTypeGlobal");
        FT.Value = FormeType;
        OrientationChange();
        // SensRotationCible is not called, and it has no case for shape 6 anyway, so Sens keeps
        // the value of the previously chosen shape.
        DistanceOfcourse();

    }

    /// <summary>
    /// For shapes 1, 3, 4 and 5, dropdown index 0 or 1 becomes Orientation false or true. Shape 6
    /// copies index 0 to 3 into OrientationDiagonale instead, and shape 2 changes nothing. Indices
    /// outside those handled keep the previous value.
    /// </summary>
    public void OrientationChange()
    {
        if (FormeType == 1)
        {
            if (DropDownOrientationLigne.GetComponent<Dropdown>().value == 0)
            {
                Orientation = false;
            }
            if (DropDownOrientationLigne.GetComponent<Dropdown>().value == 1)
            {
                Orientation = true;
            }
        }
        if (FormeType == 3)
        {
            if (DropDownOrientationElipse.GetComponent<Dropdown>().value == 0)
            {
                Orientation = false;
            }
            if (DropDownOrientationElipse.GetComponent<Dropdown>().value == 1)
            {
                Orientation = true;
            }
        }
        if (FormeType == 4)
        {
            if (DropDownOrientationSinusiode.GetComponent<Dropdown>().value == 0)
            {
                Orientation = false;
            }
            if (DropDownOrientationSinusiode.GetComponent<Dropdown>().value == 1)
            {
                Orientation = true;
            }
        }
        if (FormeType == 5)
        {
            if (DropDownOrientationHuit.GetComponent<Dropdown>().value == 0)
            {
                Orientation = false;
            }
            if (DropDownOrientationHuit.GetComponent<Dropdown>().value == 1)
            {
                Orientation = true;
            }
        }
        if (FormeType == 6)
        {
            if (DropDownOrientationDiagonale.GetComponent<Dropdown>().value == 0)
            {
                OrientationDiagonale = 0;
            }
            if (DropDownOrientationDiagonale.GetComponent<Dropdown>().value == 1)
            {
                OrientationDiagonale = 1;
            }
            if (DropDownOrientationDiagonale.GetComponent<Dropdown>().value == 2)
            {
                OrientationDiagonale = 2;
            }
            if (DropDownOrientationDiagonale.GetComponent<Dropdown>().value == 3)
            {
                OrientationDiagonale = 3;
            }
        }

    }

    /// <summary>
    /// Applies the same index-to-size table to all six shapes: 0 gives 2, 1 gives 4, 2 gives 8, 3
    /// gives 12 and 4 gives 16. For example, with FormeType 2 and the circle diameter dropdown at
    /// index 2, Taille becomes 8. An index above 4 leaves Taille unchanged.
    /// </summary>
    public void DistanceOfcourse()
    {
        if (FormeType == 1)
        {
            if (DropDownTailleLigne.GetComponent<Dropdown>().value == 0)
            {
                Taille = 2;
            }
            if (DropDownTailleLigne.GetComponent<Dropdown>().value == 1)
            {
                Taille = 4;
            }
            if (DropDownTailleLigne.GetComponent<Dropdown>().value == 2)
            {
                Taille = 8;
            }
            if (DropDownTailleLigne.GetComponent<Dropdown>().value == 3)
            {
                Taille = 12;
            }
            if (DropDownTailleLigne.GetComponent<Dropdown>().value == 4)
            {
                Taille = 16;
            }
        }
        if (FormeType == 2)
        {
            if (DropDownDiametreCercle.GetComponent<Dropdown>().value == 0)
            {
                Taille = 2;
            }
            if (DropDownDiametreCercle.GetComponent<Dropdown>().value == 1)
            {
                Taille = 4;
            }
            if (DropDownDiametreCercle.GetComponent<Dropdown>().value == 2)
            {
                Taille = 8;
            }
            if (DropDownDiametreCercle.GetComponent<Dropdown>().value == 3)
            {
                Taille = 12;
            }
            if (DropDownDiametreCercle.GetComponent<Dropdown>().value == 4)
            {
                Taille = 16;
            }
        }
        if (FormeType == 3)
        {
            if (DropDownTailleElipse.GetComponent<Dropdown>().value == 0)
            {
                Taille = 2;
            }
            if (DropDownTailleElipse.GetComponent<Dropdown>().value == 1)
            {
                Taille = 4;
            }
            if (DropDownTailleElipse.GetComponent<Dropdown>().value == 2)
            {
                Taille = 8;
            }
            if (DropDownTailleElipse.GetComponent<Dropdown>().value == 3)
            {
                Taille = 12;
            }
            if (DropDownTailleElipse.GetComponent<Dropdown>().value == 4)
            {
                Taille = 16;
            }
        }
        if (FormeType == 4)
        {
            if (DropDownTailleSinusiode.GetComponent<Dropdown>().value == 0)
            {
                Taille = 2;
            }
            if (DropDownTailleSinusiode.GetComponent<Dropdown>().value == 1)
            {
                Taille = 4;
            }
            if (DropDownTailleSinusiode.GetComponent<Dropdown>().value == 2)
            {
                Taille = 8;
            }
            if (DropDownTailleSinusiode.GetComponent<Dropdown>().value == 3)
            {
                Taille = 12;
            }
            if (DropDownTailleSinusiode.GetComponent<Dropdown>().value == 4)
            {
                Taille = 16;
            }
        }
        if (FormeType == 5)
        {
            if (DropDownTailleHuit.GetComponent<Dropdown>().value == 0)
            {
                Taille = 2;
            }
            if (DropDownTailleHuit.GetComponent<Dropdown>().value == 1)
            {
                Taille = 4;
            }
            if (DropDownTailleHuit.GetComponent<Dropdown>().value == 2)
            {
                Taille = 8;
            }
            if (DropDownTailleHuit.GetComponent<Dropdown>().value == 3)
            {
                Taille = 12;
            }
            if (DropDownTailleHuit.GetComponent<Dropdown>().value == 4)
            {
                Taille = 16;
            }
        }
        if (FormeType == 6)
        {
            if (DropDownTailleDiagonale.GetComponent<Dropdown>().value == 0)
            {
                Taille = 2;
            }
            if (DropDownTailleDiagonale.GetComponent<Dropdown>().value == 1)
            {
                Taille = 4;
            }
            if (DropDownTailleDiagonale.GetComponent<Dropdown>().value == 2)
            {
                Taille = 8;
            }
            if (DropDownTailleDiagonale.GetComponent<Dropdown>().value == 3)
            {
                Taille = 12;
            }
            if (DropDownTailleDiagonale.GetComponent<Dropdown>().value == 4)
            {
                Taille = 16;
            }
        }
    }

    /// <summary>
    /// For shapes 1 to 5, index 0 gives Sens false and index 1 gives true. Shape 6 and unhandled
    /// indices leave Sens as it was.
    /// </summary>
    public void SensRotationCible()
    {
        if (FormeType == 1)
        {
            if (DropDownSensLigne.GetComponent<Dropdown>().value == 0)
            {
                Sens = false;
            }
            if (DropDownSensLigne.GetComponent<Dropdown>().value == 1)
            {
                Sens = true;
            }
        }
        if (FormeType == 2)
        {
            if (DropDownSensCercle.GetComponent<Dropdown>().value == 0)
            {
                Sens = false;
            }
            if (DropDownSensCercle.GetComponent<Dropdown>().value == 1)
            {
                Sens = true;
            }
        }
        if (FormeType == 3)
        {
            if (DropDownSensElipse.GetComponent<Dropdown>().value == 0)
            {
                Sens = false;
            }
            if (DropDownSensElipse.GetComponent<Dropdown>().value == 1)
            {
                Sens = true;
            }
        }
        if (FormeType == 4)
        {
            if (DropDownSensSinusiode.GetComponent<Dropdown>().value == 0)
            {
                Sens = false;
            }
            if (DropDownSensSinusiode.GetComponent<Dropdown>().value == 1)
            {
                Sens = true;
            }
        }
        if (FormeType == 5)
        {
            if (DropDownSensHuit.GetComponent<Dropdown>().value == 0)
            {
                Sens = false;
            }
            if (DropDownSensHuit.GetComponent<Dropdown>().value == 1)
            {
                Sens = true;
            }
        }
    }

    /// <summary>
    /// Example: period dropdown index 1 gives Periode 2. When FormeType is not 4, nothing changes,
    /// so Periode keeps its last sinusoid value.
    /// </summary>
    public void PeriodeSinusoide()
    {
        if (FormeType == 4)
        {
            if (DropDownPeriodeSinusiode.GetComponent<Dropdown>().value == 0)
            {
                Periode = 3;
            }
            if (DropDownPeriodeSinusiode.GetComponent<Dropdown>().value == 1)
            {
                Periode = 2;
            }
            if (DropDownPeriodeSinusiode.GetComponent<Dropdown>().value == 2)
            {
                Periode = 1;
            }
        }
    }

    /*contient les fonctions liées à la toggle Infini qui définit la condition de fin de session*/
    public void EndconditionFunction()
    {
        // Inverted on purpose: Infini on means the session has no end condition, so Endcondition
        // is false.
        if (ToggleInfini.GetComponent<Toggle>().isOn)
        {
            Endcondition = false;
        }
        else
        {
            Endcondition = true;
        }
    }
    /*contient les fonctions liées à l'Input field du timer*/
    public void TimerFunction()
    {
        // Copies the timer input text as-is, with no validation.
        Timer = TimerUIText.GetComponent<InputField>().text;
    }

    /*contient les fonctions liées à l'Input field speed*/
    public void SpeedOfCible()
    {
        Speed = InputFieldSpeed.GetComponent<InputField>().text;
    }

    /*contient les fonctions liées au Slider reticule*/
    public void SizeOfReticulefunctionSlider()
    {
        // Pushes the slider value to the input field and to SizeOfReticule, so both show the same
        // number after the slider moves.
        InputFieldReticulesize.GetComponent<InputField>().text = SliderReticulesize.GetComponent<Slider>().value.ToString();
        SizeOfReticule = SliderReticulesize.GetComponent<Slider>().value.ToString();
    }

    public void SizeOfReticulefunctionInputfield()
    {
        // Parses the typed text, rounds it to one decimal (for example "2.34" becomes 2.3) and
        // sets the slider, which clamps the value to its own range. SizeOfReticule is then taken
        // from the slider so it reflects that clamped value. Text that float.Parse cannot read
        // throws before anything changes.
        SliderReticulesize.GetComponent<Slider>().value = (float)System.Math.Round(float.Parse(InputFieldReticulesize.GetComponent<InputField>().text), 1);
        SizeOfReticule = SliderReticulesize.GetComponent<Slider>().value.ToString();
    }

    /// <summary>
    /// Scales the menu preview uniformly to a tenth of the slider value, so a value of 5 gives a
    /// scale of 0.5 on each axis.
    /// </summary>
    public void ResizeVisualReticule()
    {
        Vector3 ReticuleScale = ReticuleVisual.transform.localScale;
        ReticuleScale.x = SliderReticulesize.GetComponent<Slider>().value * 0.1f;
        ReticuleScale.y = SliderReticulesize.GetComponent<Slider>().value * 0.1f;
        ReticuleScale.z = SliderReticulesize.GetComponent<Slider>().value * 0.1f;
        ReticuleVisual.transform.localScale = ReticuleScale;
    }

    public void ResizeReticule()
    {
        // Looks up the reticule only once per sight type and caches it; the choice of rig depends
        // on ViseurType at the time of the first call after the type was chosen.
        if (Reticule == null)
        {
            if (ViseurType == 1)
            {
                Reticule = GameObject.Find("ReticuleRig").gameObject;
            }
            if (ViseurType == 2)
            {
                Reticule = GameObject.Find("[CameraRig]").GetComponent<InterchangeIndexController>().ReticuleRig;
            }
        }

        // Scales by SizeOfReticule. For example, "2" gives (0.2, 0.2, 0.2) for type 1, and (2.4,
        // 2.4, 1) for type 2, whose depth always stays 1. When ViseurType is neither 1 nor 2,
        // nothing is looked up and no scale is changed.
        if (Reticule != null)
        {
            if (ViseurType == 1)
            {
                Vector3 ReticuleScale = Reticule.transform.localScale;
                ReticuleScale.x = float.Parse(SizeOfReticule) * 0.1f;
                ReticuleScale.y = float.Parse(SizeOfReticule) * 0.1f;
                ReticuleScale.z = float.Parse(SizeOfReticule) * 0.1f;
                Reticule.transform.localScale = ReticuleScale;
            }
            if (ViseurType == 2)
            {
                Vector3 ReticuleScale = Reticule.transform.localScale;
                ReticuleScale.x = float.Parse(SizeOfReticule) * 1.2f;
                ReticuleScale.y = float.Parse(SizeOfReticule) * 1.2f;
                ReticuleScale.z = 1f;
                Reticule.transform.localScale = ReticuleScale;
            }
        }
    }

    /*contient la function du Dropdown Circuit qui permet de definir si les repetitions de formes sont des repetitions en allers-retours ou uniquement en allers*/
    public void CircuitFunction()
    {
        // Index 1 gives true and index 0 gives false. Any other index keeps the previous Circuit
        // value.
        if (DropDownCircuit.GetComponent<Dropdown>().value == 1)
        {
            Circuit = true;
        }
        if (DropDownCircuit.GetComponent<Dropdown>().value == 0)
        {
            Circuit = false;
        }
    }
    public void BezierFunction()
    {
        // Index 0 gives false and index 1 gives true. Unlike PeriodeSinusoide, this runs whatever
        // FormeType is, including during startup.
        if (DropDownBezier.GetComponent<Dropdown>().value == 0)
        {
            Bezier = false;
        }
        if (DropDownBezier.GetComponent<Dropdown>().value == 1)
        {
            Bezier = true;
        }
    }
    public void DisparitionFunction()
    {
        // Index 0 turns disappearance off and index 1 turns it on. The interval and duration texts
        // are read separately by the two methods below.
        if (DropDownDisparition.GetComponent<Dropdown>().value == 0)
        {
            Disparition = false;
        }
        if (DropDownDisparition.GetComponent<Dropdown>().value == 1)
        {
            Disparition = true;
        }
    }
    public void DisparitionIntervalleFunction()
    {
        DisparitionIntervale = InputfieldDisparitionIntervale.GetComponent<InputField>().text;
    }
    public void DisparitionPendantFunction()
    {
        DisparitionPendant = InputfieldDisparitionPendant.GetComponent<InputField>().text;
    }

    /*permet de choisir entre le viseur "CameraRig" pour des viseurs au tête ou le primitive reticulerig*/
    public void PositionViseurFunction()
    {
        // Index 0 selects type 1 and index 1 selects type 2. Any other index keeps ViseurType but
        // still drops the cached reticule.
        if (DropDownPositionViseur.GetComponent<Dropdown>().value == 0)
        {
            ViseurType = 1;
        }
        if (DropDownPositionViseur.GetComponent<Dropdown>().value == 1)
        {
            ViseurType = 2;
        }
        // The cached reticule belongs to the previous type.
        Reticule = null;
    }

    public void RepositionnementFunctionPlus()
    {
        // Example: 12 goes to 14, and 24 stays at 24. An odd value parsed from the label, such as
        // 23, goes to 25 and is clamped to 24.
        RepositionnementRepetitions += 2;
        if (RepositionnementRepetitions > 24)
        {
            RepositionnementRepetitions = 24;
        }
        RepositionnementRepetitionsUIText.GetComponent<Text>().text = RepositionnementRepetitions.ToString();
    }

    public void RepositionnementFunctionMoins()
    {
        // Example: 4 goes to 2. An odd value such as 3 drops to 1 and is raised to 2.
        RepositionnementRepetitions -= 2;
        if (RepositionnementRepetitions < 2)
        {
            RepositionnementRepetitions = 2;
        }
        RepositionnementRepetitionsUIText.GetComponent<Text>().text = RepositionnementRepetitions.ToString();
    }

    /*permet d'afficher le timer UI avant la session*/
    public void TimerUILabel()
    {
        // Runs every frame from Update, and only in the scene at build index 0. The show branch
        // calls SetActive on each frame, while the hide branch does so only while the labels are
        // still active.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (TimerUILabel1 != null)
            {
                if (Endcondition)
                {
                    TimerUILabel1.SetActive(true);
                    TimerUIText.SetActive(true);
                    TimerUILabel2.SetActive(true);
                }
                else
                {

                    if (TimerUILabel1.activeSelf)
                    {
                        TimerUILabel1.SetActive(false);
                        TimerUIText.SetActive(false);
                        TimerUILabel2.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the readers in reverse, writing each field back into the dropdown of the current
    /// shape and the speed text into its input field. Values outside the tables, such as Taille 6,
    /// leave that dropdown untouched. Assigning Dropdown.value raises its onValueChanged event when
    /// the index actually changes.
    /// </summary>
    public void RandomUI()
    {

        // The period dropdown is written whatever the current FormeType, whereas PeriodeSinusoide
        // reads it only for shape 4.
        if (Periode == 3)
        {
            DropDownPeriodeSinusiode.GetComponent<Dropdown>().value = 0;
        }
        if (Periode == 2)
        {
            DropDownPeriodeSinusiode.GetComponent<Dropdown>().value = 1;
        }
        if (Periode == 1)
        {
            DropDownPeriodeSinusiode.GetComponent<Dropdown>().value = 2;
        }

        if (FormeType == 1)
        {
            if (Sens == false)
            {
                DropDownSensLigne.GetComponent<Dropdown>().value = 0;
            }
            if (Sens == true)
            {
                DropDownSensLigne.GetComponent<Dropdown>().value = 1;
            }
        }
        if (FormeType == 2)
        {
            if (Sens == false)
            {
                DropDownSensCercle.GetComponent<Dropdown>().value = 0;
            }
            if (Sens == true)
            {
                DropDownSensCercle.GetComponent<Dropdown>().value = 1;
            }
        }
        if (FormeType == 3)
        {
            if (Sens == false)
            {
                DropDownSensElipse.GetComponent<Dropdown>().value = 0;
            }
            if (Sens == true)
            {
                DropDownSensElipse.GetComponent<Dropdown>().value = 1;
            }
        }
        if (FormeType == 4)
        {
            if (Sens == false)
            {
                DropDownSensSinusiode.GetComponent<Dropdown>().value = 0;
            }
            if (Sens == true)
            {
                DropDownSensSinusiode.GetComponent<Dropdown>().value = 1;
            }
        }
        if (FormeType == 5)
        {
            if (Sens == false)
            {
                DropDownSensHuit.GetComponent<Dropdown>().value = 0;
            }
            if (Sens == true)
            {
                DropDownSensHuit.GetComponent<Dropdown>().value = 1;
            }
        }

        if (FormeType == 1)
        {
            if (Orientation == false)
            {
                DropDownOrientationLigne.GetComponent<Dropdown>().value = 0;
            }
            if (Orientation == true)
            {
                DropDownOrientationLigne.GetComponent<Dropdown>().value = 1;
            }
        }
        if (FormeType == 3)
        {
            if (Orientation == false)
            {
                DropDownOrientationElipse.GetComponent<Dropdown>().value = 0;
            }
            if (Orientation == true)
            {
                DropDownOrientationElipse.GetComponent<Dropdown>().value = 1;
            }
        }
        if (FormeType == 4)
        {
            if (Orientation == false)
            {
                DropDownOrientationSinusiode.GetComponent<Dropdown>().value = 0;
            }
            if (Orientation == true)
            {
                DropDownOrientationSinusiode.GetComponent<Dropdown>().value = 1;
            }
        }
        if (FormeType == 5)
        {
            if (Orientation == false)
            {
                DropDownOrientationHuit.GetComponent<Dropdown>().value = 0;
            }
            if (Orientation == true)
            {
                DropDownOrientationHuit.GetComponent<Dropdown>().value = 1;
            }
        }
        if (FormeType == 6)
        {
            if (OrientationDiagonale == 0)
            {
                DropDownOrientationDiagonale.GetComponent<Dropdown>().value = 0;
            }
            if (OrientationDiagonale == 1)
            {
                DropDownOrientationDiagonale.GetComponent<Dropdown>().value = 1;
            }
            if (OrientationDiagonale == 2)
            {
                DropDownOrientationDiagonale.GetComponent<Dropdown>().value = 2;
            }
            if (OrientationDiagonale == 3)
            {
                DropDownOrientationDiagonale.GetComponent<Dropdown>().value = 3;
            }
        }

        if (FormeType == 1)
        {
            if (Taille == 2)
            {
                DropDownTailleLigne.GetComponent<Dropdown>().value = 0;
            }
            if (Taille == 4)
            {
                DropDownTailleLigne.GetComponent<Dropdown>().value = 1;
            }
            if (Taille == 8)
            {
                DropDownTailleLigne.GetComponent<Dropdown>().value = 2;
            }
            if (Taille == 12)
            {
                DropDownTailleLigne.GetComponent<Dropdown>().value = 3;
            }
            if (Taille == 16)
            {
                DropDownTailleLigne.GetComponent<Dropdown>().value = 4;
            }
        }
        if (FormeType == 2)
        {
            if (Taille == 2)
            {
                DropDownDiametreCercle.GetComponent<Dropdown>().value = 0;
            }
            if (Taille == 4)
            {
                DropDownDiametreCercle.GetComponent<Dropdown>().value = 1;
            }
            if (Taille == 8)
            {
                DropDownDiametreCercle.GetComponent<Dropdown>().value = 2;
            }
            if (Taille == 12)
            {
                DropDownDiametreCercle.GetComponent<Dropdown>().value = 3;
            }
            if (Taille == 16)
            {
                DropDownDiametreCercle.GetComponent<Dropdown>().value = 4;
            }
        }
        if (FormeType == 3)
        {
            if (Taille == 2)
            {
                DropDownTailleElipse.GetComponent<Dropdown>().value = 0;
            }
            if (Taille == 4)
            {
                DropDownTailleElipse.GetComponent<Dropdown>().value = 1;
            }
            if (Taille == 8)
            {
                DropDownTailleElipse.GetComponent<Dropdown>().value = 2;
            }
            if (Taille == 12)
            {
                DropDownTailleElipse.GetComponent<Dropdown>().value = 3;
            }
            if (Taille == 16)
            {
                DropDownTailleElipse.GetComponent<Dropdown>().value = 4;
            }
        }
        if (FormeType == 4)
        {
            if (Taille == 2)
            {
                DropDownTailleSinusiode.GetComponent<Dropdown>().value = 0;
            }
            if (Taille == 4)
            {
                DropDownTailleSinusiode.GetComponent<Dropdown>().value = 1;
            }
            if (Taille == 8)
            {
                DropDownTailleSinusiode.GetComponent<Dropdown>().value = 2;
            }
            if (Taille == 12)
            {
                DropDownTailleSinusiode.GetComponent<Dropdown>().value = 3;
            }
            if (Taille == 16)
            {
                DropDownTailleSinusiode.GetComponent<Dropdown>().value = 4;
            }
        }
        if (FormeType == 5)
        {
            if (Taille == 2)
            {
                DropDownTailleHuit.GetComponent<Dropdown>().value = 0;
            }
            if (Taille == 4)
            {
                DropDownTailleHuit.GetComponent<Dropdown>().value = 1;
            }
            if (Taille == 8)
            {
                DropDownTailleHuit.GetComponent<Dropdown>().value = 2;
            }
            if (Taille == 12)
            {
                DropDownTailleHuit.GetComponent<Dropdown>().value = 3;
            }
            if (Taille == 16)
            {
                DropDownTailleHuit.GetComponent<Dropdown>().value = 4;
            }
        }
        if (FormeType == 6)
        {
            if (Taille == 2)
            {
                DropDownTailleDiagonale.GetComponent<Dropdown>().value = 0;
            }
            if (Taille == 4)
            {
                DropDownTailleDiagonale.GetComponent<Dropdown>().value = 1;
            }
            if (Taille == 8)
            {
                DropDownTailleDiagonale.GetComponent<Dropdown>().value = 2;
            }
            if (Taille == 12)
            {
                DropDownTailleDiagonale.GetComponent<Dropdown>().value = 3;
            }
            if (Taille == 16)
            {
                DropDownTailleDiagonale.GetComponent<Dropdown>().value = 4;
            }
        }

        // Copies Speed back into the input field as text, the reverse of SpeedOfCible.
        InputFieldSpeed.GetComponent<InputField>().text = Speed;
    }
}
