/*
 * Shows one of two characters based on a dropdown. SelectionPersonnage hides every character in
 * the list, then activates the one for dropdown value 0 or 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BipedSelector : MonoBehaviour
{
    public GameObject UI_SelectionPersonnage;
    private Dropdown DropDownSelectionPersonnage;
    public List<GameObject> ListePersonnages;
    public GameObject Personnage1;
    public GameObject Personnage2;

    void Start()
    {
        DropDownSelectionPersonnage = UI_SelectionPersonnage.GetComponent<Dropdown>();
        // Both characters are added to the list set in the inspector, so hiding covers them along
        // with any others listed there.
        ListePersonnages.Add(Personnage1);
        ListePersonnages.Add(Personnage2);

        SelectionPersonnage();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SelectionPersonnage()
    {
        // Dropdown values other than 0 and 1 change nothing.
        if (DropDownSelectionPersonnage.value == 0)
        {
            DesactiverToutLesPersonnages();
            Personnage1.SetActive(true);
        }

        if (DropDownSelectionPersonnage.value == 1)
        {
            DesactiverToutLesPersonnages();
            Personnage2.SetActive(true);
        }
    }

    void DesactiverToutLesPersonnages()
    {
        foreach (GameObject Personnage in ListePersonnages)
        {
            Personnage.SetActive(false);
        }
    }

}
