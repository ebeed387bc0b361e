/*
 * Fills a dropdown with Unity's quality level names and picks a recommended level from the
 * graphics device name. The chosen level goes both to QualitySettings and to the shared
 * Config_SimulationAutoroute object, which Start looks up by name. If that lookup fails, Start
 * logs an error and leaves the dropdown unfilled. A stored qualityLevel of -1 selects the
 * recommended level; any other value is restored and the toggle is switched on. Update rewrites
 * the warning text every frame in French or English.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using VacuumShaders.CurvedWorld;

public class QualitySettingsManager : MonoBehaviour 
{
	public Toggle QualityToggle;
	public Dropdown QualitySettingsChoice;
	public Text QualitySettingsText;
	private Config_SimulationAutoroute config_SimulationAutoroute;
	private static Dictionary<string, int> ng;
	private string cg_name = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
		GameObject config = GameObject.Find("Config_SimulationAutoroute");
		if(config != null)
		{
			config_SimulationAutoroute = config.GetComponent<Config_SimulationAutoroute>();
		}
		if(config_SimulationAutoroute == null)
		{
			Debug.LogError("Can't find config GameObject");
			return;
		}	

		int qual  = config_SimulationAutoroute.qualityLevel;

		QualitySettingsChoice.ClearOptions();
		List<string> options = new List<string>();

		foreach(string name in QualitySettings.names)
		{
			options.Add(name);
		}

		QualitySettingsChoice.AddOptions(options);

		// The French text is set first and replaced just below whenever the current language is
		// not "French".
		QualitySettingsText.text = "Attention:\nLes paramètres graphiques affectent fortement les performances.\nParametre recommandé : " + GetRecommendedSettingsName();
		QualitySettingsChoice.value = GetRecommendedSettingsIndex();

		string lg = I2.Loc.LocalizationManager.CurrentLanguage;

        if (lg != "French") {
            QualitySettingsText.text = "Warning:\nGraphics settings may affect performance.\nRecommended setting : " + GetRecommendedSettingsName();
        }
		if (qual == -1) {
			QualitySettingsChoice.value = GetRecommendedSettingsIndex();
			Debug.Log("Auto");
		} else{
			QualitySettingsChoice.value = qual;
	    	Debug.Log("Manual " + config_SimulationAutoroute.qualityLevel);
			QualityToggle.isOn = true;
		}
        // Applies the dropdown value at once so QualitySettings and the config agree with the UI
        // from the first frame.
        SetSettingsFromDropdown();
    }

    // Update is called once per frame
    void Update()
    {	
		string lg = I2.Loc.LocalizationManager.CurrentLanguage;
		if(lg != "French")
        {
            QualitySettingsText.text = "Warning:\nGraphics settings may affect performance.\nRecommended setting : " + GetRecommendedSettingsName();
            
        }
        else{
            QualitySettingsText.text = "Attention:\nLes paramètres graphiques affectent fortement les performances.\nParametre recommandé : " + GetRecommendedSettingsName();
        }
		
    }

    private string GetCGDeviceName()
    {
        return SystemInfo.graphicsDeviceName;
    }

	// TOP 10 FROM HIGH END TO OLDEST (NO TEST)
	private int GetRecommendedSettingsIndex()
	{
		string CGName = GetCGDeviceName();
		// STARTING SWITCH
		switch (CGName.Length < "NVIDIA GeForce GTX XXX".Length ? CGName : CGName.Substring (0, "NVIDIA GeForce GTX XXX".Length))
			{
                case "NVIDIA GeForce GTX 108" : // TOP BENCH
                    return QualitySettings.names.Length - 1;
                case "NVIDIA GeForce GTX 107" : // EPIC BENCH
                    return QualitySettings.names.Length - 1;
                case "NVIDIA GeForce GTX 106" : // GTX 1060
                    return QualitySettings.names.Length - 2;
                case "NVIDIA GeForce GTX 980" : // TOP 980 SERIE
                    return QualitySettings.names.Length - 2;
                case "NVIDIA GeForce GTX 105" : // GTX 1050
                    return QualitySettings.names.Length - 3;
                case "NVIDIA GeForce GTX 970" : // TOP 970 SERIE
                    return QualitySettings.names.Length - 3;
                case "NVIDIA GeForce GTX 960" : // GTX 960
                    return QualitySettings.names.Length - 3;
            }
		// FINISHING SWITCH
        return QualitySettings.names.Length - 2;
	}

    private string GetRecommendedSettingsName()
    {
        return QualitySettings.names[GetRecommendedSettingsIndex()];
    }

    private void SetToRecommendedSettings()
    {
        QualitySettings.SetQualityLevel(GetRecommendedSettingsIndex());
    }

    public void Reset() {
		// Resets to the recommended index only while the dropdown is not interactable; whether the
		// level is then applied depends on what listens to the dropdown.
		if(!QualitySettingsChoice.interactable)
			QualitySettingsChoice.value = GetRecommendedSettingsIndex();
	}

    /// <summary>
    /// Applies the dropdown's current index as the quality level and records it in the config.
    /// </summary>
    public void SetSettingsFromDropdown() {
		SetSettings(QualitySettingsChoice.value);
    }

	private void SetSettings(int index) {
		QualitySettings.SetQualityLevel(index);
		// Storing the index lets the next Start restore it through the manual branch.
		config_SimulationAutoroute.qualityLevel = index;
	}
  
}
