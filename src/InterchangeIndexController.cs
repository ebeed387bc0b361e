/*
 * Lets the keyboard swap the roles of two SteamVR hand controllers that are children of this
 * object. Start adds a ControllerIndexInfo to each child named "Controller (right)" and
 * "Controller (left)". Update keeps references to those controller objects and to a ReticuleRig
 * child, rescanning while either controller reference is null, and then polls keys. H exchanges
 * the tracked device index of the two controllers, and J moves the ReticuleRig to the other
 * controller; both act only while both controllers are active.
 */
using UnityEngine;

public class InterchangeIndexController : MonoBehaviour {

    public ControllerIndexInfo S_EIndexOfRightController;
    public ControllerIndexInfo S_EIndexOfLeftController;
    public GameObject GO_ControllerLeft;
    public GameObject GO_ControllerRight;
    public GameObject ReticuleRig;
    /// <summary>
    /// Holds "Left" or "Right" after a J press and is kept between presses, so it still names the
    /// last owner if neither controller parents the rig.
    /// </summary>
    public string ControllerProprietaire;
    
    void Start () {

        foreach(Transform Objet in this.transform)
        {
            if (Objet.gameObject.name == "Controller (right)")
            {
                S_EIndexOfRightController = Objet.gameObject.AddComponent<ControllerIndexInfo>();
            }

            if (Objet.gameObject.name == "Controller (left)")
            {
               S_EIndexOfLeftController = Objet.gameObject.AddComponent<ControllerIndexInfo>();
            }
        }
	}

    void Update()
    {
        if(GO_ControllerLeft == null || GO_ControllerRight == null)
        {
            ActualiseIndexOfController();
        }
        InterchangeIndexOfControllerFunction();
    }

   public void ActualiseIndexOfController()
    {
        foreach (Transform Objet in this.transform)
        {
            if (Objet.gameObject.name == "Controller (right)")
            {
                GO_ControllerRight = Objet.gameObject;
            }

            if (Objet.gameObject.name == "Controller (left)")
            {
               GO_ControllerLeft = Objet.gameObject;
            }
        }

        // Expects both controller children to be present, since these loops read their transforms;
        // if both hold a ReticuleRig, the right one is kept because it is scanned last.
        foreach (Transform Objet in GO_ControllerLeft.transform)
        {
            if (Objet.gameObject.name == "ReticuleRig")
            {
               ReticuleRig = Objet.gameObject;
            }
        }

        foreach (Transform Objet in GO_ControllerRight.transform)
        {
            if (Objet.gameObject.name == "ReticuleRig")
            {
               ReticuleRig = Objet.gameObject;
            }
        }
    }


    public void InterchangeIndexOfControllerFunction()
    {
        if(Input.GetKeyDown(KeyCode.H))
        {
            if(GO_ControllerLeft.activeSelf == true && GO_ControllerRight.activeSelf == true)
            {
                // Example: if right holds 3 and left holds 4, the right tracked object then
                // follows device 4 and the left follows device 3.
                S_EIndexOfRightController.OldEIndexOfController = S_EIndexOfRightController.EIndexOfController;
                S_EIndexOfLeftController.OldEIndexOfController = S_EIndexOfLeftController.EIndexOfController;

                GO_ControllerRight.GetComponent<SteamVR_TrackedObject>().index = S_EIndexOfLeftController.OldEIndexOfController;
                GO_ControllerLeft.GetComponent<SteamVR_TrackedObject>().index = S_EIndexOfRightController.OldEIndexOfController;
            }
            if (GO_ControllerLeft.activeSelf == false || GO_ControllerRight.activeSelf == false)
            {
                UnityEngine.Debug.Log("Please Connect Second Controller");
            }
        }

        if(Input.GetKeyDown(KeyCode.J))
        {
            if (GO_ControllerLeft.activeSelf == true && GO_ControllerRight.activeSelf == true)
            {
                // GameObject.Find returns only an active object named ReticuleRig, so the owner is
                // taken from whichever controller currently parents that object.
                if (GameObject.Find("ReticuleRig").transform.parent == GO_ControllerLeft.transform)
                {
                    ReticuleRig = GO_ControllerLeft.transform.Find("ReticuleRig").gameObject;
                    ControllerProprietaire = ("Left");
                }
                if (GameObject.Find("ReticuleRig").transform.parent == GO_ControllerRight.transform)
                {
                    ReticuleRig = GO_ControllerRight.transform.Find("ReticuleRig").gameObject;
                    ControllerProprietaire = ("Right");
                }
                // These tests read the stored string, not the parent, so the move made here is not
                // reversed by the next check in the same press.
                if(ControllerProprietaire == ("Left"))
                {
                    ReticuleRig.transform.SetParent(GO_ControllerRight.transform);
                }
                if (ControllerProprietaire == ("Right"))
                {
                    ReticuleRig.transform.SetParent(GO_ControllerLeft.transform);
                }

            }
            if (GO_ControllerLeft.activeSelf == false || GO_ControllerRight.activeSelf == false)
            {
                UnityEngine.Debug.Log("Please Connect Second Controller");
            }
        }
    }

}
