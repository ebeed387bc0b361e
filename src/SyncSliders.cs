/*
 * Copies one value to every listed slider, disabling each while it is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SyncSliders : MonoBehaviour
{
    public Slider[] sliders;

    public void OnChangeValue(float value)
    {
        foreach(Slider slider in sliders)
        {
            slider.enabled = false;
            slider.value = value;
            slider.enabled = true;
        }
    }
}
