using UnityEngine;

/// <summary>
/// Voice confirmation of a peak: listens to the default microphone and sets noise once the level
/// passes the threshold; ReStart clears it for the next peak.
/// </summary>
public class MicInput : MonoBehaviour
{
    public static bool noise;

    public float threshold = 0.2f;
    const int SampleWindow = 128;
    private AudioClip _clipRecord;

    void Start()
    {
        _clipRecord = Microphone.Start(null, true, 1, 44100);
    }

    void Update()
    {
        if (LevelMax() > threshold)
        {
            noise = true;
        }
    }

    // Peak of the last SampleWindow samples recorded.
    float LevelMax()
    {
        int position = Microphone.GetPosition(null) - SampleWindow + 1;
        if (position < 0)
        {
            return 0;
        }
        float[] waveData = new float[SampleWindow];
        _clipRecord.GetData(waveData, position);
        float levelMax = 0;
        for (int i = 0; i < SampleWindow; i++)
        {
            levelMax = Mathf.Max(levelMax, Mathf.Abs(waveData[i]));
        }
        return levelMax;
    }

    public static void ReStart()
    {
        noise = false;
    }
}
