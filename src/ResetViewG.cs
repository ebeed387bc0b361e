/*
 * Recenters the XR tracking origin once about a second after start, then on any frame where the
 * recenter axis for the configured controller type reads at least 0.1. Start looks up the config
 * object, and Update reads its controllerType.
 */
using UnityEngine;
using UnityEngine.XR;

public class ResetViewG : MonoBehaviour
{
	Config_SimulationAutoroute config_SimulationAutoroute;
	float time = 0;
	bool firstRecenter = false;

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
	}

    // Update is called once per frame
    void Update()
    {
		// Accumulated frame time delays the first recenter to about one second of play.
		if (time < 1f)
			time += Time.deltaTime;
		else if(!firstRecenter){
			firstRecenter = true;
			InputTracking.Recenter();
		}

		// Only the term matching controllerType can be non-zero; wheel and joypad read "Recenter",
		// and wheelSim reads "Recenter_T500". Holding the axis recenters every frame.
		if (
			(config_SimulationAutoroute.controllerType == Config_SimulationAutoroute.SimulationControllerType.wheel ? Input.GetAxisRaw("Recenter") : 0f) +
			(config_SimulationAutoroute.controllerType == Config_SimulationAutoroute.SimulationControllerType.wheelSim ? Input.GetAxisRaw("Recenter_T500") : 0f) +
			(config_SimulationAutoroute.controllerType == Config_SimulationAutoroute.SimulationControllerType.joypad ? Input.GetAxisRaw("Recenter") : 0f)
			>= 0.1f)
		{
			InputTracking.Recenter();
		}
	}
}
