// Stand-in for the attributes that PlayMaker's action inspector reads.
using System;

namespace HutongGames.PlayMaker
{
    public enum UIHint { Description, Variable, FsmBool }

    /// <summary>
    /// These constructors drop their arguments, whereas PlayMaker's attributes keep them for its
    /// action inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute { public ActionCategoryAttribute(string category) { } }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute { public UIHintAttribute(UIHint hint) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TitleAttribute : Attribute { public TitleAttribute(string text) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionSectionAttribute : Attribute { public ActionSectionAttribute(string section) { } }
}
