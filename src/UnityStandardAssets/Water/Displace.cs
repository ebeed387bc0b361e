/*
 * Switches the global water vertex-displacement shader keywords on or off to follow this
 * component's enabled state. Awake applies the current state at load, and the Unity enable and
 * disable callbacks keep it in step afterwards.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(WaterBase))]
	public class Displace : MonoBehaviour
    {
		public void Awake()
        {
			// Calling the handlers directly makes the keywords match the enabled state even when
			// disabled, where OnEnable would not run.
			if (enabled)
            {
				OnEnable();
            }
			else
            {
				OnDisable();
			}
		}

		public void OnEnable()
        {
			// Keywords are global, so this affects every shader that uses them, not just this
			// object.
			Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
			Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
		}

		public void OnDisable()
        {
			Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
			Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
		}
    }
}
