/*
 * Scales this object's AudioSource volume by the global volume setting from the config object each
 * frame, using the volume read at Start as the base.
 */
using UnityEngine;

public class CM_AudioManager : MonoBehaviour
{
    private Config_SimulationAutoroute config_SimulationAutoroute;
    private AudioSource _source;
    private float _volume;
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

        _source = GetComponent<AudioSource>();
        // Stored once so the scaling does not compound: a base of 0.8 with volumeSonore 0.5 gives
        // 0.4 every frame, not a value that keeps shrinking.
        _volume = _source.volume;
    }

    // Update is called once per frame
    void Update()
    {
        if (config_SimulationAutoroute == null)
        {
            return;
        }
        _source.volume = _volume * config_SimulationAutoroute.volumeSonore;
    }
}
