using UnityEngine;

public class RotateVaisseau : MonoBehaviour
{
    public float speed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Turns about -Y; multiplying by deltaTime makes speed degrees per second.
        transform.Rotate(Vector3.down * Time.deltaTime * speed);
    }
}
