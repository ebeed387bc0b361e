/*
 * Each frame, attaches the reticle canvas either to the head or to the right controller, as
 * ViseurTete chooses. Two flags make the re-parenting setup run once per switch of mode. In head
 * mode it enables the eye raycaster on Head and pins the canvas to a fixed local offset every
 * frame. In controller mode it disables that raycaster and keeps the canvas's local pose when it
 * moves. When the session's ViseurType is 1, it also shows a missing-controller message on non-OVR
 * devices or, on OVR, picks the left or right controller for this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangementDePositionDuViseur : MonoBehaviour {

    /// <summary>
    /// True selects the left controller on OVR; flipped by the O key or ChangeController.
    /// </summary>
    public bool m_OVR_Left_controller;

    [SerializeField] VRDeviceManager m_VR_device_manager;

    public GameObject GameManager;
    public GameObject
        ControllerRight,
        ControllerLeft,
        TextMessageMissingcontroller,
        Head,
        CanvasViseur,
        CanvasViseurVisuel;

    /// <summary>
    /// Each mode's setup sets its own flag and clears the other, so switching back reruns the other
    /// mode's setup.
    /// </summary>
    bool Initialisationcontroller, Initialisationcasque;

    public bool ViseurTete;

    /// <summary>
    /// Local rotation of CanvasViseurVisuel captured in Start and restored by the head setup.
    /// </summary>
    public Quaternion SaveViseurPos;

    // Use this for initialization
    void Start () {
        // Overrides any inspector value; the object must exist and be active at Start, since
        // controller mode reads SessionParameters from it.
        GameManager = GameObject.Find("CibleVrManager").gameObject;
        SaveViseurPos = CanvasViseurVisuel.transform.localRotation;
    }
	
	// Update is called once per frame
	void Update () {
		
        if(ViseurTete == false)
        {
            ViseurSurController();
        }
        else
        {
            ViseurSurCasque();
        }
        
	}

    public void ViseurSurCasque()
    {

        if (Initialisationcasque == false)
        {
            Head.GetComponent<VRStandardAssets.Utils.VREyeRaycaster>().enabled = true;

            

            // With no parent, world and local pose coincide, so the canvas sits at the world
            // origin when it is attached to Head.
            CanvasViseur.transform.parent = null;

            CanvasViseur.transform.position = Vector3.zero;
            CanvasViseur.transform.rotation = Quaternion.identity;
            CanvasViseur.transform.localPosition = Vector3.zero;
            CanvasViseur.transform.localRotation = Quaternion.identity;

            CanvasViseur.transform.parent = Head.transform;



            CanvasViseurVisuel.transform.LookAt(Head.transform.position);


            Quaternion SaveLast = CanvasViseurVisuel.transform.rotation;


            // Restores the rotation captured in Start, replacing the one LookAt just set.
            CanvasViseurVisuel.transform.localRotation = SaveViseurPos;


            Initialisationcasque = true;
            Initialisationcontroller = false;
        }

        CanvasViseur.transform.localPosition = Vector3.zero;

        // Reapplied every frame in head mode, so any other change to the canvas's local pose lasts
        // only until the next Update.
        CanvasViseur.transform.localPosition = new Vector3(0.03682709f, 0.05634499f, 0.345932f);
        CanvasViseur.transform.localRotation = Quaternion.identity;

    }

    public void ViseurSurController()
    {

        if(Initialisationcontroller == false)
        {
            Head.GetComponent<VRStandardAssets.Utils.VREyeRaycaster>().enabled = false;
            
            // Assigning a parent keeps the world pose, so the local pose is saved first and
            // reapplied. The canvas then keeps the offset it had from its old parent.
            Vector3 localPosition = CanvasViseur.transform.localPosition;
            Quaternion localRotation = CanvasViseur.transform.localRotation;
            Vector3 localScale = CanvasViseur.transform.localScale;
            


            CanvasViseur.transform.parent = ControllerRight.transform;     
            CanvasViseur.transform.localPosition = localPosition;
            CanvasViseur.transform.localRotation = localRotation;
            CanvasViseur.transform.localScale = localScale;

            Initialisationcontroller = true;
            Initialisationcasque = false;
        }




        // Runs only when ViseurType is 1; any other value skips both the message and the
        // controller choice.
        if(GameManager.GetComponent<SessionParameters>().ViseurType == 1)
        {
            if(m_VR_device_manager.m_OVR == false)
            {
                // The message is hidden if either controller is active and shown only when both
                // are inactive.
                if (ControllerRight.activeSelf == true)
                {
                    TextMessageMissingcontroller.SetActive(false);
                }
                else if (ControllerLeft.activeSelf == true)
                {
                    TextMessageMissingcontroller.SetActive(false);
                }
                else{ TextMessageMissingcontroller.SetActive(true); }
            }
            

            if (m_VR_device_manager.m_OVR == true)
            {             
                // GetKeyDown is true only on the frame of the press, so each press toggles the
                // side once.
                if (Input.GetKeyDown(KeyCode.O))
                {
                    m_OVR_Left_controller = !m_OVR_Left_controller;
                }

                // Only the chosen controller stays active. This object, not the canvas, is
                // re-parented to it every frame with identity rotation and the fixed offset.
                if (m_OVR_Left_controller == false)
                {
                    ControllerRight.SetActive(true);
                    ControllerLeft.SetActive(false);

                    this.transform.parent = ControllerRight.transform;
                    this.transform.localRotation = Quaternion.identity;
                    this.transform.localPosition = new Vector3(0.03682709f, 0.05634499f, 0.345932f);
                }
                else if(m_OVR_Left_controller == true)
                {
                    ControllerRight.SetActive(false);
                    ControllerLeft.SetActive(true);

                    this.transform.parent = ControllerLeft.transform;
                    this.transform.localRotation = Quaternion.identity;
                    this.transform.localPosition = new Vector3(0.03682709f, 0.05634499f, 0.345932f);
                }
            }                                                  
        }

    }


    /// <summary>
    /// Same toggle as the O key; Update acts on it only in controller mode on OVR with ViseurType
    /// 1.
    /// </summary>
    public void ChangeController()
    {
        m_OVR_Left_controller = !m_OVR_Left_controller;
    }
}
