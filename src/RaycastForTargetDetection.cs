using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-frame variant that colours the reticle Image instead of driving an FSM; the tag is fixed to
/// "Cible" and any out-ray hit denies the lock.
/// </summary>
public class RaycastForTargetDetection : MonoBehaviour {
  public GameObject Reticule; // The crosshair object which will change colour

  public GameObject RaycastCibleStockOut;
  public GameObject RaycastCibleStockIn;

  public Color DenyReticuleColor; // Color when target not detected
  public Color AllowReticleColor; // Color when target detected

  public bool CibleAcquise;

  public bool F_touch;
  public bool RayCastOutAutoriseAcquisition;



  // Scene start
  void Start () {
	
      //Create raycast else it2s not working
      foreach(Transform t in RaycastCibleStockOut.transform) {
          // Each out ray needs the flag component read by the trace and analyse methods.
          t.gameObject.AddComponent<RaycastCibleBool>();
      }
      // Create raycast else it2s not working
      foreach(Transform t in RaycastCibleStockIn.transform) {
          t.gameObject.AddComponent<RaycastCibleBool>();
      }



  }
	
	// Update is executed once per frame
	void Update () {

      // Out rays first, so the deny flag is final before the in rays are analysed.
      foreach (Transform t in RaycastCibleStockOut.transform)
      {
          TraceRaycastOut(t);
          AnalyseAllRaycastOut(t);
      }

      foreach (Transform t in RaycastCibleStockIn.transform)
      {
          TraceRaycastIn(t);
          AnalyseAllRaycastIn(t);
      }

        // Compare raycast states and update reticle color
        if (F_touch==true) {
         
            // Reticule must carry a UI Image.
            Reticule.GetComponent<Image>().color = AllowReticleColor;
          
            CibleAcquise = true;
  

        } else {
         
            Reticule.GetComponent<Image>().color = DenyReticuleColor;
           
            CibleAcquise = false;
         
        }


        //remet le bool a false, pour refaire un test
        F_touch = false;

        // Bool for deny the lock if raycastout see the target
        RayCastOutAutoriseAcquisition = true;
    }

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
            // Exact, case-sensitive match on the literal tag.
            if (hit.transform.tag == "Cible")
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
        // A single out-ray hit denies the lock for this frame; the flag is restored to true at the
        // end of Update.
        if(Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible == true && RayCastOutAutoriseAcquisition == true)
        {
            RayCastOutAutoriseAcquisition = false;
        }

        // Cleared every frame so a stale hit is never reused.
        Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible = false;
    }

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
            if (hit.transform.tag == "Cible")
            {
                Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible = true;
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
        // Any in-ray hit sets the lock unless denied this frame.
        if (Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible == true)
        {
            if (RayCastOutAutoriseAcquisition == true)
            {
                F_touch = true;
            }

            Cible.GetComponent<RaycastCibleBool>().RaycastTouchCible = false;
        }
    }




}
