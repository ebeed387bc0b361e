/*
 * Writes a float variable into the XR eye-texture resolution scale. It writes once on entry, or
 * every frame while EveryFrame is set, so a changing variable can drive the scale continuously.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.XR;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ugs - VR (Virtual Reality)")]
	[Tooltip("Sets the 'texel:pixel' ratio before lens correction, trading performance for sharpness. Eye textures are allocated to match the largest value encountered at runtime. If the value increases beyond this, eye textures are re-allocated. If the value decreases, viewport scaling is used.")]
	public class SetRenderScale : FsmStateAction
	{
		public FsmFloat RenderScale;

		public bool EveryFrame;

		public override void Reset()
		{
			// The field starts bound to an FSM variable rather than a constant.
			RenderScale = new FsmFloat { UseVariable = true };
			EveryFrame = false;
		}

		public override void OnEnter()
		{
			this.DoSetRenderScale();

			if (!this.EveryFrame)
			{
				base.Finish();
			}
		}

		public override void OnUpdate()
		{
			this.DoSetRenderScale();
		}

		private void DoSetRenderScale()
		{
			// A value larger than any used so far reallocates eye textures, while smaller values
			// use viewport scaling, per the action's tooltip.
			XRSettings.eyeTextureResolutionScale = RenderScale.Value;
		}
	}
}
