/*
 * Each frame, tints a material with a colour taken from a gradient at the simulated hour, read
 * from the scene's config object and mapped to the 0 to 1 range. If Start finds no config, Update
 * only logs an error.
 */
using UnityEngine;

public class BarrieresColor : MonoBehaviour
{
    public Gradient color;
    public Material material;
    private Config_SimulationAutoroute config_SimulationAutoroute;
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
        // timeHour runs from 0 to 23, so the sample never reaches 1. For example, hour 12 samples
        // the gradient at 0.5.
        material.SetColor("_Color", color.Evaluate(config_SimulationAutoroute.timeHour/24f));
    }
}
