/*
 * Once at start, moves and rotates gameObjectToSpawn onto one of this object's children, chosen by
 * the config's spawn index.
 */
using UnityEngine;


public class Spawn : MonoBehaviour
{
    public GameObject gameObjectToSpawn;
	Config_SimulationAutoroute config_SimulationAutoroute;
    
	// Start is called before the first frame update
	void Start()
    {
		
		GameObject config = GameObject.Find("Config_SimulationAutoroute");
		if(config != null)
		{
			config_SimulationAutoroute = config.GetComponent<Config_SimulationAutoroute>();
		}
		if(config_SimulationAutoroute == null)
		{
			Debug.LogError("Can't find config GameObject");
			return;
		}
		// The spawn index wraps by modulo, so spawn 5 with 3 children selects child 2; with no
		// children the modulo throws.
		gameObjectToSpawn.transform.position = transform.GetChild(config_SimulationAutoroute.spawn % transform.childCount).position;
        gameObjectToSpawn.transform.eulerAngles = transform.GetChild(config_SimulationAutoroute.spawn % transform.childCount).eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
