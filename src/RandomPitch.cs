/*
 * Gives the attached AudioSource a random pitch once at start, spread evenly over pitch_base plus
 * or minus half of pitch_amplitude.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class RandomPitch : MonoBehaviour
{
    private AudioSource _source;
    private float pitch;
    public float pitch_base = 1f;
    public float pitch_amplitude = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        _source = GetComponent<AudioSource>();
        // With the defaults 1 and 0.5, the pitch lands between 0.75 and 1.25.
        _source.pitch = pitch_base + (Random.value * pitch_amplitude - pitch_amplitude / 2f);
    }

    void LateUpdate()
    {
    }
}
