/*
 * Wraps PlayerPrefs with a typed load and save for each saved setting, storing flags as the
 * integers 1 and 0. SaveToDisk and SaveMissionsAttributes both only call PlayerPrefs.Save, so the
 * other methods change values in PlayerPrefs without saving them.
 */
using UnityEngine;

public static class GameData
{
	private static bool LoadFlag(string key, bool defaultValue)
	{
		// Only a stored 1 reads as true, so a stored 2 reads as false. A missing key gives the
		// default.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	private static void SaveFlag(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static bool LoadNoAds()
	{
		return LoadFlag("NoAds", false);
	}

	public static void SaveNoAds(bool value)
	{
		SaveFlag("NoAds", value);
	}

	public static bool LoadCoinsx2()
	{
		return LoadFlag("Coinsx2", false);
	}

	public static void SaveCoinsx2(bool value)
	{
		SaveFlag("Coinsx2", value);
	}

	public static int LoadCoins()
	{
		return PlayerPrefs.GetInt("Coins", 0);
	}

	public static void SaveCoins(int value)
	{
		PlayerPrefs.SetInt("Coins", value);
	}

	public static int LoadBucks()
	{
		return PlayerPrefs.GetInt("Bucks", 0);
	}

	public static void SaveBucks(int value)
	{
		PlayerPrefs.SetInt("Bucks", value);
	}

	public static int LoadHighScore()
	{
		return PlayerPrefs.GetInt("HighScore", 0);
	}

	public static void SaveHighScore(int value)
	{
		PlayerPrefs.SetInt("HighScore", value);
	}

	public static bool LoadTutorial()
	{
		// The tutorial defaults to on for a player with no saved value.
		return LoadFlag("Tutorial", true);
	}

	public static void SaveTutorial(bool value)
	{
		SaveFlag("Tutorial", value);
	}

	public static bool LoadPlayerConnected()
	{
		return LoadFlag("PlayerConnected", false);
	}

	public static void SavePlayerConnected(bool value)
	{
		SaveFlag("PlayerConnected", value);
	}

	public static int LoadPlayerConnectionAttemps()
	{
		return PlayerPrefs.GetInt("PlayerConnectionAttemps", 0);
	}

	public static void SavePlayerConnectionAttemps(int value)
	{
		PlayerPrefs.SetInt("PlayerConnectionAttemps", value);
	}

	public static bool LoadShowingLeaderboard()
	{
		return LoadFlag("ShowingLeaderboard", false);
	}

	public static void SaveShowingLeaderboard(bool value)
	{
		SaveFlag("ShowingLeaderboard", value);
	}

	public static bool LoadBuyingNutsFromSaveMe()
	{
		return LoadFlag("BuyingNutsFromSaveMe", false);
	}

	public static void SaveBuyingNutsFromSaveMe(bool value)
	{
		SaveFlag("BuyingNutsFromSaveMe", value);
	}

	/// <summary>
	/// Gives an empty string when nothing was saved.
	/// </summary>
	public static string LoadBundleVersion()
	{
		return PlayerPrefs.GetString("BundleVersion", string.Empty);
	}

	public static void SaveBundleVersion(string value)
	{
		PlayerPrefs.SetString("BundleVersion", value);
	}

	public static bool LoadUnlockCar(int index)
	{
		// The key is UnlockCar plus the index, such as UnlockCar3. Only index 0 defaults to
		// unlocked, so the first car is owned with no saved key.
		return LoadFlag("UnlockCar" + index, index == 0);
	}

	public static void SaveUnlockCar(int index, bool value)
	{
		SaveFlag("UnlockCar" + index, value);
	}

	public static bool LoadUnlockSkin(int index)
	{
		// The same rule as cars: UnlockSkin0 defaults to unlocked, and every other skin starts
		// locked.
		return LoadFlag("UnlockSkin" + index, index == 0);
	}

	public static void SaveUnlockSkin(int index, bool value)
	{
		SaveFlag("UnlockSkin" + index, value);
	}

	public static bool LoadUnlockCarBox(int index)
	{
		return LoadFlag("UnlockCarBox" + index, false);
	}

	public static bool LoadUnlockSkinBox(int index)
	{
		return LoadFlag("UnlockSkinBox" + index, false);
	}

	public static bool IsPackUnlocked(string gameDataId)
	{
		// The key is "Pack" plus the id, so StarterOffer gives PackStarterOffer and a null id
		// gives just "Pack".
		return LoadFlag("Pack" + gameDataId, false);
	}

	public static void SavePackUnlocked(string gameDataId, bool value)
	{
		SaveFlag("Pack" + gameDataId, value);
	}

	public static void SaveMissionsAttributes()
	{
		PlayerPrefs.Save();
	}

	public static void SaveToDisk()
	{
		PlayerPrefs.Save();
	}

	public static void DisableFirstTimeUseBehaviourIfNecessary()
	{
		// Any saved high score above zero turns the tutorial off. This changes PlayerPrefs only,
		// without calling Save.
		if(LoadHighScore() > 0)
		{
			SaveTutorial(false);
		}
	}
}
