/*
 * Each frame, sets the validate and send buttons from the StopCalcul and FirstCentre flags of the
 * CalculHeadAmplitude on Head.
 */
using UnityEngine;

public class UiAmplitudeVrManager : MonoBehaviour {

	public GameObject Centrer_Button;
	public GameObject Valider_Button;
	public GameObject Envoyer_Button;

	public GameObject Head;
	private CalculHeadAmplitude S_CalculHeadAmplitude;
	// Use this for initialization
	void Start () {
		S_CalculHeadAmplitude = Head.GetComponent<CalculHeadAmplitude> ();
	}
	
	// Update is called once per frame
	void Update () {

		if (S_CalculHeadAmplitude.StopCalcul) 
		{
			Valider_Button.SetActive (false);

		}
		else{
			Envoyer_Button.SetActive (false);
			// Nothing here shows the send button again; the validate button stays hidden until
			// FirstCentre is true.
			if (S_CalculHeadAmplitude.FirstCentre) 
			{
				Valider_Button.SetActive (true);

			} 
		}
	}
}
