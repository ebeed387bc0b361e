/*
 * Keeps one of five button groups visible, matching whichever of five toggles is on; Update polls
 * the toggles every frame. ChangeGDDGToHBBH relabels two direction dropdowns with arrows, choosing
 * the arrows from the Orientation flag of the SessionParameters on the object named
 * CibleVrManager, and copies the chosen arrow into a matching text label. ChangeDisparitionUI
 * shows or hides six disappearance-timing controls from a dropdown value, and Start calls it once.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnOffUiFormeType : MonoBehaviour
{

    public GameObject Boutton1;
    public GameObject Boutton2;
    public GameObject Boutton3;
    public GameObject Boutton4;
    public GameObject Boutton5;

    public GameObject BouttonGroup1;
    public GameObject BouttonGroup2;
    public GameObject BouttonGroup3;
    public GameObject BouttonGroup4;
    public GameObject BouttonGroup5;

    public GameObject LabelSensLigne;
    public GameObject LabelSensLigneGlobal;
    public GameObject LabelSensSinusoide;
    public GameObject LabelSensSinusoideGlobal;

    public GameObject DropdownDisparition;
    public GameObject LabelDisparitionIntervalle;
    public GameObject InputFieldDisparitionIntervalle;
    public GameObject LabelDisparitionIntervalleSec;
    public GameObject LabelDisparitionPendant;
    public GameObject InputFieldDisparitionPendant;
    public GameObject LabelDisparitionPendantSec;

    // Use this for initialization
    void Start ()
    {
        // Runs the visibility rule once at start, so the disappearance fields match the dropdown's
        // initial value before any change.
        ChangeDisparitionUI();
    }

    // Update is called once per frame
    void Update()
    {
        // Each block writes all five groups, so when several toggles are on, the highest-numbered
        // one decides which group stays active. When none is on, the groups keep whatever state
        // they last had.
        if (Boutton1.GetComponent<Toggle>().isOn)
        {
            BouttonGroup1.SetActive(true);
            BouttonGroup2.SetActive(false);
            BouttonGroup3.SetActive(false);
            BouttonGroup4.SetActive(false);
            BouttonGroup5.SetActive(false);
        }
        if (Boutton2.GetComponent<Toggle>().isOn)
        {
            BouttonGroup1.SetActive(false);
            BouttonGroup2.SetActive(true);
            BouttonGroup3.SetActive(false);
            BouttonGroup4.SetActive(false);
            BouttonGroup5.SetActive(false);
        }
        if (Boutton3.GetComponent<Toggle>().isOn)
        {
            BouttonGroup1.SetActive(false);
            BouttonGroup2.SetActive(false);
            BouttonGroup3.SetActive(true);
            BouttonGroup4.SetActive(false);
            BouttonGroup5.SetActive(false);
        }
        if (Boutton4.GetComponent<Toggle>().isOn)
        {
            BouttonGroup1.SetActive(false);
            BouttonGroup2.SetActive(false);
            BouttonGroup3.SetActive(false);
            BouttonGroup4.SetActive(true);
            BouttonGroup5.SetActive(false);
        }
        if (Boutton5.GetComponent<Toggle>().isOn)
        {
            BouttonGroup1.SetActive(false);
            BouttonGroup2.SetActive(false);
            BouttonGroup3.SetActive(false);
            BouttonGroup4.SetActive(false);
            BouttonGroup5.SetActive(true);
        }
    }


    /// <summary>
    /// Looks the manager object up by name on each check, so this throws if no object named
    /// CibleVrManager with a SessionParameters component exists. Orientation false gives left/right
    /// arrows and true gives down/up arrows.
    /// </summary>
    public void ChangeGDDGToHBBH()
    {
        if (GameObject.Find("CibleVrManager").GetComponent<SessionParameters>().Orientation == false)
        {
            // left / right
            if (LabelSensLigne.activeSelf)
            {
                // Only options 0 and 1 are relabelled, so each dropdown needs at least two
                // entries. Option 0 becomes the left arrow and option 1 the right arrow.
                LabelSensLigne.GetComponent<Dropdown>().options[0].text = "←";
                LabelSensLigne.GetComponent<Dropdown>().options[1].text = "→";
                // The global label mirrors the current selection. A value other than 0 or 1 leaves
                // the label's previous text in place.
                if (LabelSensLigne.GetComponent<Dropdown>().value == 0)
                {
                    LabelSensLigneGlobal.GetComponent<Text>().text = "←";
                }
                if (LabelSensLigne.GetComponent<Dropdown>().value == 1)
                {
                    LabelSensLigneGlobal.GetComponent<Text>().text = "→";
                }
            }


            // An inactive dropdown is skipped entirely, so its option text and global label keep
            // the previous orientation's arrows until this method runs again while it is active.
            if (LabelSensSinusoide.activeSelf)
            {
                LabelSensSinusoide.GetComponent<Dropdown>().options[0].text = "←";
                LabelSensSinusoide.GetComponent<Dropdown>().options[1].text = "→";
                if (LabelSensSinusoide.GetComponent<Dropdown>().value == 0)
                {
                    LabelSensSinusoideGlobal.GetComponent<Text>().text = "←";
                }

                if (LabelSensSinusoide.GetComponent<Dropdown>().value == 1)
                {
                    LabelSensSinusoideGlobal.GetComponent<Text>().text = "→";
                }
            }

        }
        
        // This is a second check rather than an else. Orientation is a bool, so only one branch
        // runs, but the object is searched for again.
        if(GameObject.Find("CibleVrManager").GetComponent<SessionParameters>().Orientation == true)
        {
            if (LabelSensLigne.activeSelf)
            {
                // In vertical mode option 0 becomes the down arrow and option 1 the up arrow. A
                // stored value of 0 therefore reads as left when horizontal and as down when
                // vertical.
                LabelSensLigne.GetComponent<Dropdown>().options[0].text = "↓";
                LabelSensLigne.GetComponent<Dropdown>().options[1].text = "↑";
                if (LabelSensLigne.GetComponent<Dropdown>().value == 0)
                {
                    LabelSensLigneGlobal.GetComponent<Text>().text = "↓";
                }
                if (LabelSensLigne.GetComponent<Dropdown>().value == 1)
                {
                    LabelSensLigneGlobal.GetComponent<Text>().text = "↑";
                }
            }

            if (LabelSensSinusoide.activeSelf)
            {
                LabelSensSinusoide.GetComponent<Dropdown>().options[0].text = "↓";
                LabelSensSinusoide.GetComponent<Dropdown>().options[1].text = "↑";
                if (LabelSensSinusoide.GetComponent<Dropdown>().value == 0)
                {
                    LabelSensSinusoideGlobal.GetComponent<Text>().text = "↓";
                }

                if (LabelSensSinusoide.GetComponent<Dropdown>().value == 1)
                {
                    LabelSensSinusoideGlobal.GetComponent<Text>().text = "↑";
                }
            }
        }
    }

    /// <summary>
    /// A value of 0 hides both input fields together with their labels and seconds units. Any other
    /// value shows all six controls.
    /// </summary>
    public void ChangeDisparitionUI()
    {
        if(DropdownDisparition.GetComponent<Dropdown>().value == 0)
        {
            InputFieldDisparitionIntervalle.SetActive(false);
            LabelDisparitionIntervalle.SetActive(false);
            LabelDisparitionPendant.SetActive(false);
            InputFieldDisparitionPendant.SetActive(false);
            LabelDisparitionPendantSec.SetActive(false);
            LabelDisparitionIntervalleSec.SetActive(false);

        }
        else
        {
            InputFieldDisparitionIntervalle.SetActive(true);
            LabelDisparitionIntervalle.SetActive(true);
            LabelDisparitionPendant.SetActive(true);
            InputFieldDisparitionPendant.SetActive(true);
            LabelDisparitionPendantSec.SetActive(true);
            LabelDisparitionIntervalleSec.SetActive(true);
        }
    }
}
