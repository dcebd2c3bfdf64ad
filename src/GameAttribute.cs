/*
 * Shared play state (paused, suspended, playing and lives), reached through a static reference
 * that Awake sets.
 */
using UnityEngine;

public class GameAttribute : MonoBehaviour
{
	public static GameAttribute gameAttribute;

	public bool pause;
	public bool suspended;
	public bool isPlaying;
	public int life = 1;

	void Awake()
	{
		gameAttribute = this;
	}
}
