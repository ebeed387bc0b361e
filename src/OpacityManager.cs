/*
 * Keypad plus/minus or the joystick X axis beyond ±0.1 moves a slider by deltaTime per frame. A
 * log curve then maps the slider value to the alpha of a fixed colour on the renderer's material.
 * The slider's starting value comes from a PlayMaker global float.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;

public class OpacityManager : MonoBehaviour
{
    public Slider slider;
    public Renderer targetRenderer;

    public string variableName = "Color Opacity";


    public Color color = new Color(0.25f, 0.25f, 0.25f);

    // Start is called before the first frame update
    void Start()
    {
        slider.normalizedValue = FsmVariables.GlobalVariables.GetFsmFloat(variableName).Value;
        // Calling Update here applies the loaded opacity to the material before the first frame.
        Update();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.KeypadPlus) || Input.GetAxisRaw("Joystick X") > .1f)
            slider.normalizedValue += Time.deltaTime;

        if (Input.GetKey(KeyCode.KeypadMinus) || Input.GetAxisRaw("Joystick X") < -.1f)
            slider.normalizedValue -= Time.deltaTime;



        // The alpha is log base 200 of 200·v. For example, v=1 gives 1, v=0.1 gives
        // log200(20)≈0.565, and anything at or below 0.005 clamps to 0.
        float alpha = Mathf.Clamp01(Mathf.Log(200f * slider.value, 200f));
        targetRenderer.material.color = new Color( color.r, color.g, color.b, alpha);
    }
}
