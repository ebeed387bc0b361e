using UnityEngine;

[RequireComponent(typeof(Light))]
public class DayCycleAutomaticLight : MonoBehaviour {
    private bool _isDayTime;
    private Light _light;
    
    // Start is called before the first frame update
    void Start() {
        _light = GetComponent<Light>();
        // Set once in Start so the first frame already has the right state before Update runs.
        _light.enabled = !GlobalScript_SkyDomeEnvironement.isDayTime;
    }

    // Update is called once per frame
    void Update() {
        // Lights are on whenever the sky script reports it is not daytime; this reads a static, so
        // the sky script must exist in the scene.
        _light.enabled = !GlobalScript_SkyDomeEnvironement.isDayTime;
    }
}
