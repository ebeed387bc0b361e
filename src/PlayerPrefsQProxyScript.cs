/*
 * Component that can keep its GameObject across scene loads and flushes
 * PlayerPrefsQMod.PlayerPrefs when the application quits.
 */
using UnityEngine;

public class PlayerPrefsQProxyScript : MonoBehaviour {
    public bool dontDestroyOnLoad = true;
	// Use this for initialization
	public void Awake () {
		if(dontDestroyOnLoad)
		{
			DontDestroyOnLoad(this.gameObject);
		}
	}
    
    public void OnApplicationQuit()
    {
        PlayerPrefsQMod.PlayerPrefs.Flush();
    }
}
