/*
 * Drives the traffic spawner's amount from the config each frame. It uses the configured vehicle
 * density while simulation mode is on, and zero otherwise.
 */
using UnityEngine;

public class CM_CarsDensity : MonoBehaviour
{
    private Config_SimulationAutoroute config_SimulationAutoroute;
    private TSTrafficSpawner spawner;
    // Start is called before the first frame update
    void Start()
    {
        GameObject cfg = GameObject.Find("Config_SimulationAutoroute");
        if (cfg != null)
        {
            config_SimulationAutoroute = cfg.GetComponent<Config_SimulationAutoroute>();
        }
        // Fetched from this same object before the config check. Update only uses it when the
        // config was found.
        spawner = GetComponent<TSTrafficSpawner>();
        if (config_SimulationAutoroute == null)
        {
            Debug.LogError("Can't find config GameObject");
            return;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (config_SimulationAutoroute == null)
        {
            Debug.LogError("Can't find config GameObject");
            return;
        }
        if(config_SimulationAutoroute!=null){
            if(config_SimulationAutoroute.simulationMode){
                spawner.amount = config_SimulationAutoroute.vehiculesDensity;
            }else{
                spawner.amount = 0;
            }
        }
    }
}
