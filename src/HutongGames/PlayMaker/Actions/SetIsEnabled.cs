/*
 * Writes the Enable flag into XRSettings.enabled, turning VR output on or off. With EveryFrame
 * set, it writes the flag on every frame, overriding changes made elsewhere.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.XR;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ugs - VR (Virtual Reality)")]
	[Tooltip("Globally Enables VR for the application. When enabled, VR output is automatically mirrored to the main display. The main window is still controlled by Screen and related APIs.")]
	public class SetIsEnabled : FsmStateAction
	{
		public bool Enable;

		public bool EveryFrame;

		public override void Reset()
		{
			EveryFrame = false;
			// Enable defaults to false, so a freshly reset action switches VR off unless changed.
			Enable = false;
		}

		public override void OnEnter()
		{
			this.DoSetIsEnabled();

			if (!this.EveryFrame)
			{
				base.Finish();
			}
		}

		public override void OnUpdate()
		{
			this.DoSetIsEnabled();
		}

		private void DoSetIsEnabled()
		{
			XRSettings.enabled = Enable;
		}
	}
}
