/*
 * Checks whether a key exists in PlayerPrefsQMod.PlayerPrefs, stores the answer in a bool
 * variable, and sends trueEvent or falseEvent based on that value.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("PlayerPrefs Q")]
	[Tooltip("Returns true if key exists in the PlayerPrefs Q preference.")]
	public class PlayerPrefsQHasKey : FsmStateAction
	{
		[RequiredField]
		public FsmString key;
        [UIHint(UIHint.Variable)]
		[Title("Store Result")]
		public FsmBool variable;
		[Tooltip("Event to send if key exists.")]
		public FsmEvent trueEvent;
		[Tooltip("Event to send if key does not exist.")]
		public FsmEvent falseEvent;		
        
		public override void Reset()
		{
			key=string.Empty;
		}
		
		public override void OnEnter()
		{
			Finish();
			// With a None or empty key the lookup is skipped, so variable keeps its earlier value
			// and that value still picks the event.
			if (!key.IsNone && !key.Value.Equals(string.Empty))
			{
				variable.Value = PlayerPrefsQMod.PlayerPrefs.HasKey(key.Value);
			}
			Fsm.Event(variable.Value ? trueEvent:falseEvent);
		}
	}
}
