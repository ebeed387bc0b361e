using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches the minimap between the real time render and a baked texture depending on the zoom.
/// </summary>
public class MinimapOptimized : MonoBehaviour {
    public Texture realTimeTexture;
    public Camera realTimeCamera;
    public Texture bakedTexture;

    private MinimapZoom zoom;
    private RawImage image;

    // Start is called before the first frame update
    void Start() {
        zoom = realTimeCamera.gameObject.GetComponent<MinimapZoom>();
        image = GetComponent<RawImage>();
    }

    // Update is called once per frame
    void Update() {
        // At full unzoom the baked image is shown and the live camera is switched off to save
        // rendering.
        if (zoom.u >= 1) {
            image.texture = bakedTexture;
        } else {
            image.texture = realTimeTexture;
        }
        realTimeCamera.enabled = zoom.u < 1;
    }

    public void MakeSquarePngFromOurVirtualThingy(RenderTexture tempRT) {
        // Reads a 512-pixel square from the lower-left corner of the render texture.
        int size = 512;
        RenderTexture.active = tempRT;
        Texture2D texture = new Texture2D(size, size, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, size, size), 0, 0);
        // The active render texture is restored to null after ReadPixels.
        RenderTexture.active = null;

        byte[] bytes = texture.EncodeToPNG();
        Destroy(texture);
        File.WriteAllBytes(OurTempSquareImageLocation(), bytes);
        Debug.Log("New File: " + OurTempSquareImageLocation());
    }

    private string OurTempSquareImageLocation() {
        // Each call overwrites the same file.
        return Application.persistentDataPath + "/texture.png";
    }
}
