using System.Collections.Generic;
using System.Globalization;
using HutongGames.PlayMaker;
using iTS.Abstracts;
using UnityEngine.UI;

/// <summary>
/// Names by language code, as a parameter's name override.
/// </summary>
public class DictionaryStringString : Dictionary<string, string> { }

/// <summary>
/// Where a parameter's value lives.
/// </summary>
public enum ParameterStatusType
{
    GLOBAL_FSM = 2
}

/// <summary>
/// The UI component that edits a parameter (UI index 0).
/// </summary>
public enum ParameterUIComponentType
{
    INPUTFIELD = 1
}

/// <summary>
/// A parameter exchanged with the GP, bound to a PlayMaker variable or, with the variable "none",
/// to the Text at UI index 1.
/// </summary>
public class CommunicationParameter : AParameter
{
    public ParameterStatusType Status;
    public ParameterUIComponentType UIComponentType;
    public PlayMakerFSM FsmOverride;
    public string GlobalVariable;
    public List<UnityEngine.Object> UIComponents;
    public bool ReadOnly;

    public CommunicationParameter(DictionaryStringString name, ParameterStatusType status, ParameterUIComponentType uiComponentType, PlayMakerFSM fsmOverride, string globalVariable, List<UnityEngine.Object> uiComponents, bool readOnly, Type paramType, string value, string suffix, bool advanced)
        : base(name, value, !advanced, paramType, suffix)
    {
        Status = status;
        UIComponentType = uiComponentType;
        FsmOverride = fsmOverride;
        GlobalVariable = globalVariable;
        UIComponents = uiComponents;
        ReadOnly = readOnly;
    }

    /// <summary>
    /// The value as invariant text, read from or written to the variable of the FSM override, else
    /// the global one, an int or else a float (a name not declared reads 0 and takes nothing).
    /// </summary>
    public string Value
    {
        get
        {
            if (GlobalVariable == "none") return ((Text)UIComponents[1]).text;
            FsmVariables variables = Variables;
            FsmInt i = variables.FindFsmInt(GlobalVariable);
            if (i != null) return i.Value.ToString(CultureInfo.InvariantCulture);
            return variables.GetFsmFloat(GlobalVariable).Value.ToString(CultureInfo.InvariantCulture);
        }
        set
        {
            if (GlobalVariable == "none") { ((Text)UIComponents[1]).text = value; return; }
            FsmVariables variables = Variables;
            FsmInt i = variables.FindFsmInt(GlobalVariable);
            if (i != null) i.Value = int.Parse(value, CultureInfo.InvariantCulture);
            else variables.GetFsmFloat(GlobalVariable).Value = float.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    FsmVariables Variables { get { return FsmOverride != null ? FsmOverride.FsmVariables : FsmVariables.GlobalVariables; } }
}
