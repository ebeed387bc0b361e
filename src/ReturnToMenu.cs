using UnityEngine;
using UnityEngine.Events;

public class ReturnToMenu : MonoBehaviour
{

    public UnityEvent onEscapePressed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only on the press frame, so the event fires once per press.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onEscapePressed.Invoke();
        }
    }
}
