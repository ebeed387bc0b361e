using UnityEngine;

public class Leave : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Quit()
    {
        // Quits the built player; inside the Unity editor this call does nothing.
        Application.Quit();
    }
}
