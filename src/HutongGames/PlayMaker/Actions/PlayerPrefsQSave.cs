/*
 * Writes PlayerPrefsQMod.PlayerPrefs to storage through Flush when the state is entered, sets
 * saveDone around the call, sends finishEvent if one is assigned, and finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("PlayerPrefs Q")]
	[Tooltip("Save all values for PlayerPrefs Q preferences only.")]
	public class PlayerPrefsQSave : FsmStateAction
	{
		[ActionSection("Saving PlayerPrefs Q Data")]
		[Tooltip("Event to send when the interpolation is finished.")]
		[UIHint(UIHint.FsmBool)]
		public FsmBool saveDone;
		[Tooltip("Event to send when the interpolation is finished.")]
		public FsmEvent finishEvent;
		[UIHint(UIHint.Description)]
		public string descriptionArea = "This function will write to disk potentially causing a small hiccup, therefore it is not recommended to call during actual gameplay. Be Smart!";
		
		public override void Reset()
		{
			saveDone =null;
			finishEvent =null;
		}
		
		public override void OnEnter()
		{
			// saveDone reads false until Flush returns and true afterwards, so other states can
			// see whether this save finished.
			saveDone.Value = false;
			PlayerPrefsQMod.PlayerPrefs.Flush();
			saveDone.Value = true;
			if (finishEvent != null) Fsm.Event(finishEvent);
			Finish();
		}
	}
}
