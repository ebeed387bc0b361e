/*
 * Steps the car lights through level 0 (all off), level 1 (FeuxCroisement) and level 2
 * (FeuxRoute), using the lights axis of the configured controller or two keys. Levels can also be
 * raised automatically at night or in weather other than index 0. The level moves at most once per
 * press, and the objects are switched only when the level changes.
 */
using UnityEngine;

public class CarToogleLight : MonoBehaviour
{
	public GameObject FeuxCroisement;
	public GameObject FeuxRoute;
	private Config_SimulationAutoroute config_SimulationAutoroute;
	public KeyCode UpKey = KeyCode.P;
	public KeyCode DownKey = KeyCode.M;
	public bool manualLights = true;
	public bool automaticLights = true;
	private int lvl_prec = -1;
	private int lvl = 0;
	private bool keyReleased = true;
	private bool automaticLightEngaged = false;


	void Start()
	{
		FeuxCroisement.SetActive(false);
		FeuxRoute.SetActive(false);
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
	void Update()
	{
		// Only the term for the current controllerType is non-zero. Types 0 and 2 share the
		// "Lights" axis, and any other type reads 0. UpKey and DownKey step like the axis.
		float axis = (config_SimulationAutoroute.controllerType == Config_SimulationAutoroute.SimulationControllerType.joypad ? Input.GetAxisRaw("Lights") : 0)
            + (config_SimulationAutoroute.controllerType == Config_SimulationAutoroute.SimulationControllerType.wheelSim ? Input.GetAxisRaw("Lights_T500") : 0)
            + (config_SimulationAutoroute.controllerType == Config_SimulationAutoroute.SimulationControllerType.wheel ? Input.GetAxisRaw("Lights") : 0)
            + (Input.GetKey(UpKey) ? 1 : 0) - (Input.GetKey(DownKey) ? 1 : 0);
		if (manualLights)
		{
			// sign is only applied once the axis exceeds 0.5 in size, so its value at rest never
			// reaches lvl.
			float sign = axis / Mathf.Abs(axis);
			if (Mathf.Abs(axis) > 0.5f && keyReleased)
			{
				keyReleased = false;
				// Clamped to the range 0 to 2, so another up step from level 2 stays at 2.
				// keyReleased blocks repeats until the input drops to 0.5 or below.
				lvl = Mathf.Max(Mathf.Min(lvl + (int)sign, 2), 0);
			}
			else if (Mathf.Abs(axis) <= 0.5f)
			{
				keyReleased = true;
			}

		}
		if (automaticLights)
		{
			// At night, or with weatherIndex_real other than 0, level 0 is raised to 1 and marked
			// as automatic. A level already set above 0 by hand is left alone.
			if (!GlobalScript_SkyDomeEnvironement.isDayTime || config_SimulationAutoroute.weatherIndex_real!=0)
			{
				if(lvl == 0){
					lvl = 1;
                    automaticLightEngaged = true;
				}
			}
            // Once automaticLightEngaged is set, the return of daytime with weather 0 puts the
            // level back to 0, even if it was stepped by hand in between.
            if (GlobalScript_SkyDomeEnvironement.isDayTime && config_SimulationAutoroute.weatherIndex_real == 0 && automaticLightEngaged)
            {
                lvl = 0;
                automaticLightEngaged = false;
            }
        }

        // lvl_prec starts at -1, so the first Update always applies the level.
        if (lvl != lvl_prec){
			lvl_prec = lvl;
			FeuxCroisement.SetActive(lvl==1);
			FeuxRoute.SetActive(lvl==2);
		}

    }

    [ExecuteInEditMode]
    bool isDaytime(){
		return GlobalScript_SkyDomeEnvironement.Hour > GlobalScript_SkyDomeEnvironement.dayStart && GlobalScript_SkyDomeEnvironement.Hour < GlobalScript_SkyDomeEnvironement.dayEnd;
	}
}
