/*
 * Drives a rain particle system's emission rate from an intensity value; intensity times
 * MaxParticules gives particles per second. SetRainIntensity sets the intensity instantly.
 * ChangeRainingIntensityTo, which StartRaining and StopRaining use, starts a timed linear blend
 * instead. Update advances any blend and starts or stops the particle system as the rate crosses
 * zero. timeSinceTransitionStarted holds -1 while no blend runs; otherwise it holds blend progress
 * from 0 to 1.
 */
using UnityEngine;

public class RainIntensity : MonoBehaviour
{
    private int _nbParticules = 0;
    public ParticleSystem _particules;
    public float startIntensity = 1f;
    public int MaxParticules = 400;
    public float transitionSpeed = 1f;

    private float _nextIntensity;
    private float _currentIntensity;
    private float _prevIntensity;
    private float timeSinceTransitionStarted = -1f;

    /// <summary>
    /// The emission module is a handle onto the particle system, so writing rateOverTime through it
    /// changes the live system.
    /// </summary>
    private ParticleSystem.EmissionModule emissionModule;

    private void Awake()
    {
        emissionModule = _particules.emission;
    }

    // Start is called before the first frame update
    void Start()
    {
        _currentIntensity = startIntensity;
        // For example, a startIntensity of 0.5 with 400 max particles gives 200 per second.
        _nbParticules = Mathf.FloorToInt(MaxParticules * _currentIntensity);
        emissionModule.rateOverTime = _nbParticules;
    }

    // Update is called once per frame
    void Update()
    {
        if (timeSinceTransitionStarted != -1f)
        {
            // With transitionSpeed 1 a blend takes about one second; at 0.5 it takes about two.
            timeSinceTransitionStarted += Time.deltaTime * transitionSpeed;

            if (timeSinceTransitionStarted >= 1f)
            {
                _currentIntensity = _nextIntensity;
                timeSinceTransitionStarted = -1f;
            }
            else {
                // Linear blend: going from 0 to 1 at progress 0.25 gives 0.25, which is 100 of 400
                // particles per second.
                _currentIntensity = _prevIntensity * (1f - timeSinceTransitionStarted) + _nextIntensity * timeSinceTransitionStarted;
            }

            _nbParticules = Mathf.FloorToInt(MaxParticules * _currentIntensity);
            emissionModule.rateOverTime = _nbParticules;
        }

        // Runs every frame, not only during a blend, so an instant SetRainIntensity also starts or
        // stops playback.
        if (_nbParticules > 0 && !_particules.isPlaying)
        {
            _particules.Play();
        }

        if (_nbParticules <= 0 && _particules.isPlaying)
        {
            _particules.Stop();
        }
    }

    public void SetRainIntensity(float intensity) {
        _currentIntensity = intensity;
        _nbParticules = Mathf.FloorToInt(MaxParticules * _currentIntensity);
        emissionModule.rateOverTime = _nbParticules;
        timeSinceTransitionStarted = -1f;
    }

    public void StartRaining(float intensity = 1f)
    {
        ChangeRainingIntensityTo(intensity);
    }

    public void StopRaining()
    {
        ChangeRainingIntensityTo(0);
    }

    public void ChangeRainingIntensityTo(float nextIntensity)
    {
        // A repeated request for the target of a running blend is ignored, so the blend does not
        // restart; once the blend has finished, the same target starts a new one.
        if (_nextIntensity == nextIntensity && timeSinceTransitionStarted != -1f) {
            return;
        }

        _nextIntensity = nextIntensity;
        // Starting from the current value means an interrupted blend continues from wherever it
        // had reached.
        _prevIntensity = _currentIntensity;
        timeSinceTransitionStarted = 0f;
    }

    public float getCurrentIntensity() {
        return _currentIntensity;
    }

}
