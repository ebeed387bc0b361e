/*
 * Scrolls a strip of prefab tiles sideways by an externally driven offset, such as the walking
 * speed WalkingManager adds each physics step. At start it fills the content with enough tiles to
 * span the rect's width. Each frame it turns the offset into layout padding, rebuilds the layout
 * at once, and wraps the offset back by one tile height once it passes that height.
 */
using System.Collections.Generic;
using UnityEngine;

public class DefilementFeedBack : MonoBehaviour
{
    public Transform content;
    public GameObject prefab;
    public UnityEngine.UI.HorizontalLayoutGroup horizontalLayoutGroup;
    private List<RectTransform> _elements = new List<RectTransform>();
    private RectTransform _rectTransform;

    public float offset;

    // Use this for initialization
    void Start ()
    {
        _rectTransform = GetComponent<RectTransform>();
        Fill();
	}
	
	// Update is called once per frame
	void Update ()
    {
        float size = _rectTransform.sizeDelta.y / 4;

        // A negative left padding paired with an equal right padding slides every child left by
        // offset pixels.
        horizontalLayoutGroup.padding.left = -(int)offset;
        horizontalLayoutGroup.padding.right = (int)offset;
        // Rebuilding immediately applies the new padding this frame instead of at the next layout
        // pass.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(horizontalLayoutGroup.GetComponent<RectTransform>());

        // Tiles are assumed square at the rect's height, so shifting by one height looks the same
        // as zero, which keeps the offset small.
        if(offset > _rectTransform.sizeDelta.y)
        {
            offset -= _rectTransform.sizeDelta.y;
        }
    }

    private void Fill()
    {
        // Example: width 400 and height 100 give ceil(4) + 1 = 5 tiles; the extra tile covers the
        // gap while the strip is shifted.
        int count = Mathf.CeilToInt(_rectTransform.sizeDelta.x / _rectTransform.sizeDelta.y) + 1;
        for (int i = 0; i < count; i++)
        {
            GameObject newObject = Instantiate(prefab, content);
            RectTransform rectTransform = newObject.GetComponent<RectTransform>();
            _elements.Add(rectTransform);
        }
    }
}
