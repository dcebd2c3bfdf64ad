/*
 * Keeps a paused flag and logs the name of each sound asked for instead of playing it. Instance
 * stays null until Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	private static SoundManager instance;

	public bool paused;

	public static SoundManager Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void PauseAllSounds()
	{
		paused = true;
	}

	public void ResumeAllSounds()
	{
		paused = false;
	}

	public void Play(string sound)
	{
		Debug.Log("Sound: " + sound);
	}
}
