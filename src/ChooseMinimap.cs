/*
 * Runs in the editor as well as in play mode, switching between two sets of minimap cameras by the
 * clickable minimap's zoom. The Low sets are on when zoom is 1 or more, and the High sets when it
 * is below 1, both as components and as objects.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChooseMinimap : MonoBehaviour
{
    public MonoBehaviour[] Camera_Low;
    public MonoBehaviour[] Camera_High;
    public GameObject[] GCamera_Low;
    public GameObject[] GCamera_High;
    public MinimapClickable minimapClickable;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        foreach (MonoBehaviour camera in Camera_Low)
        {
            camera.enabled = minimapClickable.zoom >= 1;
        }
        foreach (MonoBehaviour camera in Camera_High)
        {
            camera.enabled = minimapClickable.zoom < 1;
        }
        foreach (GameObject camera in GCamera_Low)
        {
            camera.SetActive(minimapClickable.zoom >= 1);
        }
        foreach (GameObject camera in GCamera_High)
        {
            camera.SetActive(minimapClickable.zoom < 1);
        }
    }
}
