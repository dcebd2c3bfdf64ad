/*
 * Button and ad callbacks that change the shared play state in GameAttribute and the panel in
 * GUIController. Both objects must have run Awake before any callback is used.
 */
using UnityEngine;

public class GUICallbacks : MonoBehaviour
{
	public static GUICallbacks instance;

	void Awake()
	{
		instance = this;
	}

	public void OnClickGPPause()
	{
		if(GameAttribute.gameAttribute.isPlaying)
		{
			GameAttribute.gameAttribute.pause = true;
			GUIController.instance.panel = GUIController.Panel.Pause;
		}
	}

	public void OnClickGPSuspend()
	{
		if(GameAttribute.gameAttribute.isPlaying)
		{
			// Suspending pauses first, so a suspended game also shows the pause panel.
			OnClickGPPause();
			GameAttribute.gameAttribute.suspended = true;
		}
	}

	public void OnClickGPResumeSuspend()
	{
		GameAttribute.gameAttribute.suspended = false;
	}

	public void OnGPSaveMeVideoComplete()
	{
		GameAttribute.gameAttribute.life = 1;
		GUIController.instance.panel = GUIController.Panel.Game;
	}
}
