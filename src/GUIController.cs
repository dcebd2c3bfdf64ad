/*
 * Holds which UI panel shows, along with button, score and banner state. The IsPanel checks read
 * it, and other behaviours write it through the static instance that Awake sets.
 */
using System;
using UnityEngine;

public class GUIController : MonoBehaviour
{
	public enum Panel
	{
		Ini,
		Reward,
		News,
		Pause,
		Consumibles,
		SaveMe,
		Game
	}

	public static GUIController instance;

	public Panel panel;
	public bool resuming;
	public bool freeBoxButton;
	public bool mailButton = true;
	public int highScore;
	public string banner;

	public static GUIController Instance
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

	public bool IsPanelIni()
	{
		return panel == Panel.Ini;
	}

	public bool IsPanelReward()
	{
		return panel == Panel.Reward;
	}

	public bool IsPanelNews()
	{
		return panel == Panel.News;
	}

	public bool IsPanelPause()
	{
		return panel == Panel.Pause;
	}

	public bool IsPanelConsumibles()
	{
		return panel == Panel.Consumibles;
	}

	public bool IsPanelSaveMe()
	{
		return panel == Panel.SaveMe;
	}

	public bool IsResuming()
	{
		return resuming;
	}

	public void FreeBox()
	{
		// The button shows only when a ShopCharacter exists and its free box is available now.
		freeBoxButton = ShopCharacter.Instance != null && ShopCharacter.Instance.IsFreeBoxAvailable();
	}

	public void SetHighScore(int score)
	{
		highScore = score;
	}

	public void ShowBanner()
	{
		// Takes the first offer in Packs order whose "Pack" plus GameDataId flag is unset. A
		// consumable offer has a null id, so it reads the plain "Pack" key, which pack buying
		// never sets. So once StarterOffer is bought, the banner moves on to the skins offer.
		Purchases.Pack offer = Array.Find(Purchases.PurchasesManager.Instance.Packs, pack => pack.IsOffer && !GameData.IsPackUnlocked(pack.GameDataId));
		// The banner is null when no offer qualifies.
		banner = offer == null ? null : offer.Id;
	}

	public void DisableMailBtt()
	{
		mailButton = false;
	}

	public void EnableMailBtt()
	{
		mailButton = true;
	}
}
