/*
 * Writes the slider's value into a label every frame, in the editor too. Zero shows the zero text,
 * or "NONE" when the language is not French.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SliderValue : MonoBehaviour {
	
	public Slider slider;
	public Text text;
	public string zero;
	public int decimals;
	
	public void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {

		if(slider.value == 0)
		{
			text.text = zero;
			if(I2.Loc.LocalizationManager.CurrentLanguage != "French")
			{
				text.text = "NONE";
			}
		}
		
		else if(decimals == 0)
			text.text = Mathf.RoundToInt(slider.value).ToString();
		
		else if(decimals<0)
			text.text = slider.value.ToString();
		
		else
		{
			// With decimals 2, 3.14159 becomes Round(314.159)/100 = 3.14.
			float scale = Mathf.Pow(10,decimals);
			text.text = ((Mathf.Round((slider.value * scale)))/scale).ToString();
		}
		

	}
	
}
