/*
 * Binds the menu widgets to the shared configuration object found by name. Start loads the stored
 * values into the widgets once, then Update writes the widget state back every frame, so the
 * config keeps following the UI. If the object is missing, both steps log an error and change
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Class managing every the UI in the menu.
/// </summary>
public class LoadFromMenu : MonoBehaviour {
    private Config_SimulationAutoroute config;
    public Dropdown controller;
    public Toggle tunnel;
    public Slider tunnel_speed;

    public Dropdown maxSpeed;
    public Toggle avatar;
	public Dropdown gender;
	
    public Toggle ias;
    public Slider nb_ias;
    public Dropdown weather;
    public Slider weatherspeed;
    public Slider hour;
    public Slider hourspeed;
	public Dropdown spawn;
	public RawImage preview;
    // Start is called before the first frame update
    void Start() {
        GameObject config_go = GameObject.Find("Config_SimulationAutoroute");
        if(config_go!=null) {
            config = config_go.GetComponent<Config_SimulationAutoroute>();
        }
        if(config==null) {
            Debug.LogError("Can't find config GameObject");
            return;
        }
        nb_ias.value = config.vehiculesDensity;
        ias.isOn = config.vehiculesDensity > 0;
        tunnel.isOn= config.enableTunnels;
        tunnel_speed.value = config.tunnelDefilementSpeed;
        weather.value = config.weatherIndex;
        // One slider holds both the on/off flag and the duration: a disabled rotation shows as 0,
        // and Update treats any value above 0 as enabled.
        weatherspeed.value = (config.weatherRotationDurationInMinutes*(config.weatherRotation ? 1:0));
        hour.value = config.timeHour;
        hourspeed.value =  ((config.timeRotationDurationInMinutes)*(config.timeRotation ? 1:0));
        // Dropdown index 0 stands for 150 and any other index for 30 + 20 * index; integer
        // division maps back, e.g. 90 gives 3 and 150 gives 6 % 6 = 0.
        maxSpeed.value =((config.clientSpeedLimitation-30) / 20) % 6;
        avatar.isOn = config.avatar;
        gender.value = (int) config.avatarGender;
        controller.value = config.controllerType;
        spawn.value = config.spawn;
    }

    // Update is called once per frame
    void Update() {
        if(config==null) {
            Debug.LogError("Can't find config GameObject");
            return;
        }
        // A switched-off vehicle toggle stores density 0, which Start reads back as the toggle
        // being off.
        config.vehiculesDensity = ias.isOn ? Mathf.RoundToInt(nb_ias.value): 0;
        config.enableTunnels = tunnel.isOn;
        config.tunnelDefilementSpeed = Mathf.RoundToInt(tunnel_speed.value);
        config.weatherIndex = weather.value;
        config.weatherRotation = weatherspeed.value > 0;
        config.weatherRotationDurationInMinutes = weatherspeed.value;
        config.timeHour = Mathf.RoundToInt(hour.value);
        config.timeRotation = hourspeed.value >0;
        config.timeRotationDurationInMinutes = hourspeed.value;
        // Inverse of the mapping in Start: index 3 gives 90, index 0 gives 150.
        config.clientSpeedLimitation =  maxSpeed.value == 0 ?  150 : 30+ (maxSpeed.value)*20;
        config.avatar = avatar.isOn;
        config.avatarGender  = (Gender) gender.value;
        config.controllerType = controller.value;
        config.spawn = spawn.value;
        
    }
}
