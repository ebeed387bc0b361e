/*
 * Clears every key and value in PlayerPrefsQMod.PlayerPrefs as soon as the state is entered, then
 * finishes in the same call.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("PlayerPrefs Q")]
	[Tooltip("Removes all keys and values from the PlayerPrefs Q preferences only. Use with caution.")]
	public class PlayerPrefsQDeleteAll : FsmStateAction
	{
		
		public override void Reset()
		{
		}
		
		public override void OnEnter()
		{
			PlayerPrefsQMod.PlayerPrefs.DeleteAll();
			Finish();
		}
	}
}
