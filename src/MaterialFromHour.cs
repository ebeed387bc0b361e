using UnityEngine;

public class MaterialFromHour : MonoBehaviour {
    public Material material;
    public Gradient colorOverDay;
    public AnimationCurve usingShadowsOverDay;
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        // Hour 0..24 maps to 0..1 for the gradient and curve, e.g. 18h gives 0.75.
        float p = GlobalScript_SkyDomeEnvironement.Hour / 24.0f;
        // The material asset is changed directly, so every renderer sharing it is affected.
        material.SetColor("_Color",colorOverDay.Evaluate(p));
        material.SetFloat("_ShadowsForce", usingShadowsOverDay.Evaluate(p));
    }
}
