/*
 * Logs the PlayerPrefsQ.txt path under Application.persistentDataPath to the Unity console when
 * the state is entered, then finishes; both string fields are only editor help text.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("PlayerPrefs Q")]
	[Tooltip("Show path of PlayerPrefs Q file in Debug Console")]
	public class PlayerPrefsQDebugPath : FsmStateAction
	{
		[Tooltip("File Path")]
		[UIHint(UIHint.Description)]
		public string descriptionArea = "Print PlayerPrefs Q path to console";
        [Tooltip("")]
        [UIHint(UIHint.Description)]
		public string descriptionArea2 = "Android info: If write access in Player Settings is set to use an external SD card or not, path will be different. If external SD, a path under /mnt/android/data/is used. If not, it is found under /data/data/com.mycompany.myapp/files.";

		public override void OnEnter()
		{
			// The file name is appended with its own slash, because persistentDataPath has no
			// trailing separator.
			Debug.Log(Application.persistentDataPath+"/PlayerPrefsQ.txt");
			Finish();
		}
	}
}
