/*
 * Each frame sets the rain audio's volume and pitch from car speed and current rain intensity,
 * scaled by the global volume in the config found in Start. When ParticlesEmission reports a
 * multiplier of zero, fixed tunnel volume and pitch replace the speed curves.
 */
using UnityEngine;

public class RainSoundManager : MonoBehaviour
{
    public AudioSource audioSource;
    private Config_SimulationAutoroute config_SimulationAutoroute;

    public AnimationCurve VolumeFromSpeed;
    public AnimationCurve PitchFromSpeed;

    public CarSpeed carSpeed;
    public RainIntensity rainIntensity;
    public ParticlesEmission particlesEmission;

    private float speedFactor;
    private float intensityFactor;

    public float tunnelVolume = 0.1f;
    public float tunnelPitch = 0.5f;

    public float carSpeedMax = 180f;

    // Start is called before the first frame update
    void Start()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }

        GameObject config = GameObject.Find("Config_SimulationAutoroute");
        if (config != null)
        {
            config_SimulationAutoroute = config.GetComponent<Config_SimulationAutoroute>();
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
        // Speed is normalised against carSpeedMax and clamped: 90 with the default 180 evaluates
        // the curves at 0.5, and anything above 180 evaluates at 1.
        speedFactor = Mathf.Clamp(carSpeed.speed / carSpeedMax, 0f, 1f);
        intensityFactor = Mathf.Clamp(rainIntensity.getCurrentIntensity(), 0f, 1f);

        float newVolume = (particlesEmission.getMultiplier() == 0f ? tunnelVolume : VolumeFromSpeed.Evaluate(speedFactor) * intensityFactor);
        float newPitch = (particlesEmission.getMultiplier() == 0f ? tunnelPitch : PitchFromSpeed.Evaluate(speedFactor));

        // Scales by volumeSonore, which Reglages writes as its slider value divided by 100.
        audioSource.volume = newVolume * config_SimulationAutoroute.volumeSonore;
        audioSource.pitch = newPitch;


    }
}
