/*
 * Checks the game's in-app purchases against the bridge's store. It covers registering products at
 * launch, restoring or consuming what the account owns, taking back unlocks the account no longer
 * owns, a failed retrieval, granting each kind of product, and billing errors. TestPurchase makes
 * a product owned and posts the transaction, so the tests run frames before asserting. The account
 * survives World.Launch, which lets a later launch see earlier purchases.
 */
using System.Linq;
using AlleTro;
using Purchases;
using UnityEngine;
using Xunit;

public class StoreTests
{
	private static PurchasesManager Shop
	{
		get { return PurchasesManager.Instance; }
	}

	[Fact]
	public void LaunchRegistersEveryProductAndLoadsTheStore()
	{
		World.Start();
		// The five standalone ids plus every pack id. Both sides are ordered, so the order of
		// registration does not matter.
		string[] expected = new[] { AppEventHandler.DoubleCoinsId, AppEventHandler.NoAdsId, "com.om.my.free.little.pony.misty", "com.om.my.free.little.pony.daisy", "com.om.my.free.little.pony.carriage" }
			.Concat(Shop.Packs.Concat(Shop.CoinPacks).Concat(Shop.BuckPacks).Select(pack => pack.Id)).ToArray();
		Assert.Equal(expected.OrderBy(id => id), Bridge.Products.OrderBy(id => id));
		// The subscribe log is expected to count 17 products and to come directly before the
		// connect log.
		Assert.Contains("Store: 17 products\nStore: connected", World.Log.ToString());
	}

	[Fact]
	public void PendingPurchasesAreRestoredOrConsumedAtLaunch()
	{
		World.Start();
		// No-ads, double coins, a character, the skin pack and a coin pack are owned before the
		// next launch.
		foreach(string id in new[] { AppEventHandler.NoAdsId, AppEventHandler.DoubleCoinsId, "com.om.my.free.little.pony.carriage", AppEventHandler.PackShopSkinsId, "com.om.my.free.little.pony.coins01" })
		{
			Bridge.TestPurchase(id);
		}
		World.Launch();
		// After two frames, the owned unlocks are expected to be restored and the coin pack
		// consumed, which gives 10000 coins and leaves it no longer owned.
		Engine.Frames(2);
		Assert.True(GameData.LoadNoAds() && GameController.instace.noAds && GameData.LoadCoinsx2());
		Assert.True(Shop.Vehicles[3].IsUnlocked && Shop.Characters[2].IsUnlocked && GameData.IsPackUnlocked("Skins"));
		Assert.Equal(10000, GameData.LoadCoins());
		Assert.False(Bridge.IsProductPurchased("com.om.my.free.little.pony.coins01"));
	}

	[Fact]
	public void UnlocksTheStoreNoLongerOwnsAreTakenBackButNotBoxPrizes()
	{
		// Start has cleared the account, so none of these local unlocks is owned. All are expected
		// to be taken back except character 4, which is also recorded as a box prize.
		World.Start(() =>
		{
			GameData.SaveNoAds(true);
			GameData.SaveCoinsx2(true);
			GameData.SaveUnlockSkin(3, true);
			GameData.SaveUnlockSkin(4, true);
			PlayerPrefs.SetInt("UnlockSkinBox4", 1);
			Shop.Packs.First(pack => pack.Id == AppEventHandler.PackShopCarsId).OnPackBought(true);
		});
		Engine.Frames(2);
		Assert.False(GameData.LoadNoAds() || GameController.instace.noAds || GameData.LoadCoinsx2());
		Assert.False(Shop.Characters[3].IsUnlocked || Shop.Vehicles[1].IsUnlocked || GameData.IsPackUnlocked("Cars"));
		Assert.True(Shop.Characters[4].IsUnlocked);
	}

	[Fact]
	public void ProductsThatCannotBeRetrievedShowTheStoreError()
	{
		World.Start(() => Bridge.RetrieveFails = true);
		Assert.Equal(World.Text("TEXTOS/TEXTO_42"), Dialog.current.Title);
	}

