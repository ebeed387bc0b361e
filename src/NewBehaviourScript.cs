using UnityEngine;

/// <summary>
/// Empty placeholder behaviour; both Unity hooks have no body.
/// </summary>
public class NewBehaviourScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
