// Stand-in for I2 Localization's manager: the current language, settable by the host or a script,
// and term translations from a table that the host fills (Terms[term][language]).
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string CurrentLanguage { get; set; } = "English";
        public static readonly Dictionary<string, Dictionary<string, string>> Terms = new Dictionary<string, Dictionary<string, string>>();

        static LocalizationManager() { Player.ResetHooks += () => { CurrentLanguage = "English"; Terms.Clear(); }; }

        // null when the term has no translation in the current language.
        public static string GetTermTranslation(string term)
        {
            return Terms.TryGetValue(term, out var byLanguage) && byLanguage.TryGetValue(CurrentLanguage, out string text) ? text : null;
        }
    }
}
