/*
 * Holds the board and sensor dimensions that KFORCE_Manager reads through its static Settings
 * reference to place both boards on one shared axis.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using static LorreNix.KFORCEPackage.KFORCE_Listener;

namespace LorreNix.KFORCEPackage
{
	public class KFORCE_Settings : MonoBehaviour
	{
		public float SensorDistanceHorizontal = 125;
		public float SensorDistanceVertical = 237;

		public float PlatformSizeHorizontal = 165;
		public float PlatformSizeVertical = 325;

		public float PlatformSpace = 100;
	}
}
