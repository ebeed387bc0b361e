/*
 * Switches a set of lamps with the day cycle. By day the child objects holding mesh renderers are
 * deactivated, and at night they are reactivated. The child lights also go off by day, on any
 * quality level below the highest, or when this object lies behind the player car found by name.
 * Flags keep each switch from repeating every frame.
 */
using UnityEngine;

public class PharesAutomatiques : MonoBehaviour {
    private GameObject _player;

    private Light[] lights;
    private MeshRenderer[] meshRenderers;


    private float alpha, beta;
    private bool enabledLights = true;
    private bool enabledMeshes = true;
    
    // Start is called before the first frame update
    void Start() {
        if (_player == null) {
            _player = GameObject.Find("Car FWD");
        }
        lights = gameObject.GetComponentsInChildren<Light>();
        meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
    }

    // Update is called once per frame
    void Update() {
        // Retried each frame so a car spawned after Start is still found; until then the light
        // state stays unchanged.
        if (_player == null) {
            _player = GameObject.Find("Car FWD");
        }

        if (GlobalScript_SkyDomeEnvironement.isDayTime) {
            if (enabledMeshes) {
                enabledMeshes = false;
                foreach(MeshRenderer mr in meshRenderers) {
                    mr.gameObject.SetActive(false);
                }
            }
        } else {
            if (!enabledMeshes) {
                enabledMeshes = true;
                foreach(MeshRenderer mr in meshRenderers) {
                    mr.gameObject.SetActive(true);
                }
            }
        }
        
        if (_player != null) {
            alpha = 0;
            beta = Vector3.Angle(_player.transform.forward, transform.position - _player.transform.position);
            // alpha is always 0 here, so the first test reduces to beta > 135: the angle between
            // the car's forward and the direction to this object exceeds 135 degrees.
            if ((alpha < 45 && beta > 135) || (GlobalScript_SkyDomeEnvironement.isDayTime|| QualitySettings.GetQualityLevel() < QualitySettings.names.Length-1)) {
                if (enabledLights) {
                    foreach(Light l in lights) {
                        l.gameObject.SetActive(false);
                    }
                    enabledLights = false;
                }
            }
            else {
                if (!GlobalScript_SkyDomeEnvironement.isDayTime && !enabledLights) {
                    foreach(Light l in lights) {
                        l.gameObject.SetActive(true);
                    }
                    enabledLights = true;
                }
            }
        }
    }
}
