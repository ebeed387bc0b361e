/*
 * Sets this object's RawImage texture each frame from simulation settings read from the object
 * named Config_SimulationAutoroute. With tunnels off, hour and weather pick one of six day or
 * night textures. With tunnels on, scrolling speed picks one of two tunnel textures. The cars
 * overlay shows only when vehicle density is positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Preview : MonoBehaviour {

	Config_SimulationAutoroute config;
	private Texture image;
	public Texture Day_Sun;
	public Texture Day_Cloud;
	public Texture Day_Rain;
	public Texture Night_Sun;
	public Texture Night_Cloud;
	public Texture Night_Rain;
	public Texture Tunnel;
	public Texture TunnelDef;
	public RawImage Cars;

	// Use this for initialization
	void Start ()
	{
		GameObject goConfig_SimulationAutoroute  = GameObject.Find("Config_SimulationAutoroute");
		if (goConfig_SimulationAutoroute != null)
		{
			config = goConfig_SimulationAutoroute.GetComponent<Config_SimulationAutoroute>();
		}
		
		image = this.GetComponent<RawImage>().texture;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Day covers hours strictly between 8 and 19, so an hour of 8 or 19 counts as night.
		bool isDay = config.timeHour > 8 && config.timeHour < 19;

		if(config.enableTunnels == false)
		{
			// A weather index outside 0 to 2 matches no branch, and the previous texture stays.
			if(isDay && config.weatherIndex == 0)
			{
				this.GetComponent<RawImage>().texture = Day_Sun;
			}

			if(isDay && config.weatherIndex == 1)
			{
				this.GetComponent<RawImage>().texture = Day_Cloud;
			}
			
			if(isDay && config.weatherIndex == 2)
			{
				this.GetComponent<RawImage>().texture = Day_Rain;
			}
			if(!isDay && config.weatherIndex == 0)
			{
				this.GetComponent<RawImage>().texture = Night_Sun;
			}
			
			if(!isDay && config.weatherIndex == 1)
			{
				this.GetComponent<RawImage>().texture = Night_Cloud;
			}
			
			if(!isDay && config.weatherIndex == 2)
			{
				this.GetComponent<RawImage>().texture = Night_Rain;
			}
		}
		else
		{
			// Any positive scrolling speed selects the moving-tunnel texture. Zero or a negative
			// speed selects the still one.
			if(config.tunnelDefilementSpeed > 0)
			{
				this.GetComponent<RawImage>().texture = TunnelDef;
			}
			else
			{
				this.GetComponent<RawImage>().texture = Tunnel;
			}
		}
		Cars.enabled = (config.vehiculesDensity > 0);
	}
}
