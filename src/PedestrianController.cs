/*
 * Drives an animated pedestrian from traffic AI output: Start hooks OnAIUpdate and UpdateSpeed
 * into TSTrafficAI, and Update passes the stored speed and a steering angle to Locomotion.
 */
using UnityEngine;

public class PedestrianController : MonoBehaviour {

    protected Animator animator;

    private float speed;

    public float direction;

    private Locomotion locomotion;

    private Rigidbody body;

    void Start () {

        body = GetComponent<Rigidbody>();

        animator = GetComponent<Animator>();

        locomotion = new Locomotion(animator);

        var ai = GetComponent<TSTrafficAI>();

        ai.OnUpdateAI = OnAIUpdate;

        ai.UpdateCarSpeed = UpdateSpeed;
    }

    private void UpdateSpeed(out float carSpeed)
    {
        carSpeed = body.velocity.z;
    }

    void OnAIUpdate(float steering, float brake, float throttle, bool isUpSideDown)
    {
        // Net throttle, e.g. 0.8 throttle and 0.3 brake give 0.5; clamping keeps heavy braking
        // from giving a negative speed.
        speed = Mathf.Clamp01(throttle - brake);
        direction = steering;
    }

    void Update () {
        if (animator)
        {
            // Reapplies frozen rotation on all axes whenever the constraints differ.
            if(body.constraints != ( RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ))
            {
                body.constraints = (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ);
            }
            // Example: a steering of -0.5 becomes an angle of -22.5.
            locomotion.Do(speed, 45f * direction);
        }

    }
}
