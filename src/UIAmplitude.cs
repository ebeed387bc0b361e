/*
 * Each frame, fills text labels with the maximum head-movement amplitudes read from a
 * CalculHeadAmplitude component on Head. Each value is rounded to one decimal, with French or
 * English captions chosen from the I2 localization language. The same six values fill the main
 * labels and, optionally, a world-space label set. A second six-label set shows the Mic
 * amplitudes. The Q key toggles whether the amplitude panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;


public class UIAmplitude : MonoBehaviour {

	/// <summary>
	/// X pairs flexion and extension, Y pairs right and left rotation, and Z pairs left and right
	/// inclination. Each object needs a UI Text component.
	/// </summary>
	public GameObject AxeXMax;
	public GameObject AxeXMin;
	public GameObject AxeYMax;
	public GameObject AxeYMin;
	public GameObject AxeZMax;
	public GameObject AxeZMin;

	/// <summary>
	/// When true, the six Mic label objects below must be assigned, since they are written every
	/// frame.
	/// </summary>
	public bool Mic;
	public GameObject AxeXMaxMic;
	public GameObject AxeXMinMic;
	public GameObject AxeYMaxMic;
	public GameObject AxeYMinMic;
	public GameObject AxeZMaxMic;
	public GameObject AxeZMinMic;

	/// <summary>
	/// Current visibility of the amplitude panel; Update applies it every frame, so the inspector
	/// value is the starting state.
	/// </summary>
	public bool AmplitudeUI;
	public GameObject AmplitudeUIGO;
	/// <summary>
	/// If non-empty, it must hold at least six Text objects in the fixed order: flexion, extension,
	/// right rotation, left rotation, left inclination, right inclination.
	/// </summary>
	public GameObject[] Axes_world;
	/// <summary>
	/// When assigned, this panel is toggled instead of AmplitudeUIGO.
	/// </summary>
	public GameObject AmplitudeUIGO_world;
	public GameObject Head;
	private CalculHeadAmplitude S_CalculHeadAmplitude;
	[SerializeField]
	private Language langue;
	// Use this for initialization
	void Start () {
		// Head must carry CalculHeadAmplitude; Update dereferences this reference every frame.
		S_CalculHeadAmplitude = Head.GetComponent<CalculHeadAmplitude> ();
	}

	// Update is called once per frame
	void Update () {
		// Only "French" and "English" update the labels; any other language leaves their text
		// unchanged, though the Q toggle below still works.
		if (LocalizationManager.CurrentLanguage == "French") 
		{
			// Rounding keeps one decimal, so an amplitude of 37.46 shows as "Flexion : 37.5". The
			// maximum downward amplitude is shown as flexion and the maximum upward one as
			// extension.
			AxeXMax.GetComponent<Text> ().text = "Flexion : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeBasMax, 1);
			AxeXMin.GetComponent<Text> ().text = "Extension : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeHautMax, 1);
			AxeYMax.GetComponent<Text> ().text = "Rotation Droite : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeDroiteMax, 1);
			AxeYMin.GetComponent<Text> ().text = "Rotation Gauche : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeGaucheMax, 1);
			// The left rotation amplitude is labelled as left inclination, and the right one as
			// right inclination.
			AxeZMax.GetComponent<Text> ().text = "Inclinaison Gauche : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeRotationGaucheMax, 1);
			AxeZMin.GetComponent<Text> ().text = "Inclinaison Droite : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeRotationDroiteMax, 1);

			if (Mic) 
			{
				AxeXMaxMic.GetComponent<Text> ().text = "Flexion : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicBasMax, 1);
				AxeXMinMic.GetComponent<Text> ().text = "Extension : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicHautMax, 1);
				AxeYMaxMic.GetComponent<Text> ().text = "Rotation Droite : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicDroiteMax, 1);
				AxeYMinMic.GetComponent<Text> ().text = "Rotation Gauche : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicGaucheMax, 1);
				AxeZMaxMic.GetComponent<Text> ().text = "Inclinaison Gauche : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicRotationGaucheMax, 1);
				AxeZMinMic.GetComponent<Text> ().text = "Inclinaison Droite : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicRotationDroiteMax, 1);
			}
			// Indices 0 to 5 are written unconditionally once the array is non-empty.
			if (Axes_world.Length > 0) {
				Axes_world [0].GetComponent<Text> ().text = "Flexion : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeBasMax, 1);
				Axes_world [1].GetComponent<Text> ().text = "Extension : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeHautMax, 1);
				Axes_world [2].GetComponent<Text> ().text = "Rotation Droite : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeDroiteMax, 1);
				Axes_world [3].GetComponent<Text> ().text = "Rotation Gauche : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeGaucheMax, 1);
				Axes_world [4].GetComponent<Text> ().text = "Inclinaison Gauche : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeRotationGaucheMax, 1);
				Axes_world [5].GetComponent<Text> ().text = "Inclinaison Droite : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeRotationDroiteMax, 1);
			}
		} 
		else if (LocalizationManager.CurrentLanguage == "English") 
		{
			// Same values and slots as the French branch; only the captions differ.
			AxeXMax.GetComponent<Text> ().text = "Flexion : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeBasMax, 1);
			AxeXMin.GetComponent<Text> ().text = "Extension : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeHautMax, 1);
			AxeYMax.GetComponent<Text> ().text = "Right Rotation : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeDroiteMax, 1);
			AxeYMin.GetComponent<Text> ().text = "Left Rotation : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeGaucheMax, 1);
			AxeZMax.GetComponent<Text> ().text = "Left Inclinaison : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeRotationGaucheMax, 1);
			AxeZMin.GetComponent<Text> ().text = "Right Inclinaison : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeRotationDroiteMax, 1);

			if (Mic) 
			{
				AxeXMaxMic.GetComponent<Text> ().text = "Flexion : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicBasMax, 1);
				AxeXMinMic.GetComponent<Text> ().text = "Extension : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicHautMax, 1);
				AxeYMaxMic.GetComponent<Text> ().text = "Right Rotation : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicDroiteMax, 1);
				AxeYMinMic.GetComponent<Text> ().text = "Left Rotation : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicGaucheMax, 1);
				AxeZMaxMic.GetComponent<Text> ().text = "Left Inclinaison : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicRotationGaucheMax, 1);
				AxeZMinMic.GetComponent<Text> ().text = "Right Inclinaison : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeMicRotationDroiteMax, 1);
			}
			if (Axes_world.Length > 0) {
				Axes_world [0].GetComponent<Text> ().text = "Flexion : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeBasMax, 1);
				Axes_world [1].GetComponent<Text> ().text = "Extension : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeHautMax, 1);
				Axes_world [2].GetComponent<Text> ().text = "Right Rotation : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeDroiteMax, 1);
				Axes_world [3].GetComponent<Text> ().text = "Left Rotation : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeGaucheMax, 1);
				Axes_world [4].GetComponent<Text> ().text = "Left Inclinaison : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeRotationGaucheMax, 1);
				Axes_world [5].GetComponent<Text> ().text = "Right Inclinaison : " + System.Math.Round (S_CalculHeadAmplitude.AmplitudeRotationDroiteMax, 1);
			}
		}
		

		// GetKeyDown is true only on the frame the key goes down, so holding Q flips the flag
		// once.
		if (Input.GetKeyDown(KeyCode.Q))
		{
			AmplitudeUI= !AmplitudeUI;
		}

		if (AmplitudeUI) 
		{
			// The null check picks which single panel is driven; the other panel is never
			// activated or deactivated here.
			if (AmplitudeUIGO_world == null) 
			{
				AmplitudeUIGO.SetActive (true);
			} 
			else 
			{
				AmplitudeUIGO_world.SetActive (true);
			}
		}
		else
		{
			if (AmplitudeUIGO_world == null) 
			{
				AmplitudeUIGO.SetActive (false);
			} 
			else 
			{
				AmplitudeUIGO_world.SetActive (false);
			}
		}
			
	}
}
