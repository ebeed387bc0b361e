/*
 * Sweeps a wiper about its local Z axis while rain is heavy enough, with pauses between sweeps
 * that shrink as rain grows heavier, and plays the up and down sounds on each half of a sweep. u
 * is the sweep phase: -1 while idle, otherwise 0 to 1 over one full sweep.
 */
using UnityEngine;

public class WiperRotation : MonoBehaviour
{
    public float speed = 1f;
    public float intervale = 1f;
    public RainIntensity rainIntensity;
    public bool enableWipers = false;

    private float firstAngle;
    private float timeBeforeNextRotation = 0;
    public ParticlesEmission particulesEmission;
    private float u = -1;

    public AudioSource wiperUp;
    public AudioSource wiperDown;

    private int playIndex = 0;
    // Start is called before the first frame update
    void Start()
    {
        firstAngle = transform.localEulerAngles.z;
        timeBeforeNextRotation = 0;
        u = -1f;
    }

    // Update is called once per frame
    void Update()
    {
        // Wipers run when intensity times emission multiplier exceeds 0.1, so a zero multiplier
        // keeps them idle at any intensity.
        enableWipers = (rainIntensity.getCurrentIntensity() * particulesEmission.getMultiplier() > 0.1f);

        float localSpeed = (speed);
        // The pause after a sweep is intervale·(1−intensity): 1 s at intensity 0.4 gives 0.6 s,
        // and full intensity gives no pause.
        float localIntervale = (intervale * (1f - rainIntensity.getCurrentIntensity()));


        // Disabling clears the pause, but a sweep already under way still finishes because u keeps
        // advancing.
        if (!enableWipers) { timeBeforeNextRotation = 0; }

        if (timeBeforeNextRotation > 0f)
        {
            timeBeforeNextRotation -= Time.deltaTime;
        }

        if (enableWipers && timeBeforeNextRotation <= 0 && u == -1)
        {
            u = 0f;
        }

        if (u != -1f)
        {
            // At speed 1 a full sweep takes one second.
            u += Time.deltaTime * localSpeed;
        }

        if(u >= 1)
        {
            u= -1f;
            timeBeforeNextRotation = localIntervale;
        }

        // playIndex alternates 0→1→0, so each half of a sweep starts its sound only once.
        if(u >= 0f && u < 0.5f && !wiperUp.isPlaying && playIndex == 0)
        {
            wiperUp.Play();
            wiperDown.Stop();
            playIndex = 1;
        }
        if(u >= 0.5f && u < 1f && !wiperDown.isPlaying && playIndex == 1)
        {
            wiperUp.Stop();
            wiperDown.Play();
            playIndex = 0;
        }
        if(u == -1f)
        {
            wiperUp.Stop();
            wiperDown.Stop();
            playIndex = 0;
        }

        // The angle is 0 at u=0, 90 at u=0.5 and back to 0 at u=1; when idle, u=-1 gives
        // sin(−2.5π) = −1, which is the rest angle of 0.
        float angle = Mathf.Sin(u * 2 * Mathf.PI - 0.5f * Mathf.PI) * 45 + 45;

        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, angle + firstAngle);
    }
}
