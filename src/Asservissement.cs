/*
 * Keeps this object on a camera eye's position and, depending on flags, on its rotation, and tells
 * an FSM when the locked mode is toggled. The sync runs in Update, LateUpdate and FixedUpdate, so
 * the object is placed again after each of these phases.
 */
using UnityEngine;
using UnityEngine.UI;

public class Asservissement : MonoBehaviour
{
    [SerializeField]
    private GameObject m_CamEye;
    public Transform anchor;
    public bool rot_X;
    public bool rot_Y;
    public bool trans_Z;
    public Vector3 rotationXY;
    public Vector3 rotationX;
    public Vector3 rotationY;
    public PlayMakerFSM FSM;
    public bool asservissement;
    public Text buttonText;

    public void SetRotationX(bool b)
    {
        this.rot_X = b;
    }
    public void SetRotationY(bool b)
    {
        this.rot_Y = b;
    }

    public void SetTranslationZ(bool b)
    {
        this.trans_Z = b;
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Flips the mode and sends the FSM Asservissement when it turns on and Stopped when it turns
    /// off.
    /// </summary>
    public void ToogleAsservissement()
    {
        this.asservissement = !this.asservissement;
        if (this.asservissement)
        {
            this.FSM.SendEvent("Asservissement");
        }
        else
        {
            this.FSM.SendEvent("Stopped");
        } 
    }
    // Update is called once per frame
    void Update()
    {
        this.AsservissementUpdate();
        // The label reads Mode normal while the mode is on and Mode asservi while it is off.
        this.buttonText.text = (asservissement) ? "Mode normal" : "Mode asservi";
    }

    void LateUpdate()
    {
        this.AsservissementUpdate();
    }

    void FixedUpdate()
    {
        this.AsservissementUpdate();
    }


    void AsservissementUpdate()
    {
        Vector3 camPosition = m_CamEye.transform.position;
        Quaternion camRotation = m_CamEye.transform.rotation;
        Vector3 fixedPosition = camPosition;
        // Without trans_Z the object keeps its own z and follows only x and y.
        if (!trans_Z)
        {
            fixedPosition.z = transform.position.z;
        }
        transform.position = fixedPosition;
        // With both rotation flags set, the camera rotation is copied. With neither, the rotation
        // is left as it is. With one, the object faces along the camera's right (rot_Y only) or up
        // (rot_X only), and the anchor takes the matching preset angles.
        if (this.rot_X && this.rot_Y)
        {
            transform.rotation = camRotation;
            this.anchor.localEulerAngles = this.rotationXY;
        }
        else if (!this.rot_X && !this.rot_Y)
        {

        }
        else
        {
            if (!this.rot_X)
            {
                Vector3 forward = m_CamEye.transform.right;
                transform.rotation = Quaternion.LookRotation(forward);
                this.anchor.localEulerAngles = this.rotationY;
            }
            else if (!this.rot_Y)
            {
                Vector3 up = m_CamEye.transform.up;
                transform.rotation = Quaternion.LookRotation(up, up);
                this.anchor.localEulerAngles = this.rotationX;
            }
        }  
    }
}
