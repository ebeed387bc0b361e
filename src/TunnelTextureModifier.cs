/*
 * Sets a material's _MainTex to one of an array of textures, chosen by the config's
 * tunnelDefilementSpeed, at start and whenever that value changes. indexPrec remembers the last
 * applied value, so the texture is set only on a change.
 */
using UnityEngine;

public class TunnelTextureModifier : MonoBehaviour
{
    public Texture[] textures;
    private int indexPrec = 0;
	private Config_SimulationAutoroute config_SimulationAutoroute;
	public Material mat;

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
        changeTexture();
    }

    // Update is called once per frame
    void Update()
    {
		if(config_SimulationAutoroute == null)
		{
			Debug.LogError("Can't find config GameObject");
			return;
		}
		// Reglages writes tunnelDefilementSpeed from its slider every frame, so a slider change
		// takes effect here on the next comparison.
		if (indexPrec != config_SimulationAutoroute.tunnelDefilementSpeed)
        {
            changeTexture();
        }
    }

    private void changeTexture()
    {
        indexPrec = config_SimulationAutoroute.tunnelDefilementSpeed;
		if(textures.Length > 0)
			mat.SetTexture("_MainTex", textures[config_SimulationAutoroute.tunnelDefilementSpeed % textures.Length]);
	}
}
