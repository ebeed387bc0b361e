/*
 * Each frame, passes the forward direction of the specular light transform to the shared water
 * material as _WorldLightDir, in edit mode as well as play mode.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.Water
{
	[RequireComponent(typeof(WaterBase))]
	[ExecuteInEditMode]
	public class SpecularLighting : MonoBehaviour
    {
		public void Start()
        {
			this.m_WaterBase = (WaterBase)this.gameObject.GetComponent(typeof(WaterBase));
		}

		public void Update()
        {
			// m_WaterBase is not serialized, so it can be null when Start has not run, and Update
			// fetches it again.
			if (!this.m_WaterBase)
            {
				this.m_WaterBase = (WaterBase)this.gameObject.GetComponent(typeof(WaterBase));
            }

			// Nothing is written until both a light and a shared material exist.
			if (this.specularLight && this.m_WaterBase.sharedMaterial)
            {
				this.m_WaterBase.sharedMaterial.SetVector("_WorldLightDir", this.specularLight.transform.forward);
			}
		}

		public Transform specularLight;

		[NonSerialized]
		private WaterBase m_WaterBase;
	}
}
