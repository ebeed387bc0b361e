using UnityEngine;

/// <summary>
/// Defines the variations of the weather
/// </summary>
[System.Serializable]
public class WeatherParams {
    public string name;          //nom de la meteo
    public float coverage;
    public float sharpness;
    public Color ambiantColor;
    public float lightIntensity;
    public float fogDensity;
    /// <summary>
    /// Optional object carrying a RainIntensity component; null means this weather has no rain.
    /// </summary>
    public GameObject Activable;
    /// <summary>
    /// Index reported as currentWeatherIndex once this weather becomes current.
    /// </summary>
    public int index;
}

/// <summary>
/// Script that handles the environement skit and the wheather
/// </summary>
[System.Serializable]
public class GlobalScript_SkyDomeEnvironement : MonoBehaviour {
    [Header("Cycles")]
    public bool DoDayNightCycle = true;
    public bool DoWheatherCycle = true;
    
    [Header("Time properties")]
    public int StartHour = 12;
    public int startWithWeatherID = 0;
    public int dayStartAt = 6;
    public int dayEndAt = 19;

    [Header("Weather properties")]
    public float weatherLengthInMinutes = 10;
    public float transitionSpeed = 0.1f;
    /// <summary>
    /// Static copies let other scripts read time of day without a reference to this component.
    /// </summary>
    public static float Hour;
    public static int dayStart;
    public static int dayEnd;
    public WeatherParams[] weathers;

    private WeatherParams actualWeather;
    private WeatherParams nextWeather;

    private WeatherParams saved_Weather;
    private WeatherParams needed_Weather;

    private TOD_Sky _skyScript;
    private TOD_Time _timeScript;

    [HideInInspector]
    public int currentWeatherIndex = 0;

    private float LOD_Bias;

    private float prev_weatherLengthInMinutes = 10;
    
    // Duration of one weather preset in seconds
    private float weatherTime = 100;
    // weather transition value, if u<0 no transition, if between 0 and 1 transition
    private float u = -1;

    // Start is called before the first frame update
    void Start() {
        // The startup LOD bias is kept as the daytime value that night reductions divide from.
        LOD_Bias = QualitySettings.lodBias;

        _skyScript = GetComponent<TOD_Sky>();
        _timeScript = GetComponent<TOD_Time>();
        _timeScript.ProgressTime = DoDayNightCycle;
    
        _skyScript.Cycle.Hour = StartHour;
        
        weatherTime = weatherLengthInMinutes * 60;

        // Silences every rain object so only the starting weather rains.
        foreach (WeatherParams w in weathers) {
            if (w.Activable != null) {
                w.Activable.GetComponent<RainIntensity>().SetRainIntensity(0.0f);
            }
        }
        
        // Modulo keeps an out-of-range start ID inside the array; an empty array would fail here.
        actualWeather = weathers[startWithWeatherID % weathers.Length];
        saved_Weather = needed_Weather = actualWeather;
        currentWeatherIndex = actualWeather.index;
        if (actualWeather.Activable != null) {
            actualWeather.Activable.GetComponent<RainIntensity>().SetRainIntensity(1.0f);
        }
        u = -1;
        
        // With u at -1 this applies the starting weather's values at once, with no transition.
        UpdateWeather(true);
    }
    /// <summary>
    /// Static flag read by lights and other scripts; refreshed each Update.
    /// </summary>
    public static bool isDayTime = true;    
    
    // Update is called once per frame
    void Update() {
        Hour = _skyScript.Cycle.Hour;
        dayStart = dayStartAt;
        dayEnd = dayEndAt;
        isDayTime = isDay();

        // Lets the length be changed at runtime; the countdown restarts with the new length.
        if (prev_weatherLengthInMinutes != weatherLengthInMinutes) {
            prev_weatherLengthInMinutes = weatherLengthInMinutes;
            weatherTime = weatherLengthInMinutes * 60;
        }

        if (DoWheatherCycle ) {
            ChangeWeather();
        }
        else {
            // While the cycle is off, the current weather is recorded so ChangeWeather can return
            // to it later, and no older request is left waiting.
            saved_Weather = needed_Weather = actualWeather;
        }
        UpdateWeather();
        
        // Change LOD bias for perfs
        if (isDayTime) {
            QualitySettings.lodBias = LOD_Bias;
        }
        else if (Mathf.Abs(dayStart - Hour) < 2.0f || Mathf.Abs(dayEnd - Hour) < 2.0f) {
            QualitySettings.lodBias = Mathf.Max(LOD_Bias / 1.5f, 1);
        }
        else {
            QualitySettings.lodBias = Mathf.Max(LOD_Bias / 2, 1);
        }
    }

