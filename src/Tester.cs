/*
 * Inspector test harness: ticking a trigger fires the start or restart event with sequenceIndex,
 * then a coroutine waits five real seconds and fires EndSequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Tester : MonoBehaviour {
	[Serializable]
	public class UnityEventInt : UnityEvent<int> { }

	public bool Trigger_Start;
	public bool Trigger_ReStart;

	public UnityEventInt StartSequence;
	public UnityEventInt ReStartSequence;
	public UnityEvent EndSequence;

	public int sequenceIndex = 1;

	void Update() {
		// The flag is cleared before the call, so each tick fires once.
		if (Trigger_Start) {
			Trigger_Start = false;
			Sequence(sequenceIndex);
		}

		if (Trigger_ReStart) {
			Trigger_ReStart = false;
			ReSequence(sequenceIndex);
		}
	}

	public void Sequence(int index) {
		sequenceIndex = index;
		Debug.Log("Start sequence " + index);
		StartSequence.Invoke(index);
		StartCoroutine(_Sequence());
	}

	public void ReSequence(int index) {
		sequenceIndex = index;
		Debug.Log("Start sequence " + index);
		ReStartSequence.Invoke(index);
		StartCoroutine(_Sequence());
	}

	IEnumerator _Sequence() {
		Debug.Log("Wait for sequence " + sequenceIndex);
		// Realtime wait, so a zero time scale cannot stall it; overlapping sequences each end
		// separately and log the latest index.
		yield return new WaitForSecondsRealtime(5);
		Debug.Log("End sequence " + sequenceIndex);
		EndSequence.Invoke();
	}
}
