/*
 * Plays clips on indexed audio sources; each Play replaces that source's clip and pitch.
 */
using UnityEngine;

public class MonophonicTracks : MonoBehaviour
{
	public static MonophonicTracks instance;
	public AudioSource[] tracks;

	void Awake()
	{
		instance = this;
	}

	public void Play(AudioClip clip, int track, float pitch = 1)
	{
		AudioSource source = tracks[track];
		source.clip = clip;
		source.pitch = pitch;
		source.Play();
	}
}
