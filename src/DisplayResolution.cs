using UnityEngine;

public class DisplayResolution : MonoBehaviour
{
    public float cameraWidth = 206;
    public float cameraHeight = 189;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Fraction of the screen left of a fixed-pixel viewport, e.g. width 1920 and 206 gives 1 -
        // 206/1920 ≈ 0.893, pinning the view to the top-right corner.
        float rectX = (100 - (100 / (Screen.width / cameraWidth))) / 100;
        float rectY = (100 - (100 / (Screen.height / cameraHeight))) / 100;
        // Recomputed every frame so the minimap keeps its pixel size after a resolution change.
        GetComponent<Camera>().rect = new Rect(rectX, rectY, 1, 1);
    }
}
