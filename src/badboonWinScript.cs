/*
 * Plays its AudioSource on soundEvent, but only after EnableNoise has been called; nothing resets
 * that flag.
 */
using UnityEngine;

public class badboonWinScript : MonoBehaviour {
	private bool soundEnabled;

	public void EnableNoise() {
		soundEnabled = true;
	}
	public void soundEvent() {
		if(soundEnabled) {
			GetComponent<AudioSource>().Play();
		}
	}
}
