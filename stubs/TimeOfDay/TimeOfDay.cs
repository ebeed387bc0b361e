// Stand-in for Time of Day: the sky's hour, clouds and light intensities, and the clock that advances the hour.
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    public class CycleParameters { public float Hour = 12; }
    public class CloudParameters { public float Coverage, Sharpness; }
    public class LightParameters { public float LightIntensity = 1; }

    public CycleParameters Cycle = new CycleParameters();
    public CloudParameters Clouds = new CloudParameters();
    public LightParameters Day = new LightParameters();
    public LightParameters Night = new LightParameters();
}

public class TOD_Time : MonoBehaviour
{
    public bool ProgressTime = true;
    public float DayLengthInMinutes = 30;

    // A full day of 24 hours lasts DayLengthInMinutes.
    void Update()
    {
        if (!ProgressTime || DayLengthInMinutes <= 0) return;
        TOD_Sky sky = GetComponent<TOD_Sky>();
        sky.Cycle.Hour = (sky.Cycle.Hour + Time.deltaTime * 24f / (DayLengthInMinutes * 60f)) % 24f;
    }
}
