/*
 * Records whether the camera about to render this object has the given name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnRender : MonoBehaviour
{
    public Renderer rend;
    public bool render;

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    void OnWillRenderObject()
    {
        // OnWillRenderObject runs for each camera about to render the visible object, so render
        // holds the result for the last such camera.
        if (Camera.current.name == "Camera_Fleche")
        {
            render = true;
        }
        else
        {
            render = false;
        }
    }
}
