/*
 * Deletes one key from PlayerPrefsQMod.PlayerPrefs when the state is entered, then finishes.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("PlayerPrefs Q")]
	[Tooltip("Removes key and its corresponding value from the PlayerPrefs Q preferences only.Use with caution.")]
	public class PlayerPrefsQDeleteKey : FsmStateAction
	{
		public FsmString key;

		public override void Reset()
		{
			key = string.Empty;
		}
		
		public override void OnEnter()
		{
			// A None or empty key skips the delete, but the action still finishes, so the state
			// never waits.
			if (!key.IsNone && !key.Value.Equals(string.Empty))
			{
                PlayerPrefsQMod.PlayerPrefs.DeleteKey(key.Value);
			}
			Finish();
		}
	}
}
