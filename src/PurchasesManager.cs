/*
 * A lazily created catalogue of characters, vehicles and store packs, with methods that unlock,
 * refund and switch purchased extras. Unlock state goes through Item into GameData. Among these
 * methods, only Unlock with save set calls SaveToDisk; the others leave their changes unsaved in
 * PlayerPrefs.
 */
using System;

namespace Purchases
{
	public class PurchasesManager
	{
		private static PurchasesManager instance;

		/// <summary>
		/// Each position equals the Item's own index, and that index keys its saved flag.
		/// Coin-priced items have no product id, and index 0 has no achievement.
		/// </summary>
		public Item[] Characters =
		{
			new Item(false, 0, CurrencyType.Coins, null, null),
			new Item(false, 1, CurrencyType.Coins, null, "achievement_unlock_rose"),
			new Item(false, 2, CurrencyType.Coins, null, "achievement_unlock_sunny"),
			new Item(false, 3, CurrencyType.RealMoney, "com.om.my.free.little.pony.misty", "achievement_unlock_misty"),
			new Item(false, 4, CurrencyType.RealMoney, "com.om.my.free.little.pony.daisy", "achievement_unlock_daisy")
		};

		public Item[] Vehicles =
		{
			new Item(true, 0, CurrencyType.Coins, null, null),
			new Item(true, 1, CurrencyType.Coins, null, "achievement_unlock_cart"),
			new Item(true, 2, CurrencyType.Coins, null, "achievement_unlock_sleigh"),
			new Item(true, 3, CurrencyType.RealMoney, "com.om.my.free.little.pony.carriage", "achievement_unlock_carriage")
		};

		/// <summary>
		/// Packs refer to items by array index. Offer and shop versions give the same contents
		/// under different GameDataIds: StarterOffer and Starter each unlock character 1 and
		/// vehicle 1 and add 2000 coins and 5 bucks. The order decides which offer
		/// GUIController.ShowBanner picks.
		/// </summary>
		public Pack[] Packs =
		{
			new Pack(AppEventHandler.PackStarterId, true, "StarterOffer", 2000, 5, new int[]{1}, new int[]{1}),
			new Pack(AppEventHandler.PackSkinsId, true, "SkinsOffer", 0, 0, new int[]{1, 2}, new int[0]),
			new Pack(AppEventHandler.PackCarsId, true, "CarsOffer", 0, 0, new int[0], new int[]{1, 2}),
			new Pack(AppEventHandler.PackIniId, true, null, 5000, 10, new int[0], new int[0]),
			new Pack(AppEventHandler.PackStarterShopId, false, "Starter", 2000, 5, new int[]{1}, new int[]{1}),
			new Pack(AppEventHandler.PackBoostId, false, null, 5000, 10, new int[0], new int[0]),
			new Pack(AppEventHandler.PackShopSkinsId, false, "Skins", 0, 0, new int[]{1, 2}, new int[0]),
			new Pack(AppEventHandler.PackShopCarsId, false, "Cars", 0, 0, new int[0], new int[]{1, 2})
		};

		/// <summary>
		/// These have a null GameDataId, so buying one only adds currency.
		/// </summary>
		public Pack[] CoinPacks =
		{
			new Pack("com.om.my.free.little.pony.coins01", false, null, 10000, 0, new int[0], new int[0]),
			new Pack("com.om.my.free.little.pony.coins02", false, null, 50000, 0, new int[0], new int[0])
		};

		public Pack[] BuckPacks =
		{
			new Pack("com.om.my.free.little.pony.bucks01", false, null, 0, 10, new int[0], new int[0]),
			new Pack("com.om.my.free.little.pony.bucks02", false, null, 0, 50, new int[0], new int[0])
		};

		public static PurchasesManager Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new PurchasesManager();
				}
				return instance;
			}
		}

		public void UnlockCharacter(int index, bool unlockAchievement, bool save)
		{
			Unlock(Characters[index], unlockAchievement, save);
		}

		public void UnlockVehicle(int index, bool unlockAchievement, bool save)
		{
			Unlock(Vehicles[index], unlockAchievement, save);
		}

		private void Unlock(Item item, bool unlockAchievement, bool save)
		{
			item.IsUnlocked = true;
			// Items without an achievement id, such as index 0, skip the achievement.
			if(unlockAchievement && !string.IsNullOrEmpty(item.AchievementId))
			{
				AlleTro.Bridge.UnlockAchievement(item.AchievementId);
			}
			if(save)
			{
				GameData.SaveToDisk();
			}
		}

		public void RefundCharacter(int index)
		{
			// A refund changes only the saved flag in PlayerPrefs and writes nothing to disk.
			Characters[index].IsUnlocked = false;
		}

		public void RefundVehicle(int index)
		{
			Vehicles[index].IsUnlocked = false;
		}

		public void BuyCoinsx2()
		{
			GameData.SaveCoinsx2(true);
		}

		public void RefundCoinsx2()
		{
			GameData.SaveCoinsx2(false);
		}

		public void BuyNoAds()
		{
			SetNoAds(true);
		}

		public void RefundNoAds()
		{
			SetNoAds(false);
		}

		private void SetNoAds(bool noAds)
		{
			GameData.SaveNoAds(noAds);
			// GameController may not exist yet. The saved flag is still written, and
			// GameController's Awake reads it later.
			if(GameController.Instance != null)
			{
				GameController.Instance.noAds = noAds;
			}
		}

		public int GetCharacterIndex(string productId)
		{
			// Returns -1 when no item matches. A null product id matches the first coin item, so
			// it gives 0.
			return Array.FindIndex(Characters, item => item.ProductId == productId);
		}

		public int GetVehicleIndex(string productId)
		{
			return Array.FindIndex(Vehicles, item => item.ProductId == productId);
		}
	}
}
