using UnityEngine;

public class KeepOriginalRotation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // LateUpdate runs after parent motion, so the world rotation is cancelled every frame.
        transform.eulerAngles = Vector3.zero;
    }
}
