using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using iTS.Abstracts;
using iTS.Device;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A group of parameters exchanged with the GP, keyed by parameter Id.
/// </summary>
[Serializable]
public class CommunicationModule
{
    public Dictionary<string, CommunicationParameter> Parameters = new Dictionary<string, CommunicationParameter>();
}

/// <summary>
/// Links a scene's parameters to the GP's files, beside the data folder: the input file sets them,
/// the output file receives the results.
/// </summary>
public class CommunicationManagerHandler : MonoBehaviour
{
    public List<CommunicationModule> CommunicationModules;
    public string InputFileName = "Input.json";
    public string OutputFileName = "Output.json";

    /// <summary>
    /// Each parameter of the input file that a module holds (same Id), unless read only, takes the
    /// file's value into its variable. A missing or malformed file changes nothing.
    /// </summary>
    public void RefreshInputFile()
    {
        CommunicationSettings input = CommunicationManager.ImportClass(Application.dataPath + "/../" + InputFileName, typeof(CommunicationSettings), true) as CommunicationSettings;
        if (input == null)
        {
            return;
        }

        foreach (AParameter received in input.Settings.SessionParametersManager.ParameterManager.Parameters.Values)
        {
            foreach (CommunicationModule module in CommunicationModules)
            {
                CommunicationParameter parameter;
                if (module.Parameters.TryGetValue(received.Id, out parameter) && !parameter.ReadOnly)
                {
                    parameter.Value = Convert.ToString(received.Content, CultureInfo.InvariantCulture);
                }
            }
        }
    }

    /// <summary>
    /// Writes the result parameters of every module, with their names, suffix and current value,
    /// to the output file, in the input file's form.
    /// </summary>
    public void RefreshOutputFile()
    {
        ParameterManager results = new ParameterManager();
        foreach (CommunicationModule module in CommunicationModules)
        {
            foreach (CommunicationParameter parameter in module.Parameters.Values)
            {
                if ((parameter.ParamType & AParameter.Type.RESULTPARAMETER) != 0)
                {
                    AParameter result = parameter.Clone();
                    result.Content = parameter.Value;
                    results.AddParameter(result.Id, result);
                }
            }
        }

        CommunicationSettings output = new CommunicationSettings { Settings = new DeviceSettings { SessionParametersManager = new ASubmodule("Results", results) } };
        File.WriteAllText(Application.dataPath + "/../" + OutputFileName, JsonConvert.SerializeObject(output, Formatting.Indented));
    }
}
