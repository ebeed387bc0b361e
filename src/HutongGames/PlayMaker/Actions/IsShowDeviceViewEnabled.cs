/*
 * Sends Enabled or Disabled depending on whether the device view is mirrored to the main display.
 * The check runs once on entry, or every frame while EveryFrame is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.XR;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ugs - VR (Virtual Reality)")]
	[Tooltip("Checks whether what is shown on device is enabled to show on the main display, if possible.")]
	public class IsShowDeviceViewEnabled : FsmStateAction
	{
		public bool EveryFrame;

		public FsmEvent Enabled;

		public FsmEvent Disabled;

		public override void Reset()
		{
			EveryFrame = false;
			Enabled = null;
			Disabled = null;
		}

		public override void OnEnter()
		{
			this.DoIsShowDeviceViewEnabled();

			if (!this.EveryFrame)
			{
				base.Finish();
			}
		}

		public override void OnUpdate()
		{
			this.DoIsShowDeviceViewEnabled();
		}

		private void DoIsShowDeviceViewEnabled()
		{
			// Reads the current setting on each call, so with EveryFrame a change made elsewhere
			// is picked up next frame.
			if (XRSettings.showDeviceView) {
				Fsm.Event (Enabled);
			}
			else {
				Fsm.Event (Disabled);
			}
		}
	}
}
