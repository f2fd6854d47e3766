/*
 * A test behaviour that stops the jukebox when it starts. It also holds coroutines that, once
 * started, drive the jukebox through a skip, a pause and unpause, and two plays of a joined clip
 * sequence, plus a loop that logs a counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SpyTrackdown.Models.Locations;
using SpyTrackdown.Models.Criminals;
using SpyTrackdown.View;
using SpyTrackdown.Models;
public class Sandbox : MonoBehaviour {
	ManagedRoutine routine;
	void Start () {
		JukeBox.instance.StopThenPlay(string.Empty);
	}

	public IEnumerator Skip() {
		yield return new WaitForSeconds(1f);
		JukeBox.instance.Skip();

	}

	public IEnumerator Stop() {
		yield return new WaitForSeconds(1.5f);
		JukeBox.instance.PlayThenResume("N10+N9+N8+N7+N6+N5+N4+N3+N2+N1");

		yield return new WaitForSeconds(1.5f);
		JukeBox.instance.PlayThenResume("N10+N9+N8+N7+N6+N5+N4+N3+N2+N1");
	}

	public IEnumerator Pause() {
		yield return new WaitForSeconds(1f);
		JukeBox.instance.Pause();

		yield return new WaitForSeconds(5f);
		JukeBox.instance.Unpause();
	}

	public IEnumerator TestRoutine() {
		// Yields once per loop, so one number is logged per frame across 10000 frames.
		for (int i = 0; i < 10000; i++) {
			Debug.Log(i);
			yield return null;
		}
	}

	// Update is called once per frame
	public void Update () {
		
	}
}
