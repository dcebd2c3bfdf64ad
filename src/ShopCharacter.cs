/*
 * Tracks coins, the chosen car and skin, and a timed free box. A box comes at most every four
 * hours, with up to three per window that a box taken after the window's end opens for a day. The
 * times are stored in PlayerPrefs as UTC tick counts under FreeBoxTime and FreeBoxReset, and the
 * count is stored under FreeBoxes.
 */
using System;
using UnityEngine;

public class ShopCharacter : MonoBehaviour
{
	public static ShopCharacter instance;

	private const int MaxBoxes = 3;
	private static readonly TimeSpan BoxInterval = TimeSpan.FromHours(4);
	private static readonly TimeSpan ResetInterval = TimeSpan.FromHours(24);

	public bool buying;
	public int freeCoins = 100;
	public int freeBoxCoins = 250;
	public int saveMePrice = 1;
	public int car;
	public int skin;

	public static ShopCharacter Instance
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

	public void AddCoins(int amount, string reason)
	{
		GameData.SaveCoins(GameData.LoadCoins() + amount);
		Debug.Log("Coins: +" + amount + " (" + reason + ")");
	}

	public void SelectCar(int index)
	{
		car = index;
	}

	public void SelectSkin(int index)
	{
		skin = index;
	}

	public DateTime GetNextFreeBoxTime()
	{
		return LoadTime("FreeBoxTime") + BoxInterval;
	}

	public DateTime GetNextFreeBoxResetTime()
	{
		return LoadTime("FreeBoxReset");
	}

	public bool MaxFreeBoxes()
	{
		// The cap holds only until the reset time. After that the old count no longer blocks, even
		// before UseFreeBox zeroes it.
		return DateTime.UtcNow < GetNextFreeBoxResetTime() && PlayerPrefs.GetInt("FreeBoxes", 0) >= MaxBoxes;
	}

	public bool IsFreeBoxAvailable()
	{
		// A time never saved reads as tick 0, so a new player gets a box at once.
		return !MaxFreeBoxes() && DateTime.UtcNow >= GetNextFreeBoxTime();
	}

	public void UseFreeBox()
	{
		if(!IsFreeBoxAvailable())
		{
			return;
		}
		// The first box after the reset time starts a new window: the count drops to 0 and the
		// next reset is set 24 hours after this use. If the third box goes at 10:00 with the reset
		// at 12:00, boxes are blocked until 12:00.
		if(DateTime.UtcNow >= GetNextFreeBoxResetTime())
		{
			PlayerPrefs.SetInt("FreeBoxes", 0);
			SaveTime("FreeBoxReset", DateTime.UtcNow + ResetInterval);
		}
		PlayerPrefs.SetInt("FreeBoxes", PlayerPrefs.GetInt("FreeBoxes", 0) + 1);
		SaveTime("FreeBoxTime", DateTime.UtcNow);
		AddCoins(freeBoxCoins, "FreeBox");
		if(GUIController.Instance != null)
		{
			GUIController.Instance.FreeBox();
		}
	}

	private void DoSaveMe()
	{
		// The bucks are spent only if there are enough; otherwise nothing changes.
		if(GameData.LoadBucks() >= saveMePrice)
		{
			GameData.SaveBucks(GameData.LoadBucks() - saveMePrice);
			GameAttribute.gameAttribute.life = 1;
			GUIController.instance.panel = GUIController.Panel.Game;
		}
	}

	private static DateTime LoadTime(string key)
	{
		// A missing key gives tick 0, the earliest DateTime.
		return new DateTime(long.Parse(PlayerPrefs.GetString(key, "0")), DateTimeKind.Utc);
	}

	private static void SaveTime(string key, DateTime time)
	{
		PlayerPrefs.SetString(key, time.Ticks.ToString());
	}
}
