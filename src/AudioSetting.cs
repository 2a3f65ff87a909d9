/*
 * Holds looping, mute, volume and pitch options; volume and pitch start at 1.
 */
using UnityEngine;

public class AudioSetting {

	public bool isLooping;
	public bool isMute;
	public float Volume = 1f;
	public float Pitch = 1f;

	public AudioSetting()
	{

	}
}