	[Fact]
	public void EachKindOfProductIsGrantedOnPurchase()
	{
		World.Start();
		int finished = 0;
		// Success adds 1 and failure adds 100, so a total equal to the product count means every
		// transaction reported success exactly once.
		AppEventHandler.Instance.OnTransactionFinished += succeeded => finished += succeeded ? 1 : 100;
		string[] products = { "com.om.my.free.little.pony.carriage", "com.om.my.free.little.pony.daisy", AppEventHandler.PackShopCarsId, AppEventHandler.PackBoostId,
			"com.om.my.free.little.pony.coins01", "com.om.my.free.little.pony.bucks01", AppEventHandler.DoubleCoinsId, AppEventHandler.NoAdsId };
		// Each purchase gets two frames. Buying is expected to stay set only for the coin pack and
		// the buck pack, positions 4 and 5.
		bool[] stillBuying = products.Select(id =>
		{
			ShopCharacter.instance.buying = true;
			Bridge.TestPurchase(id);
			Engine.Frames(2);
			return ShopCharacter.instance.buying;
		}).ToArray();
		Assert.Equal(new[] { false, false, false, false, true, true, false, false }, stillBuying);
		Assert.Equal(products.Length, finished);
		Assert.Equal(products.Length, World.Count("Sound: BuyClick"));
		Assert.True(ShopCharacter.instance.car == 3 && ShopCharacter.instance.skin == 4 && Shop.Vehicles[3].IsUnlocked && Shop.Characters[4].IsUnlocked);
		Assert.True(GameData.IsPackUnlocked("Cars") && Shop.Vehicles[2].IsUnlocked);
		Assert.Equal(AppEventHandler.PackStarterId, GUIController.instance.banner);
		Assert.Equal(15000, GameData.LoadCoins());
		Assert.Equal(20, GameData.LoadBucks());
		Assert.True(GameData.LoadCoinsx2() && GameController.instace.noAds && GameData.LoadNoAds());
		Assert.True(Bridge.IsAchievementObtained("achievement_unlock_carriage"));
	}

	[Theory]
	[InlineData("BILLINGHELPERR_USER_CANCELLED", null)]
	[InlineData("BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE", "TEXTOS/TEXTO_37")]
	[InlineData("BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED", "TEXTOS/TEXTO_40")]
	[InlineData("BILLING_RESPONSE_RESULT_DEVELOPER_ERROR", "TEXTOS/TEXTO_35")]
	public void EachBillingErrorShowsItsDialogAndEndsTheSaveMePurchase(string error, string title)
	{
		World.Start();
		bool? result = null;
		AppEventHandler.Instance.OnTransactionFinished += succeeded => result = succeeded;
		GameAttribute.gameAttribute.isPlaying = true;
		GameData.SaveBuyingNutsFromSaveMe(true);
		ShopCharacter.instance.buying = true;
		// With an error, TestPurchase leaves the product unowned and posts a FAILED transaction
		// carrying that error.
		Bridge.TestPurchase("com.om.my.free.little.pony.bucks01", error);
		Engine.Frame();
		// A cancel by the user is expected to open no dialog, while each other error opens its
		// own.
		Assert.Equal(title == null ? null : World.Text(title), Dialog.current == null ? null : Dialog.current.Title);
		if(Dialog.current != null)
		{
			// Any dialog is accepted before the end state is checked: the purchase reported
			// failed, buying and the save-me flag cleared, the run over, and no bucks given.
			Dialog.current.Answer(true);
		}
		Assert.False(result.Value || ShopCharacter.instance.buying || GameData.LoadBuyingNutsFromSaveMe() || GameAttribute.gameAttribute.isPlaying);
		Assert.Equal(0, GameData.LoadBucks());
	}

	[Fact]
	public void BucksBoughtFromTheSaveMePanelSaveTheRun()
	{
		World.Start();
		GameAttribute.gameAttribute.isPlaying = true;
		GameAttribute.gameAttribute.life = 0;
		GUIController.instance.panel = GUIController.Panel.SaveMe;
		GameData.SaveBuyingNutsFromSaveMe(true);
		Bridge.TestPurchase("com.om.my.free.little.pony.bucks01");
		World.Seconds(0.5f);
		// Buying from the save-me panel is expected to revive the run with one life, return to the
		// game panel and leave 9 bucks.
		Assert.True(GameAttribute.gameAttribute.life == 1 && GUIController.instance.panel == GUIController.Panel.Game);
		Assert.Equal(9, GameData.LoadBucks());
		// If the game has already consumed the pack, the store answers not owned with
		// ITEM_NOT_OWNED. The TEXTO_35 dialog is then expected and the bucks stay unchanged.
		Bridge.Consume("com.om.my.free.little.pony.bucks01");
		Engine.Frame();
		Assert.Equal(World.Text("TEXTOS/TEXTO_35"), Dialog.current.Title);
		Assert.Equal(9, GameData.LoadBucks());
	}
}
