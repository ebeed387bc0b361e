using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Casts a ray toward each child of the out and in holders; an in-ray hit on the tagged object
/// locks the reticle unless an out ray has denied it this step.
/// </summary>
public class RayCastDetector : MonoBehaviour {
public GameObject Reticule; // The crosshair object which will change colour
public GameObject GuiReticule;

public GameObject RaycastCibleStockOut;
public GameObject RaycastCibleStockIn;

public Color DenyReticuleColor; // Color when target not detected
public Color AllowReticleColor; // Color when target detected

public bool CibleAcquise;

public bool F_touch;
public bool RayCastOutAutoriseAcquisition;

public string TagDeDetection;

public GameObject CibleDansViseur;
public PlayMakerFSM Fsm;

public List<GameObject>  ListeelementDansViseur;
public float NombreDelementDansViseur;

public bool CibleDanstableau;

// Use this for initialization
void Start () {

    //Create raycast else it2s not working
    foreach (Transform t in RaycastCibleStockOut.transform) {
        // Gives each out ray its flag; the trace and analyse methods call GetComponent on it every
        // step.
        t.gameObject.AddComponent<RaycastCibleBool>();
    }
    // Create raycast else it2s not working
    foreach (Transform t in RaycastCibleStockIn.transform) {
        t.gameObject.AddComponent<RaycastCibleBool>();
    }

    // Must exist before the first FixedUpdate, which clears it.
    ListeelementDansViseur = new List<GameObject>();
}

// FixedUpdate is executed at a fixed time step
void FixedUpdate () {

 
    // Out rays run first so the deny flag is settled before the in rays read it.
    foreach (Transform t in RaycastCibleStockOut.transform) {
        TraceRaycastOut(t);
        AnalyseAllRaycastOut(t);
     
    }

    //Vide la liste des elements dans le viseur
    ListeelementDansViseur.Clear();
    //remet l'objet dans le viseur a null, si un nouvel objet rentre, il ajoute l'objet dans la liste
    CibleDansViseur = null;

    // Each in ray is traced then analysed at once, so its flag is cleared before the next ray.
    foreach (Transform t in RaycastCibleStockIn.transform) {
        
        TraceRaycastIn(t);
        AnalyseAllRaycastIn(t);
    }

    // Compare raycast states and update reticle state
    if (F_touch == true)
    {
            CibleAcquise = true;
        // If all detect red then lock
        Fsm = GuiReticule.GetComponent<PlayMakerFSM>();
        // The reticle FSM must define a bool named exactly CibleDansViseur.
        Fsm.FsmVariables.FindFsmBool("CibleDansViseur").Value = true;
    }
    else
    {
            CibleAcquise = false;
        // Otherwise do not lock
        Fsm = GuiReticule.GetComponent<PlayMakerFSM>();
        Fsm.FsmVariables.FindFsmBool("CibleDansViseur").Value = false;
    }



    //remet le bool a false, pour refaire un test
    F_touch = false;

    // Bool for deny the lock if raycastout see the target
    RayCastOutAutoriseAcquisition = true;

        Debug.Log(ListeelementDansViseur.Count);
    }

/// <summary>
/// The ray has no length limit and only the first hit counts, so anything in front hides the
/// target. On no hit at all the flag is left as the last analysis set it, which is false.
/// </summary>
void TraceRaycastOut(Transform Cible)
{
    // Vector from Origin to closest pixel of Targeted object.
    Vector3 dir = (Cible.transform.position - transform.position).normalized;

    // Ray, by passing its position and Direction
    Ray ray = new Ray(transform.position, dir);

    // Raycast Output
    RaycastHit hit;

    // Raycast
    if (Physics.Raycast(ray, out hit))
    {
        // Tag comparison is exact and case-sensitive.
        if (hit.transform.tag == TagDeDetection)
        {
            Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible = true;
        }
        else
        {
            Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible = false;
        }
    }

    // Ray Drawer for visualizing in editor
    Debug.DrawRay(transform.position, ray.direction * 99, Color.red);
}

    //Verrouille les aquisition si les raycast out touche la cible
    void AnalyseAllRaycastOut(Transform Cible)
    {
        // Denial lasts only until the end of this step, when the deny flag is set back to true.
        if(Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible == true && RayCastOutAutoriseAcquisition == true && ListeelementDansViseur.Count > 1)
        {
            RayCastOutAutoriseAcquisition = false;
        }

        // Always cleared so a hit is never carried into the next step.
        Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible = false;
    }

/// <summary>
/// Like the out tracer, but also records the hit object and lists it.
/// </summary>
void TraceRaycastIn(Transform Cible)
{
    // Vector from Origin to closest pixel of Targeted object.
    Vector3 dir = (Cible.transform.position - transform.position).normalized;

    // Ray, by passing its position and Direction
    Ray ray = new Ray(transform.position, dir);

    // Raycast Output
    RaycastHit hit;

    // Raycast
    if (Physics.Raycast(ray, out hit))
    {
        if (hit.transform.tag == TagDeDetection)
        {
            Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible = true;
                // Holds the last tagged object hit by an in ray this step; it is reset to null
                // before the in loop.
                CibleDansViseur = hit.transform.gameObject;


                // Reset per hit so the duplicate check only reflects this object.
                CibleDanstableau = false;

                //Check la liste des gameobject dans dans la liste, pour voir si l'objet n'est pas deja dans la liste
                foreach (GameObject go in ListeelementDansViseur)
                {
                    if (CibleDansViseur == go)
                    {
                        CibleDanstableau = true;
                    }
                }

                // si le gameobject n'est pas dans le tableau, on l'ajoute dans la liste
                if (CibleDanstableau == false)
                {
                    // Each object is listed once per step even when several in rays hit it.
                    ListeelementDansViseur.Add(CibleDansViseur);
                }

            }
        else
        {
            Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible = false;
        }
    }

    // Ray Drawer for visualizing in editor
    Debug.DrawRay(transform.position, ray.direction * 99, Color.green);
}

    //Autorise l'acquisition si les raycast in touchent la cible
    void AnalyseAllRaycastIn(Transform Cible)
    {
        // One in-ray hit is enough for the lock, provided no out ray denied it.
        if (Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible == true)
        {
            if (RayCastOutAutoriseAcquisition == true)
            {
                F_touch = true;
            }

            // Cleared only on a hit; otherwise it is already false.
            Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible = false;
        }
    }







}
