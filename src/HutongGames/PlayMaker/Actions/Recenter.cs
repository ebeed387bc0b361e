/*
 * Recenters XR tracking on the current pose when the state is entered. With EveryFrame set, it
 * recenters again on every frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.XR;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ugs - VR (Virtual Reality)")]
	[Tooltip("Centers tracking on the current pose.")]
	public class Recenter : FsmStateAction
	{
		public bool EveryFrame;

		public override void Reset()
		{
			EveryFrame = false;
		}

		public override void OnEnter()
		{
			this.DoRecenter();

			if (!this.EveryFrame)
			{
				base.Finish();
			}
		}

		public override void OnUpdate()
		{
			this.DoRecenter();
		}

		private void DoRecenter()
		{
			InputTracking.Recenter();
		}
	}
}
