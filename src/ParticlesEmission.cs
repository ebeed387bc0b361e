/*
 * Drives the child particle systems of a rain effect from rain intensity and car speed. Start
 * records each child's base emission rate and velocity multipliers. Update stops the systems while
 * there is no rain; otherwise it scales emission by the intensity and by whether something tagged
 * BlockRain is overhead, and adds speed-dependent velocity. Settings are reapplied only when
 * intensity times the cover multiplier, or the speed, differs from the values applied last.
 */
using UnityEngine;

public class ParticlesEmission : MonoBehaviour
{
    private ParticleSystem[] _particleSystems;
    
    private int[] _particlesSystems_initEmission;
    private Vector3[] _particlesSystems_initVelocity;
    
    public RainIntensity rainIntensity;
    public CarSpeed carSpeedListener;
    public Vector3[] particlesSystems_speedMultiplier;

    private float rainMultiplier = 1;
    
    /// <summary>
    /// Sentinel values so the first rainy frame applies settings; dry frames reset them to 0 and
    /// the current speed.
    /// </summary>
    private float lastIntensityMultiplier = -1;
    private float lastSpeed = -1;

    private float timeBeforeNextRaycast = 0;
    private Config_SimulationAutoroute config_SimulationAutoroute;
    // Start is called before the first frame update
    void Start()
    {
        _particleSystems = new ParticleSystem[transform.childCount];
        _particlesSystems_initEmission = new int[transform.childCount];
        _particlesSystems_initVelocity = new Vector3[transform.childCount];


        for(int j = 0; j< transform.childCount; j++) {
            _particleSystems[j] = transform.GetChild(j).gameObject.GetComponent<ParticleSystem>();
            // Rate sampled at time 0 and truncated to int; it serves as the full-rain base later
            // scaled by intensity.
            _particlesSystems_initEmission[j] = (int) (_particleSystems[j].emission.rateOverTime.Evaluate(0));
            _particlesSystems_initVelocity[j] = new Vector3(_particleSystems[j].velocityOverLifetime.xMultiplier, _particleSystems[j].velocityOverLifetime.yMultiplier, _particleSystems[j].velocityOverLifetime.zMultiplier);
        }
        GameObject config_go = GameObject.Find("Config_SimulationAutoroute");
        if(config_go!=null) {
            config_SimulationAutoroute = config_go.GetComponent<Config_SimulationAutoroute>();
        }
        if(config_SimulationAutoroute==null) {
            Debug.LogError("Can't find config GameObject");
            return;
        }
        
    
    }
    
    // Update is called once per frame
    void Update()
    {        
        if(rainIntensity.getCurrentIntensity() == 0) {
            rainMultiplier = 1;
        }  else {
            // Overhead cover is rechecked every 0.1 s, not every frame; between checks the last
            // result stands.
            timeBeforeNextRaycast-= Time.deltaTime;
            if(timeBeforeNextRaycast<=0) {
                timeBeforeNextRaycast = 0.1f;
                RaycastHit[] hits;
                // Upward ray of 50 units; any hit tagged BlockRain sets the multiplier to 0, so
                // emission drops to zero while the systems keep playing.
                hits = Physics.RaycastAll(transform.position, Vector3.up, 50);
                rainMultiplier = 1;
                foreach(RaycastHit hit in hits) {
                    if(hit.collider.gameObject.CompareTag("BlockRain")) {
                        rainMultiplier = 0;
                        break;
                    }
                }
            }
            
        }
        float carSpeed = carSpeedListener.speed;


        if(rainIntensity.getCurrentIntensity() == 0) {
            lastIntensityMultiplier = rainIntensity.getCurrentIntensity() * rainMultiplier;
            lastSpeed = carSpeed;
            for(int j = 0; j< transform.childCount; j++) {
                // Only children with a matching speedMultiplier entry are touched; the others are
                // left as the scene set them.
                if(particlesSystems_speedMultiplier.Length >j) {
                    if(_particleSystems[j].isPlaying) {
                        _particleSystems[j].Stop();
                    }
                }
            }
        } else {
            if(rainIntensity.getCurrentIntensity() * rainMultiplier != lastIntensityMultiplier || carSpeed != lastSpeed) {
                if(particlesSystems_speedMultiplier!=null) {
                    lastIntensityMultiplier = rainIntensity.getCurrentIntensity() * rainMultiplier;
                    lastSpeed = carSpeed;
                    for(int j = 0; j< transform.childCount; j++) {
                        if(particlesSystems_speedMultiplier.Length > j) {
                            if(!_particleSystems[j].isPlaying) {
                                _particleSystems[j].Play();
                            }
                            var emission = _particleSystems[j].emission; 
                            // e.g. base 200, intensity 0.5 and multiplier 1 give 100 particles per
                            // second.
                            emission.rateOverTime = _particlesSystems_initEmission[j] * rainIntensity.getCurrentIntensity()*rainMultiplier;

                            var vel = _particleSystems[j].velocityOverLifetime;
                            // Base velocity plus speed times the per-axis factor, e.g. base 0,
                            // speed 20 and factor -0.1 give -2.
                            vel.xMultiplier = _particlesSystems_initVelocity[j].x + carSpeed * particlesSystems_speedMultiplier[j].x;
                            vel.yMultiplier = _particlesSystems_initVelocity[j].y + carSpeed * particlesSystems_speedMultiplier[j].y;
                            vel.zMultiplier = _particlesSystems_initVelocity[j].z + carSpeed * particlesSystems_speedMultiplier[j].z;
                        } 
                        
                    }
                } 
            }
        }
        
    }

    /// <summary>
    /// 1 when dry or exposed, 0 when the last check found cover.
    /// </summary>
    public float getMultiplier() {
        return rainMultiplier;
    }
}
