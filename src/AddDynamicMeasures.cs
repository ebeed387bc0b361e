using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using iTS.Abstracts;

/// <summary>
/// The script that adds dynamic variable to a communication manager handler
/// 
/// The script uses the GlobalVariables from playmaker to define how many parameter to add
/// 
/// <seealso cref="AParameter"/>
/// <seealso cref="CommunicationParameter"/>
/// </summary>
public class AddDynamicMeasures : MonoBehaviour
{
    public AParameter.Type ParameterTypeToAdd = AParameter.Type.GLOBALPARAMETER;

    /// <summary>
    /// Clear the head angle measures from the handler
    /// </summary>
    /// <param name="handler">The communication handler</param>
    public void ClearHeadAnglesIntoHandler(CommunicationManagerHandler handler)
    {
        // Each module's parameters are copied to a list first, so removing entries from the
        // dictionary does not disturb the loop.
        for (int i = 0; i < handler.CommunicationModules.Count; i++)
        {
            CommunicationModule module;

            module = handler.CommunicationModules[i];

            List<CommunicationParameter> parameters = module.Parameters.Values.ToList();
            for (int j = 0; j < parameters.Count; j++)
            {
                CommunicationParameter parameter;

                parameter = parameters[j];

                // We check if the parameter is a measure
                if (parameters[j].Name.ContainsKey("French"))
                {
                    // Only parameters whose French name starts with "Mesure de tête " are removed;
                    // parameters with no French name are kept.
                    if (parameters[j].Name["French"].StartsWith("Mesure de tête "))
                    {
                        module.Parameters.Remove(parameters[j].Id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clear the measures from the handler
    /// </summary>
    /// <param name="handler">The communication handler</param>
    public void ClearMeasuresIntoHandler(CommunicationManagerHandler handler)
    {
        for (int i = 0; i < handler.CommunicationModules.Count; i++)
        {
            CommunicationModule module;

            module = handler.CommunicationModules[i];

            List<CommunicationParameter> parameters = module.Parameters.Values.ToList();
            for (int j = 0; j < parameters.Count; j++)
            {
                CommunicationParameter parameter;

                parameter = parameters[j];

                // We check if the parameter is a measure
                if (parameters[j].Name.ContainsKey("French"))
                {
                    // Matches "Mesure 1" to "Mesure 9…" by checking the character right after
                    // "Mesure ", so the head measures ("Mesure de tête …") and the average
                    // ("Moyenne…") survive. Measures 10 and up also match because their first
                    // digit is 1-9.
                    if (parameters[j].Name["French"].StartsWith("Mesure ")
                        && (parameters[j].Name["French"].Substring(7)[0] >= '1'
                        && parameters[j].Name["French"].Substring(7)[0] <= '9'))
                    {
                        module.Parameters.Remove(parameters[j].Id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the measures to the EnvironmentHandler.
    /// </summary>
    /// <param name="handler">The EnvironmentHandler</param>
    public void AddMeasuresToHandler(EnvironmentHandler handler)
    {
        AddMeasuresToHandler(handler.GetHandlerToRefresh());
    }

    /// <summary>
    /// Adds the measures to the CommunicationManagerHandler.
    /// </summary>
    /// <param name="handler">The CommunicationManagerHandler</param>
    public void AddMeasuresToHandler(CommunicationManagerHandler handler)
    {
        // Old measures are removed before adding, so calling this again does not leave stale
        // entries when the measure count shrinks.
        ClearMeasuresIntoHandler(handler);
        // The hidden Texts of the measures just cleared go with them.
        foreach (Transform child in transform) if (child.name == "tmp_measure") Destroy(child.gameObject);

        for (int i = 0; i < handler.CommunicationModules.Count; i++)
        {
            // The count is read from the PlayMaker global "Nombre de Mesure"; zero or less adds no
            // measures.
            int nMeasure = FsmVariables.GlobalVariables.GetFsmInt("Nombre de Mesure").Value;

            CommunicationModule module;
            module = handler.CommunicationModules[i];

            for (int j = 0; j < nMeasure; j++)
            {
                // Each measure gets a hidden Text under this object to hold its formatted value.
                GameObject tmp = new GameObject("tmp_measure");
                tmp.transform.SetParent(transform);

                Text text = tmp.AddComponent<Text>();

                // IN parameters bind to "VVS_Angle_N"; other types bind to "Mesure N float". For
                // example, j = 0 gives "VVS_Angle_1" or "Mesure 1 float".
                string targetVariable = (ParameterTypeToAdd == AParameter.Type.INPARAMETER ? "VVS_Angle_" : "Mesure ") + (j + 1) + ((ParameterTypeToAdd == AParameter.Type.INPARAMETER ? string.Empty : " float"));

                if (text == null)
                {
                    Debug.LogError("Can't create text component", gameObject);
                }

                // The value is shown with one decimal, so 12.34 becomes "12.3".
                text.text = FsmVariables.GlobalVariables.GetFsmFloat(targetVariable).Value.ToString("F1");

                CommunicationParameter p = new CommunicationParameter(new DictionaryStringString(), ParameterStatusType.GLOBAL_FSM, ParameterUIComponentType.INPUTFIELD, null, targetVariable, new List<UnityEngine.Object>() { null, text }, false, ParameterTypeToAdd, string.Empty, " °", false);

                // These names are what ClearMeasuresIntoHandler matches on; renaming them breaks
                // the clear step.
                p.Name["French"] = "Mesure " + (j + 1);
                p.Name["English"] = "Measure " + (j + 1);

                // The parameter is keyed by its Id, so a parameter with the same Id replaces the
                // old one.
                module.Parameters[p.Id] = p;
            }
        }

    }

    /// <summary>
    /// Adds the head angle measures to the EnvironmentHandler
    /// </summary>
    /// <param name="handler">The EnvironmentHandler</param>
    public void AddHeadAnglesToHandler(EnvironmentHandler handler)
    {
        AddHeadAnglesToHandler(handler.GetHandlerToRefresh());
    }

    /// <summary>
    /// Adds the head angle measures to the CommunicationManagerHandler
    /// </summary>
    /// <param name="handler">The CommunicationManagerHandler</param>
    public void AddHeadAnglesToHandler(CommunicationManagerHandler handler)
    {
        // Removing by French prefix also removes any earlier head measures before they are
        // rebuilt.
        ClearHeadAnglesIntoHandler(handler);
        foreach (Transform child in transform) if (child.name == "tmp_headmeasure") Destroy(child.gameObject);

        for (int i = 0; i < handler.CommunicationModules.Count; i++)
        {
            int nMeasure = FsmVariables.GlobalVariables.GetFsmInt("Nombre de Mesure").Value;

            CommunicationModule module;
            module = handler.CommunicationModules[i];

            float headAverage = 0.0f;
            for (int j = 0; j < nMeasure; j++)
            {
                GameObject tmp = new GameObject("tmp_headmeasure");
                tmp.transform.SetParent(transform);

                Text text = tmp.AddComponent<Text>();

                string targetVariable = "Head " + (j + 1);

                if (text == null)
                {
                    Debug.LogError("Can't create text component", gameObject);
                }

                text.text = FsmVariables.GlobalVariables.GetFsmFloat(targetVariable).Value.ToString("F1");

                CommunicationParameter p = new CommunicationParameter(new DictionaryStringString(), ParameterStatusType.GLOBAL_FSM, ParameterUIComponentType.INPUTFIELD, null, targetVariable, new List<UnityEngine.Object>() { null, text }, false, ParameterTypeToAdd, string.Empty, " °", false);

                // The prefix "Mesure de tête " is the key ClearHeadAnglesIntoHandler matches on.
                p.Name["French"] = "Mesure de tête " + (j + 1);
                p.Name["English"] = "Head angle " + (j + 1);

                module.Parameters[p.Id] = p;

                // The sum reads the same "Head N" global that was just displayed.
                headAverage += FsmVariables.GlobalVariables.GetFsmFloat("Head " + (j + 1)).Value;
            }

            // With no measure the average stays 0. For example, heads 10, 20 and 30 give an
            // average of 20.
            if (nMeasure > 0)
            {
                headAverage /= nMeasure;
            }

            // The average is written back to PlayMaker so the average parameter below, bound to
            // "HeadAngleAverage", reads the fresh value.
            FsmVariables.GlobalVariables.GetFsmFloat("HeadAngleAverage").Value = headAverage;

            // Its name starts with "Moyenne", so neither clear method removes it; re-adding only
            // replaces it if the Id matches.
            CommunicationParameter parameterHeadAverage = new CommunicationParameter(
                    new DictionaryStringString(),
                    ParameterStatusType.GLOBAL_FSM,
                    ParameterUIComponentType.INPUTFIELD,
                    null,
                    "HeadAngleAverage",
                    new List<UnityEngine.Object>() { },
                    true,
                    ParameterTypeToAdd,
                    string.Empty,
                    "°", false);

            parameterHeadAverage.Name["French"] = "Moyenne des angles de tête";
            parameterHeadAverage.Name["English"] = "Head angles average";

            module.Parameters[parameterHeadAverage.Id] = parameterHeadAverage;
        }

    }
}
