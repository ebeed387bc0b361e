/*
 * Refreshes input files for whichever of four assigned panels is active in the hierarchy, through
 * each panel's named child handler. For three of them it then calls the matching setup method on
 * ApplyParameterWhenCibleVrLoaded on this object; the tracking panel only refreshes. Panels that
 * are unassigned or inactive are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadNextScene : MonoBehaviour {

	public GameObject ParametrageSeance;
	public GameObject Amplitude;
	public GameObject RepositionnementCephalique;
	public GameObject TrackingCible;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OpenCibleVrScene()
	{
		// AMPLITUDE
		if(Amplitude != null && Amplitude.activeInHierarchy)
		{
			Amplitude.transform.Find("InputAmplitudeCommunicationManagerHandler").GetComponent<CommunicationManagerHandler>().RefreshInputFile();
			GetComponent<ApplyParameterWhenCibleVrLoaded>().AmplitudeVR();
		}

		// PARAMETRAGE SEANCE
		if(ParametrageSeance != null && ParametrageSeance.activeInHierarchy)
		{
			Dropdown dropdownMovement = ParametrageSeance.transform.Find("MouvementDropdown").GetComponent<Dropdown>();
			// The child name comes from the dropdown index, so index 2 looks up
			// "InputCibleVR2CommunicationManagerHandler". Every movement option therefore needs a
			// child with that name.
			ParametrageSeance.transform.Find("InputCibleVR"+dropdownMovement.value.ToString()+"CommunicationManagerHandler").GetComponent<CommunicationManagerHandler>().RefreshInputFile();
			GetComponent<ApplyParameterWhenCibleVrLoaded>().SceneCibleVR();
		}

		// REPOSITIONNEMENT CEPHALIQUE
		if(RepositionnementCephalique != null && RepositionnementCephalique.activeInHierarchy)
		{
			RepositionnementCephalique.transform.Find("InputRepositionnementCephaliqueCommunicationManagerHandler").GetComponent<CommunicationManagerHandler>().RefreshInputFile();
			GetComponent<ApplyParameterWhenCibleVrLoaded>().RepositionnementcephaliqueVR();
		}

		// TRACKING CIBLE
		if(TrackingCible != null && TrackingCible.activeInHierarchy)
		{
			TrackingCible.transform.Find("InputTrackingCibleCommunicationManagerHandler").GetComponent<CommunicationManagerHandler>().RefreshInputFile();
		}
	}
}
