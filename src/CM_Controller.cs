/*
 * Maps the configured controller type onto the axis and button names of the BasicInput component
 * on this object. It reapplies them every frame, so a change in the config takes effect at once.
 * The three types differ only in which named input axes they read.
 */
using UnityEngine;

public class CM_Controller : MonoBehaviour
{
    private Config_SimulationAutoroute config;
    private BasicInput inputs;
	// Start is called before the first frame update
	void Start()
    {
		GameObject cfg = GameObject.Find("Config_SimulationAutoroute");
		if (cfg != null)
		{
			config = cfg.GetComponent<Config_SimulationAutoroute>();
		}
        inputs = GetComponent<BasicInput>();
		if (config == null)
		{
			Debug.LogError("Can't find config GameObject");
			return;
		}
	}

    // Update is called once per frame
    void Update()
    {
		if (config == null)
		{
			Debug.LogError("Can't find config GameObject");
			return;
		}
        // Each branch sets all six names. A controllerType outside 0 to 2 matches no branch and
        // leaves the names from the last match in place.
        if(config.controllerType==Config_SimulationAutoroute.SimulationControllerType.joypad){
            inputs.accelAxis = "Accel";
            inputs.brakeAxis = "Brake";
            inputs.steerAxis = "Horizontal";
		    inputs.rollAxis = "Horizontal";
		    inputs.boostButton = "Boost";
            inputs.ebrakeAxis = "Ebrake";
        }
        // wheelSim reads its own "_T500" axes for everything except the emergency brake, which
        // stays on the shared "Ebrake" axis.
        if(config.controllerType==Config_SimulationAutoroute.SimulationControllerType.wheelSim){
            inputs.accelAxis = "Accel_T500";
            inputs.brakeAxis = "Brake_T500";
            inputs.steerAxis = "Horizontal_T500";
            inputs.rollAxis = "Horizontal_T500";
            inputs.boostButton = "Boost_T500";
            inputs.ebrakeAxis = "Ebrake";
        }
        if(config.controllerType==Config_SimulationAutoroute.SimulationControllerType.wheel){
            inputs.accelAxis = "Accel";
            inputs.brakeAxis = "Brake";
            inputs.steerAxis = "Horizontal_458v2";
            inputs.rollAxis = "Horizontal_458v2";
            inputs.boostButton = "Boost";
            inputs.ebrakeAxis = "Ebrake";
        }
    }
}
