/*
 * Loads the no-ads flag from saved data at Awake and passes play-state questions on to
 * GameAttribute.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
	public static GameController instace;

	public bool noAds;

	public static GameController Instance
	{
		get
		{
			return instace;
		}
	}

	void Awake()
	{
		instace = this;
		// This is read only once; PurchasesManager.SetNoAds keeps the field in step afterwards.
		noAds = GameData.LoadNoAds();
	}

	public bool IsPlaying()
	{
		return GameAttribute.gameAttribute.isPlaying;
	}

	public void ResetSaveMe()
	{
		GameAttribute.gameAttribute.isPlaying = false;
		GUIController.instance.panel = GUIController.Panel.Ini;
	}
}
