/*
 * On start, hands the assigned communication handler to the dynamic-measures component so it can
 * add its measures, but only when both references are set.
 */
using UnityEngine;
using ITSToolPackage;

public class VVSMeasuresGetter : MonoBehaviour 
{
	public AddDynamicMeasures DynamicMeasuresInstance ;
	public CommunicationManagerHandler HandlerInstance ;
	
	// Use this for initialization
	void Start () 
	{
		if(DynamicMeasuresInstance != null && HandlerInstance != null)
		{
			DynamicMeasuresInstance.AddMeasuresToHandler(HandlerInstance);
		}

		Debug.Log("<color=#88000>AddMeasuresToHandler : Added</color>");
	}
	

}
