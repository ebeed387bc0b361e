/*
 * Builds sagging cable lines from this pylon's attach points to the points with the same index on
 * the next pylon, writing each curve into that point's LineRenderer. Create runs on Awake and
 * again when a network relinks the chain, and only min(count of both arrays) pairs get a curve.
 */
using UnityEngine;

public class HighVoltageCables : MonoBehaviour
{
    public GameObject nextHighVoltage;
    public GameObject[] cablesPoints;

    private HighVoltageCables hvc;
    
    public float distanceMultiplier = 1;

    public int segments = 5;
    public float distance = 10;

    // Start is called before the first frame update
    void Start()
    {
    }
    
    void Awake()
    {
        Create();
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    /// <summary>
    /// Sag shape over nu in [0,1]: 0 at both ends and -1 at the middle; e.g. nu = 0.2 gives
    /// |(-0.6)^3| - 1 = -0.784.
    /// </summary>
    float Y(float x) {
        return Mathf.Abs(Mathf.Pow((x-0.5f)*2, 3))-1;
    }

    public void Create() {
        if(nextHighVoltage!= null) {
            hvc = nextHighVoltage.GetComponent<HighVoltageCables>();
            for(int j=0; j < Mathf.Min(cablesPoints.Length, hvc.cablesPoints.Length); j++) {
                LineRenderer lr = cablesPoints[j].GetComponent<LineRenderer>();
                lr.positionCount = segments+1;

                for(int k= 0; k < lr.positionCount; k ++) {
                    // nu steps 0, 1/segments, ..., 1, so the first and last positions sit on the
                    // two attach points and the line dips by distance at nu = 0.5.
                    float nu = ((float) k) / ((float) segments);
                    Vector3 vect = cablesPoints[j].transform.position * (1 - nu) +  hvc.cablesPoints[j].transform.position * nu;
                    lr.SetPosition(k, new Vector3 (vect.x, vect.y + distance * Y(nu), vect.z));
                }
            }
        }
    }
    
    [ExecuteInEditMode]
    void OnDrawGizmosSelected()
    {  
        if (nextHighVoltage!= null) {
            hvc = nextHighVoltage.GetComponent<HighVoltageCables>();
            if(hvc!=null) {
                for(int j=0; j < Mathf.Min(cablesPoints.Length, hvc.cablesPoints.Length); j++) {
                    Gizmos.DrawLine(cablesPoints[j].transform.position, hvc.cablesPoints[j].transform.position);
                }
            }
        }
    }
}
