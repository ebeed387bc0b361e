/*
 * Drives rain particle velocity and emitter position from car speed. With a CarSpeed assigned, its
 * speed is divided by 3.6 (km/h to m/s) into _speed. Update then scales the particles' Y velocity
 * multiplier and slides the emitter along local Z in proportion to the km/h value.
 */
using UnityEngine;

public class SpeedController : MonoBehaviour
{
    public float _speed;
    public ParticleSystem particules;
    public float distanceForHighestSpeed = 20;
    public float theoricHigtestSpeed = 150;
    public CarSpeed carSpeedListener;

    private float baseMultiplier = 1;
    private ParticleSystem.VelocityOverLifetimeModule _velocityOverLifeTime;
    private Vector3 localPosition;
    private void Awake()
    {
        _velocityOverLifeTime = particules.velocityOverLifetime;
    }

    // Start is called before the first frame update
    void Start()
    {
        baseMultiplier = _velocityOverLifeTime.yMultiplier;
        localPosition = particules.gameObject.transform.localPosition;

    }

    // Update is called once per frame
    void Update()
    {
        if (carSpeedListener != null)
        {
            // _speed holds m/s, so each use below multiplies by 3.6 again to get km/h.
            _speed = carSpeedListener.speed / 3.6f;
        }
        _velocityOverLifeTime.yMultiplier = baseMultiplier * _speed * 3.6f;
        // With the defaults, 75 km/h puts the emitter 20·75/150 = 10 units forward of its start
        // position, and 150 km/h puts it 20 forward.
        particules.gameObject.transform.localPosition = localPosition + new Vector3(0, 0, distanceForHighestSpeed * _speed * 3.6f / theoricHigtestSpeed);
    }

    public float getSpeed()
    {
        return _speed * 3.6f;
    }

    public float getRainInclinaisonFromSpeed(float maxSpeed, float maxRotation)
    {
        // Tilt grows linearly up to maxSpeed, then holds maxRotation: maxSpeed 100 and maxRotation
        // 30 give 15 at 50 km/h.
        if (_speed * 3.6f > maxSpeed)
        {
            return maxRotation;
        }
        // A zero maxSpeed returns 0 rather than dividing by zero; it is reached only when the
        // speed is not positive.
        if (maxSpeed == 0) { return 0; }
        return maxRotation / maxSpeed * _speed * 3.6f;
    }
}
