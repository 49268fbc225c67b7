/*
 * Holds one audio source's playing state and volume, with volume defaulting to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseAudioClass
{
	public AudioSource audiosource;

	public bool wasPlaying;

	public float originalVolume;

	public PauseAudioClass()
	{
		originalVolume = 1f;
	}
}
