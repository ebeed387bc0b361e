using UnityEngine;

public class WeatherParticulesScript : MonoBehaviour
{
    public GameObject follow;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = follow.transform.position;
        // Copies position and only the local yaw of follow, keeping this object's own pitch and
        // roll.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,  follow.transform.localEulerAngles.y, transform.localEulerAngles.z);
    }
}
