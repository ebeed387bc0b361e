using UnityEngine;

public class CarSpeed : MonoBehaviour
{
    [HideInInspector]
    public float speed;
    Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Velocity is in m/s, and multiplying by 3.6 gives km/h. For example, 25 m/s becomes 90.
        speed = rb.velocity.magnitude * 3.6f;
    }
}
