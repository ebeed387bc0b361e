// Stand-in for PlayMaker's variables: named FSM variables and the stores that hold them, the global
// one (FsmVariables.GlobalVariables) and each FSM's own; the host declares them with Declare.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class NamedVariable
    {
        public string Name { get; set; }
        public bool UseVariable { get; set; }
        // A field meant to use a variable that names none.
        public bool IsNone { get { return UseVariable && string.IsNullOrEmpty(Name); } }
    }

    public class FsmInt : NamedVariable { public int Value { get; set; } }

    public class FsmFloat : NamedVariable { public float Value { get; set; } }

    public class FsmBool : NamedVariable { public bool Value { get; set; } }

    public class FsmString : NamedVariable
    {
        public string Value { get; set; } = "";
        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
    }

    public class FsmVariables
    {
        static FsmVariables() { Player.ResetHooks += () => GlobalVariables.m_variables.Clear(); }

        public static FsmVariables GlobalVariables { get; } = new FsmVariables();

        readonly Dictionary<string, NamedVariable> m_variables = new Dictionary<string, NamedVariable>();

        // Host: declares a variable of the value's type (int, float, bool or string).
        public NamedVariable Declare(string name, object value)
        {
            NamedVariable v = value is int i ? new FsmInt { Value = i } : value is bool b ? new FsmBool { Value = b }
                : value is string s ? new FsmString { Value = s } : (NamedVariable)new FsmFloat { Value = System.Convert.ToSingle(value) };
            v.Name = name;
            return m_variables[name] = v;
        }

        T Find<T>(string name) where T : NamedVariable { return m_variables.TryGetValue(name, out NamedVariable v) ? v as T : null; }

        public FsmInt FindFsmInt(string name) { return Find<FsmInt>(name); }
        public FsmBool FindFsmBool(string name) { return Find<FsmBool>(name); }

        // An undeclared name gives a detached variable worth 0.
        public FsmInt GetFsmInt(string name) { return Find<FsmInt>(name) ?? new FsmInt { Name = name }; }
        public FsmFloat GetFsmFloat(string name) { return Find<FsmFloat>(name) ?? new FsmFloat { Name = name }; }
    }
}
