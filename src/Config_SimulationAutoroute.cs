/*
 * Holds the simulation settings that the other components find by the object name
 * Config_SimulationAutoroute and read every frame. Awake keeps the first instance across scene
 * loads and destroys later copies.
 */
using UnityEngine;

public class Config_SimulationAutoroute : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and static, so it outlives scene changes and marks any later copy as
	/// a duplicate.
	/// </summary>
	private static Config_SimulationAutoroute _thisInstance = null;
	/// <summary>
	/// Values of controllerType: joypad, wheelSim (the "_T500" axes), wheel ("Horizontal_458v2").
	/// </summary>
	public static class SimulationControllerType
	{
		public const int joypad = 0;
		public const int wheelSim = 1;
		public const int wheel = 2;
	}
	public bool enableTunnels = false;
	[Range(0, 4)]
	public int tunnelDefilementSpeed = 0;
	[Range(0, 2)]
	public int weatherIndex = 0;
	/// <summary>
	/// Written by CM_SkyDome with the weather actually shown, which can differ from weatherIndex
	/// while the weather cycle runs.
	/// </summary>
	public int weatherIndex_real = 0;
	public bool weatherRotation = false;

	public bool timeRotation = false;
	[Range(-2f, 2f)]
	public float hauteurVolant = 0;
	[Range(0, 4)]
	public float eloignementVolant = 0;
	
	public Gender avatarGender;
	[Range(0, 1)]
	public int spawn = 0;
	public bool simulationMode = true;
	[Range(0, 50)]
	public int vehiculesDensity = 50;
	public float weatherRotationDurationInMinutes = 10f;
	[Range(0, 23)]
	public int timeHour = 12;
	public float timeRotationDurationInMinutes = 10f;
	/// <summary>
	/// 0 means no limit. CM_SpeedLimit turns this value into Rigidbody drag.
	/// </summary>
	public int clientSpeedLimitation = 150;
	public bool[] constructionConeLaneEnable = new bool[4];
	public int constructionConeSpawningSpeed = 1;
	[Range(0, 5)]
	public float tailleVolant = 3f;
	[Range(0, 1)]
	public float minimapZoom = 0.1f;
	public bool avatar = true;
	public int qualityLevel = -1;
	[Range(0, 2)]
	public int controllerType = 1;
	[Range(0, 1)]
	public float volumeSonore = 1f;


	void Awake()
	{
		if (_thisInstance == null)
		{
			_thisInstance = this;
		}
		else
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);

	}

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
