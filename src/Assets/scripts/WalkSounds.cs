/*
 * Plays a random footstep clip when itsWalk is called, then ignores further calls until
 * TimeChillOut seconds have counted down.
 */
using UnityEngine;

public class WalkSounds : MonoBehaviour {
	public AudioSource sourse;
	public AudioClip[] clips;
	public float TimeChillOut;

	float CurrentTime;

	void Update() {
		if (CurrentTime > 0) {
			CurrentTime -= Time.deltaTime;
		}
	}

	void PlayIt() {
		int clipIndex = Random.Range(0, clips.Length);
		sourse.clip = clips[clipIndex];
		sourse.Play();
	}

	internal void itsWalk() {
		if (CurrentTime > 0) {
			return;	
		}
		CurrentTime = TimeChillOut;
		PlayIt ();
	}
}
