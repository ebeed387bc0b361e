/*
 * Reads the loaded XR device name and sends the FSM event matching it. The lookup runs once on
 * entry, or again every frame when EveryFrame is set. In that case the matched event is sent every
 * frame.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.XR;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ugs - VR (Virtual Reality)")]
	[Tooltip("Gets the type of VR device that is currently in use.")]
	public class GetVRDeviceType : FsmStateAction
	{
		public bool EveryFrame;

		public FsmEvent IsNone;

		public FsmEvent IsStereo;

		public FsmEvent IsSplit;

		public FsmEvent IsOculus;

		public FsmEvent IsMorpheus;

		public override void Reset()
		{
			EveryFrame = false;
			IsNone = null;
			IsStereo = null;
			IsSplit = null;
			IsOculus = null;
			IsMorpheus = null;
		}

		public override void OnEnter()
		{
			this.DoGetVRDeviceType();

			if (!this.EveryFrame)
			{
				base.Finish();
			}
		}

		public override void OnUpdate()
		{
			this.DoGetVRDeviceType();
		}

		private void DoGetVRDeviceType()
		{
			String XRDeviceName = XRSettings.loadedDeviceName;

			// Matching is exact and case-sensitive. For example, "oculus" or any device name not
			// listed falls through to default and sends no event.
			switch (XRDeviceName) {
			case "None":
				Fsm.Event (IsNone);
				break;
			case "stereo": 
				Fsm.Event (IsStereo);
				break;
			case "split": 
				Fsm.Event (IsSplit);
				break;
			case "Oculus": 
				Fsm.Event (IsOculus);
				break;
			case "PlayStationVR": 
				// The "PlayStationVR" device name is routed to the IsMorpheus event.
				Fsm.Event (IsMorpheus);
				break;	
			default:
				break;
			}
		}
	}
}
