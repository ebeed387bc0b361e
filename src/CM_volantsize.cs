/*
 * Sets this object's local scale and position each frame from three config values. Per-axis masks
 * choose which axes each value affects.
 */
using UnityEngine;

public class CM_volantsize : MonoBehaviour
{
    private Config_SimulationAutoroute config_SimulationAutoroute;
    public Vector3 init = Vector3.one * 3;
    public Vector3 mask = Vector3.one;
    public Vector3 distancemask = Vector3.one;
    // Start is called before the first frame update
    void Start()
    {
        GameObject cfg = GameObject.Find("Config_SimulationAutoroute");
        if (cfg != null)
        {
            config_SimulationAutoroute = cfg.GetComponent<Config_SimulationAutoroute>();
        }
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
        // Each axis is the size times its mask plus its init value. With the defaults (init 3,
        // mask 1) and tailleVolant 3, every axis scales to 6.
        transform.localScale = new Vector3(config_SimulationAutoroute.tailleVolant * mask.x + init.x, config_SimulationAutoroute.tailleVolant * mask.y + init.y, config_SimulationAutoroute.tailleVolant * mask.z + init.z);
        // Height and distance are divided by 20 and only move y and z, with x pinned to 0. For
        // example, hauteurVolant 2 with a y mask of 1 lifts the object by 0.1.
        transform.localPosition = new Vector3(0, distancemask.y * config_SimulationAutoroute.hauteurVolant / 20, distancemask.z * config_SimulationAutoroute.eloignementVolant / 20);
    }
}
