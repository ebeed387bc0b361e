/*
 * Copies the XR eye-texture render scale into a float variable. OnEnter reads it once and finishes
 * the action unless EveryFrame is set, in which case OnUpdate keeps reading it every frame while
 * the state stays active.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.XR;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ugs - VR (Virtual Reality)")]
	[Tooltip("Gets the 'texel:pixel' ratio before lens correction, trading performance for sharpness. Eye textures are allocated to match the largest value encountered at runtime. If the value increases beyond this, eye textures are re-allocated. If the value decreases, viewport scaling is used.")]
	public class GetRenderScale : FsmStateAction
	{
        public FsmFloat StoreValue;

        public bool EveryFrame;

        public override void Reset()
		{
			// UseVariable true makes the field start bound to an FSM variable rather than a
			// constant.
			StoreValue = new FsmFloat {UseVariable = true};
			EveryFrame = false;
		}

		public override void OnEnter()
		{
			this.DoGetRenderScale();

			if (!this.EveryFrame)
			{
				base.Finish();
			}
		}

		public override void OnUpdate()
		{
			this.DoGetRenderScale();
		}

		private void DoGetRenderScale()
		{
			this.StoreValue.Value = XRSettings.eyeTextureResolutionScale;
		}
	}
}
