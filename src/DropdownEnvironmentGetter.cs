/*
 * Fills this object's dropdown from the session input file at startup. Start loads Input.json from
 * the folder above Application.dataPath and finds the first enumerated parameter flagged
 * IsDirector whose content is a JSON object. It reads that parameter as a DropdownInfo and copies
 * its options and selected index into a legacy Dropdown or, failing that, a TMP_Dropdown. Nothing
 * changes if the import returns null or no parameter matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using HutongGames.PlayMaker;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using iTS.Abstracts;

public class DropdownEnvironmentGetter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        //importInput
        CommunicationSettings input = CommunicationManager.ImportClass(Application.dataPath + "/../Input.json", typeof(CommunicationSettings), false) as CommunicationSettings;

        if (input != null)
        {
            Dictionary<string, AParameter> parameters = input.Settings.SessionParametersManager.ParameterManager.Parameters;

            foreach (KeyValuePair<string, AParameter> parameter in parameters)
            {
                // Only the first such parameter is used; the loop ends after it even if this
                // object has neither dropdown component.
                if (parameter.Value.IsDirector && parameter.Value.Content is JObject)
                {
                    JObject o = parameter.Value.Content as JObject;
                    if (o != null)
                    {
                        DropdownInfo dropdown = o.ToObject<DropdownInfo>();

                        Dropdown toSet = gameObject.GetComponent<Dropdown>();

                        TMP_Dropdown toSetBis = gameObject.GetComponent<TMP_Dropdown>();
			// The legacy Dropdown is used when both components are present.
			if (toSet != null)
                        {
                            toSet.options.Clear();
                            // The options replace, rather than extend, any that were set in the
                            // editor.
                            for (int k = 0; k < dropdown.Options.Count; k++)
                            {
                                toSet.options.Add(new Dropdown.OptionData(dropdown.Options[k]));
                            }

                            // Assigned after the options are rebuilt so the index refers to the
                            // new list; an unchanged index refreshes no caption by itself.
                            toSet.value = dropdown.IndexSelected;
                            toSet.RefreshShownValue();
                        }
                        else if(toSetBis != null)
                        {
                            toSetBis.options.Clear();
                            for (int k = 0; k < dropdown.Options.Count; k++)
                            {
                                toSetBis.options.Add(new TMP_Dropdown.OptionData(dropdown.Options[k]));
                            }

                            toSetBis.value = dropdown.IndexSelected;
                            toSetBis.RefreshShownValue();
                        }

                        break;
                    }
                }
            }
        }
    }
}
