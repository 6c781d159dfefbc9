/*
 * Plays the intro clip, then queues the loop clip to start after the intro's sample count, unless
 * MuteMusic is set.
 */
using UnityEngine;

public class AudioTrack : MonoBehaviour {

	public AudioSource audioTrackIntro;
	public AudioSource audioTrackLoop;
	public bool MuteMusic;
	
	// Use this for initialization
	void Start () {
		if (MuteMusic) return;
		audioTrackIntro.Play();
		audioTrackLoop.Play((ulong)audioTrackIntro.clip.samples);
	}
}
