/*
 * Binds the settings UI controls to the shared Config_SimulationAutoroute object in both
 * directions. Start copies config values into the sliders, dropdowns and toggle, and Update writes
 * every control back into the config each frame. Update also lets buttons chosen by controller
 * type, or keypad plus and minus, step the speed limit by 20 through the maxSpeed dropdown. If the
 * config is not found, nothing is loaded or saved.
 */
using UnityEngine;
using UnityEngine.UI;
using static Config_SimulationAutoroute;

public class Reglages : MonoBehaviour
{
    private Config_SimulationAutoroute config;

    public Slider tunnel_speed;
    public Dropdown maxSpeed;
    public Slider nb_ias;
    public Dropdown weather;//0 clair, 1 faible nuageux, 2 nuageux,3 pluie,4 orage
    public Slider weatherspeed;
    public Slider hour;//0-23
    public Slider hourspeed;
    public Slider volantS;
    public Slider volantH;
    public Slider volantE;

    public Toggle toggleTunnel;

    public Slider soundVolume;

    void Start()
    {
        GameObject configGo = GameObject.Find("Config_SimulationAutoroute");
        if (configGo != null)
        {
            config = configGo.GetComponent<Config_SimulationAutoroute>();
        }

        if(config != null)
        {
            nb_ias.value = config.vehiculesDensity;
            toggleTunnel.isOn = config.enableTunnels;
            tunnel_speed.value = config.tunnelDefilementSpeed;
            soundVolume.value = config.volumeSonore * 100f;
            weather.value = config.weatherIndex;
            // A slider value of 0 means rotation is off: a disabled rotation loads as 0, and
            // Update turns rotation on only for values above 0.
            weatherspeed.value = config.weatherRotationDurationInMinutes * (config.weatherRotation ? 1 : 0);
            hour.value = config.timeHour;
            hourspeed.value = config.timeRotationDurationInMinutes * (config.timeRotation ? 1 : 0);
            // Maps the limit to a dropdown index: 50→1, 70→2, 90→3, 110→4, 130→5, and 150→6%6=0,
            // so index 0 means 150, matching the reverse mapping in Update.
            maxSpeed.value = (config.clientSpeedLimitation - 30) / 20 % 6;
            volantS.value = config.tailleVolant;
            volantH.value = config.hauteurVolant;
            volantE.value = config.eloignementVolant;
        }
        else{
            Debug.LogError("Can't find config GameObject");
        }
    }

    void Update()
    {
        if (config != null)
        {
            // Which button name is read depends on controllerType; keypad plus and minus work with
            // every type.
            bool upLimit = (config.controllerType == SimulationControllerType.wheel && Input.GetButtonDown("LimitationUp")) || (config.controllerType == SimulationControllerType.wheelSim && Input.GetButtonDown("LimitationUp_T500")) || (config.controllerType == SimulationControllerType.joypad && Input.GetButtonDown("LimitationUp")) || Input.GetKeyDown(KeyCode.KeypadPlus);
            bool downLimit = (config.controllerType == SimulationControllerType.wheel && Input.GetButtonDown("LimitationDown")) || (config.controllerType == SimulationControllerType.wheelSim && Input.GetButtonDown("LimitationDown_T500")) || (config.controllerType == SimulationControllerType.joypad && Input.GetButtonDown("LimitationDown")) ||Input.GetKeyDown(KeyCode.KeypadMinus);
            // Changing the dropdown is enough, since the write-back below turns it into
            // clientSpeedLimitation in the same frame.
            if (upLimit)
            {                
                // Steps up 20 within 50..150: 130 becomes 150 (index 0), and at 150 the clamp
                // keeps it at index 0.
                maxSpeed.value = (Mathf.Clamp(config.clientSpeedLimitation + 20, 50, 150) - 30) / 20 % 6; 
            }
            if (downLimit)
            {
                // Steps down 20: at 50 the clamp holds the value at 50, so the index stays 1.
                maxSpeed.value = (Mathf.Clamp(config.clientSpeedLimitation - 20, 50, 150) - 30)/20 % 6;
            }

            // While this component runs, these config fields are overwritten from the controls
            // every frame, replacing values set elsewhere.
            config.vehiculesDensity = Mathf.RoundToInt(nb_ias.value);
            config.enableTunnels = toggleTunnel.isOn;
            config.tunnelDefilementSpeed = Mathf.RoundToInt(tunnel_speed.value);
            config.volumeSonore = soundVolume.value / 100f;
            config.weatherIndex = weather.value;
            config.weatherRotation = weatherspeed.value > 0;
            config.weatherRotationDurationInMinutes = weatherspeed.value;
            config.timeHour = Mathf.RoundToInt(hour.value);
            config.timeRotation = hourspeed.value > 0;
            config.timeRotationDurationInMinutes = hourspeed.value;
            // Reverse mapping: index 0 gives 150, any other index gives 30 + 20·index, so index 3
            // gives 90.
            config.clientSpeedLimitation = (maxSpeed.value == 0) ? 150 : 30 + maxSpeed.value * 20;
            config.tailleVolant = volantS.value;
            config.hauteurVolant = volantH.value;
            config.eloignementVolant = volantE.value;           
        }

    }
}
