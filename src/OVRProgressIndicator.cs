using UnityEngine;

public class OVRProgressIndicator : MonoBehaviour {

    public MeshRenderer progressImage;

    [Range(0f, 1f)]
    public float currentProgress = 0.7f;

    // Use this for initialization
    void Awake()
    {
        progressImage.sortingOrder = 150;
    }

    // Update is called once per frame
    void Update()
    {
        // Cutoff is 1 - progress, so 0.7 gives 0.3. Writing sharedMaterial changes every renderer
        // using that material.
        progressImage.sharedMaterial.SetFloat("_AlphaCutoff", 1f-currentProgress);
    }
}
