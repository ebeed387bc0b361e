/*
 * Publishes the PlayMaker global floats "Repo 1" onward as result parameters on the handler's
 * first communication module. Each value is shown through a Text on a new scene object, with one
 * decimal, a degree suffix, and French and English names.
 */
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine.UI;
using UnityEngine.Rendering;
using iTS.Abstracts;


public class ExportMeasuresToGP : MonoBehaviour
{
    public void AddMeasuresToCommunicationHandler(int measures, CommunicationManagerHandler handler)
    {
        // The upper bound is exclusive: measures 4 adds Repo 1 to Repo 3.
        for (int i = 1; i < measures; i++)
        {
            float rep = FsmVariables.GlobalVariables.GetFsmFloat("Repo " + i).Value;
            Debug.Log("Value : " + i + " : " + rep);
            GameObject textObject = new GameObject();
            Text text = textObject.AddComponent<Text>();

            text.text = rep.ToString("F1");

            CommunicationParameter parameter = new CommunicationParameter(new DictionaryStringString(), ParameterStatusType.GLOBAL_FSM, ParameterUIComponentType.INPUTFIELD, null, "none", new List<Object> { null, text}, false, AParameter.Type.RESULTPARAMETER, string.Empty, " °", false);
            parameter.Name["French"] = "Mesure " + i;
            parameter.Name["English"] = "Measure " + i;
            handler.CommunicationModules[0].Parameters[parameter.Id] = parameter;
        }
        Debug.Log("Measure added : " + measures);
    }
}
