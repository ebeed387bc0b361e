using UnityEngine;

public class CM_SkyDome : MonoBehaviour
{
    private Config_SimulationAutoroute config_SimulationAutoroute;
    private TOD_Sky sky;
    private TOD_Time time;
    private GlobalScript_SkyDomeEnvironement sde;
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
        sky = GetComponent<TOD_Sky>();
        time = GetComponent<TOD_Time>();
        sde = GetComponent<GlobalScript_SkyDomeEnvironement>();
        // Starting at -1 makes the first Update push the configured hour and weather to the sky.
        skyHourPre = weatherPre = -1;
    }

    private int skyHourPre;
    private int weatherPre;
    // Update is called once per frame
    void Update()
    {
        if (config_SimulationAutoroute == null)
        {
            Debug.LogError("Can't find config GameObject");
            return;
        }
        if(config_SimulationAutoroute!=null){
            sde.DoDayNightCycle = config_SimulationAutoroute.timeRotation;
            time.ProgressTime = config_SimulationAutoroute.timeRotation;
            time.DayLengthInMinutes = config_SimulationAutoroute.timeRotationDurationInMinutes;
            // The hour is written only when the setting changes. Otherwise it would reset the sky
            // every frame and stop time from progressing.
            if (config_SimulationAutoroute.timeHour != skyHourPre){
            	sky.Cycle.Hour = config_SimulationAutoroute.timeHour;
            	skyHourPre = config_SimulationAutoroute.timeHour;
            }

            // A positive duration turns the weather cycle on even when weatherRotation is false.
            sde.DoWheatherCycle = config_SimulationAutoroute.weatherRotation || config_SimulationAutoroute.weatherRotationDurationInMinutes > 0;
            sde.weatherLengthInMinutes = config_SimulationAutoroute.weatherRotationDurationInMinutes;
            // With the cycle on, only a changed weather is a request; asked again every frame it
            // would bring the cycle back to it at every other expiry.
            if (!sde.DoWheatherCycle || config_SimulationAutoroute.weatherIndex != weatherPre) {
                sde.setNextWeather(config_SimulationAutoroute.weatherIndex);
                weatherPre = config_SimulationAutoroute.weatherIndex;
            }
            // The weather index the sky dome actually shows is copied back. CarToogleLight reads
            // it to decide on automatic lights.
            config_SimulationAutoroute.weatherIndex_real = sde.currentWeatherIndex;
        }
    }
}
