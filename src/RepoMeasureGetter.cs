/*
 * Adds measurement parameters to every communication module of a handler. For each module it
 * creates one input-field parameter per measurement, bound to the global FSM variables "Repo 1",
 * "Repo 2" and so on. Each parameter gets French and English display names and a degree suffix.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using UnityEngine;
using iTS.Abstracts;

public class RepoMeasureGetter : MonoBehaviour
{
    public AParameter.Type ParameterTypeToAdd = AParameter.Type.GETPARAMETER;

    public void AddMeasureToHandler(CommunicationManagerHandler handler)
    {
        // Set before the loops, so every parameter built here is a result parameter, and the field
        // keeps this value after the call.
        ParameterTypeToAdd = AParameter.Type.RESULTPARAMETER;

        for (int numberModule = 0; numberModule < handler.CommunicationModules.Count; numberModule++)
        {
            // Re-read from the global PlayMaker int for each module; at zero or below, the inner
            // loop adds nothing to that module.
            int repoMeasureNumber = FsmVariables.GlobalVariables.GetFsmInt("measureNumber").Value;
            CommunicationModule module = handler.CommunicationModules[numberModule];

            for (int numberMeasure = 0; numberMeasure < repoMeasureNumber; numberMeasure++)
            {
                CommunicationParameter parameter = new CommunicationParameter(
                   new DictionaryStringString(), // Name override
                   ParameterStatusType.GLOBAL_FSM, // Status
                   ParameterUIComponentType.INPUTFIELD, // UI component type
                   null, // FSM override
                   "Repo " + (numberMeasure + 1), // Global var
                   new List<Object>(), // List of UI
                   false, // Read Only
                   ParameterTypeToAdd, // Parameter Type
                   "", // Value string
                   "", // Value string location
                   false // Advanced (hidden)
                    );

                parameter.Name["French"] = "Mesure " + (numberMeasure + 1);
                parameter.Name["English"] = "Measure " + (numberMeasure + 1);
                // Stored under the parameter's Id key in the module's parameter collection.
                module.Parameters[parameter.Id] = parameter;
                parameter.Suffix = " °";

            }
        }

    }
}
