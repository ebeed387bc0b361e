using UnityEngine;
using UnityEngine.UI;

public class SliderBehaviour : MonoBehaviour {

	public Slider S;
	Text T;

	// Use this for initialization
	void Start () {
		T = GetComponent<Text>();
	}

	// Update is called once per frame
	void Update () {
		// Shows the slider value to one decimal every frame, for example 2.45 shows as 2.5.
		T.text = S.value.ToString("F1");
	}
}
