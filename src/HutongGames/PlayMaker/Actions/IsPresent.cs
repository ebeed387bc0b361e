/*
 * Sends Present or NotPresent depending on whether an XR device is reported present. The check
 * runs once on entry, or every frame while EveryFrame is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.XR;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ugs - VR (Virtual Reality)")]
	[Tooltip("Calls 'IsPresent' Event if successfully detects a VR device in working order else calls 'NotPresent' event.")]
	public class IsPresent : FsmStateAction
	{
		public bool EveryFrame;

		public FsmEvent Present;

		public FsmEvent NotPresent;

		public override void Reset()
		{
			EveryFrame = false;
			Present = null;
			NotPresent = null;
		}

		public override void OnEnter()
		{
			this.DoGetIsPresent();

			if (!this.EveryFrame)
			{
				base.Finish();
			}
		}

		public override void OnUpdate()
		{
			this.DoGetIsPresent();
		}

		private void DoGetIsPresent()
		{
			// Exactly one of the two events is sent on each check, so one of them always fires.
			if (XRDevice.isPresent) {
				Fsm.Event (Present);
			}
			else {
				Fsm.Event (NotPresent);
			}
		}
	}
}
