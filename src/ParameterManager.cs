using System.Collections.Generic;
using iTS.Abstracts;

/// <summary>
/// Holds the parameters of a step, a submodule or a GP file, by key.
/// </summary>
public class ParameterManager
{
    public Dictionary<string, AParameter> Parameters = new Dictionary<string, AParameter>();

    public void AddParameter(string key, AParameter value)
    {
        Parameters[key] = value;
    }

    /// <summary>
    /// A manager holding a Clone of every parameter, under the same keys.
    /// </summary>
    public ParameterManager Clone()
    {
        ParameterManager clone = new ParameterManager();
        foreach (KeyValuePair<string, AParameter> entry in Parameters)
        {
            clone.AddParameter(entry.Key, entry.Value.Clone());
        }
        return clone;
    }
}
