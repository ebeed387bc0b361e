/*
 * Turns the minimap axis and the scroll wheel into a zoom level kept in the shared config and
 * mirrored in u, which MinimapOptimized reads to swap in the baked texture at u = 1. The camera
 * then moves along a two-stage path from just above the target to the unzoomed view.
 */
using UnityEngine;

public class MinimapZoom : MonoBehaviour
{
	public Transform target;
	private Config_SimulationAutoroute config_SimulationAutoroute;
	public Transform unzoomTarget;
	public float speed = 1;
	[Range(0,1)]
	public float u = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
        GameObject config_go = GameObject.Find("Config_SimulationAutoroute");
        if(config_go!=null) {
            config_SimulationAutoroute = config_go.GetComponent<Config_SimulationAutoroute>();
        }
        if(config_SimulationAutoroute==null) {
            Debug.LogError("Can't find config GameObject");
            return;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(config_SimulationAutoroute==null) {
            Debug.LogError("Can't find config GameObject");
            return;
        }
        float diff = Input.GetAxis("Minimap") * Time.deltaTime * speed ;
        
		if(Input.GetAxis("Mouse ScrollWheel") > 0f) {
			diff -= speed/10.0f;
		} else if(Input.GetAxis("Mouse ScrollWheel") < 0f) {
			diff += speed/10.0f;
		}
        config_SimulationAutoroute.minimapZoom = Mathf.Clamp(config_SimulationAutoroute.minimapZoom+diff,0.0f,1.0f);
        u = config_SimulationAutoroute.minimapZoom;
        float k = Mathf.Pow(u, 4);
        // Each half of the range eases with (2t)^4, and both halves meet 100 units above the
        // target at u = 0.5; e.g. u = 0.25 gives 0.0625, about 10.9 units up.
        if(u > 0.5f) {
            transform.localPosition = Vector3.Lerp( target.position + Vector3.up * 100, unzoomTarget.position, Mathf.Pow(u-0.5f, 4)/Mathf.Pow(0.5f,4));
        } else {
            transform.localPosition = Vector3.Lerp( target.position + Vector3.up * 5, target.position + Vector3.up * 100, k/Mathf.Pow(0.5f,4));
        }
        
    }
}
