/*
 * Keeps the movie texture shown by this object's RawImage playing in a loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovieDev : MonoBehaviour
{
    private MovieTexture mt;
    private RectTransform rt;

    private Vector2 origPos;

    void Awake()
    {
        rt = GetComponent<RectTransform>();

        origPos = rt.anchoredPosition;

        RawImage ri = GetComponent<RawImage>();
        // mt stays null when the image's texture is not a MovieTexture.
        mt = ri.mainTexture as MovieTexture;
    }
    
    void Update()
    {
        // Retries the lookup each frame until a movie texture appears, then sets looping and calls
        // Play on every frame.
        if (mt == null)
        {
            RawImage ri = GetComponent<RawImage>();
            mt = ri.mainTexture as MovieTexture;

        }
        else
        {
            mt.loop = true;
            mt.Play();
        }
    }
}