    // Changing weather (in the list that contain the possibilities) by intervalles, with a randomize selection
    private void ChangeWeather() {
        // A new transition is only chosen when the timer has run out and no transition is in
        // progress (u == -1).
        if (weatherTime > 0) {
            weatherTime -= Time.deltaTime;
        }
        else if(u == -1){
            weatherTime = weatherLengthInMinutes * 60;
            // needed_Weather and saved_Weather are set at Start, by setNextWeather and below; a
            // request takes priority, then a return to the saved weather, else a random pick.
            if (actualWeather == needed_Weather) {
                // on ne m'a rien demande
                if (needed_Weather == saved_Weather) {
                    nextWeather = weathers[Random.Range(0, weathers.Length)];
                }
                else {
                    nextWeather = saved_Weather;
                }
                // A return or a random pick leaves no request, so the next expiry picks at random.
                saved_Weather = needed_Weather = nextWeather;
            }
            else {
                nextWeather = needed_Weather;
            }
            // Starting u at 0 makes UpdateWeather run Transition from the next frame on.
            u = 0;
        }
    }

    // Applying recorded weather setting on environement
    private void UpdateWeather(bool onStart = false) {
        // u in [0,1] means a transition is running; -1 means the current weather is applied as is.
        if (u > -1) {
            Transition(actualWeather, nextWeather);
        }
        else {
            _skyScript.Clouds.Coverage = actualWeather.coverage;
            _skyScript.Clouds.Sharpness = actualWeather.sharpness;

            _skyScript.Day.LightIntensity = actualWeather.lightIntensity;
            _skyScript.Night.LightIntensity = actualWeather.lightIntensity;

            RenderSettings.fogDensity = actualWeather.fogDensity;
        }
    }

    // lerp function
    private float Variation(float a, float b, float u) {
        // Linear blend: u=0 gives a, u=1 gives b, e.g. a=0.2, b=0.8, u=0.5 gives 0.5.
        return a * (1 - u) + b * u;
    }

    // see day durations accoridng to hour
    private bool isDay() {
        // Strict bounds: hours exactly at dayStart or dayEnd count as night.
        return Hour > dayStart && Hour < dayEnd;
    }

    // Transition between weather selected, V1 is transition only on environement 
    private void Transition(WeatherParams actual, WeatherParams next) {
        if (actual.Activable != null) {
            actual.Activable.GetComponent<RainIntensity>().StopRaining();
        }
        // With transitionSpeed 0.1 a full transition takes about 10 seconds.
        u += Time.deltaTime * transitionSpeed;
        u = Mathf.Min(u, 1.0f);

        _skyScript.Clouds.Coverage = Variation(actual.coverage, next.coverage, u);
        _skyScript.Clouds.Sharpness = Variation(actual.sharpness, next.sharpness, u);

        _skyScript.Day.LightIntensity = Variation(actual.lightIntensity, next.lightIntensity, u);
        _skyScript.Night.LightIntensity = Variation(actual.lightIntensity, next.lightIntensity, u);

        RenderSettings.fogDensity = Variation(actual.fogDensity, next.fogDensity, u);

        // Rain of the new weather only starts once the blend finishes, after the old rain was
        // stopped each frame.
        if (u >= 1.0f) {
            if (next.Activable != null) {
                next.Activable.GetComponent<RainIntensity>().StartRaining(1);
            }
            actualWeather = nextWeather;
            currentWeatherIndex = nextWeather.index;
            u = -1;
        }
    }

    public void setNextWeather(int id) {
        if (DoWheatherCycle == true) {
            // With the cycle on, the request is queued and applied at the next timer expiry rather
            // than immediately.
            if (actualWeather != weathers[id]) {
                saved_Weather = actualWeather;
                needed_Weather = weathers[id];
            }
            return ;
        }

        
        if (actualWeather != null && actualWeather.Activable != null) {
            actualWeather.Activable.GetComponent<RainIntensity>().StopRaining();
        }
        // With the cycle off, the switch is immediate; u=1 makes the next Transition end at once
        // and reset u to -1.
        weatherTime = weatherLengthInMinutes * 60;
        nextWeather = weathers[id];
        actualWeather = weathers[id];
        u = 1f;    
        if (actualWeather.Activable != null) {
            actualWeather.Activable.GetComponent<RainIntensity>().StartRaining(1);
        }  
    }
}
