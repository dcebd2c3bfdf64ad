/*
 * Runs the game's app-level handler through World and checks what it leaves behind: the log, the
 * bridge's notifications, analytics and badge, the saved prefs file and the game's statics. Each
 * test starts a fresh world, and the optional before action seeds saved data or the store account
 * before the scene is built. Time moves only through Engine.Frame. World.Seconds(n) runs n×30
 * frames, and callbacks posted by the bridge or the ad plugin arrive one frame after they are
 * posted. Dialogs the game opens are answered through Dialog.current.
 */
using System.IO;
using AlleTro;
using UnityEngine;
using Xunit;

public class AppTests
{
	/// <summary>
	/// This is the log line the ad plugin writes when an interstitial (type 1) is shown at the
	/// main-menu zone, so counting it counts promotions.
	/// </summary>
	private const string PromotionShown = "Mobusi SDK: show ad type 1 at main-menu";

	/// <summary>
	/// A promotion is expected only for a player with a saved high score who has not bought no-ads:
	/// 5000/false gives 1, while 0/false and 5000/true give 0.
	/// </summary>
	[Theory]
	[InlineData(5000, false, 1)]
	[InlineData(0, false, 0)]
	[InlineData(5000, true, 0)]
	public void StartSetsUpAdsNotificationsAndAnalyticsThenShowsThePromotion(int highScore, bool noAds, int shown)
	{
		World.Start(() =>
		{
			GameData.SaveHighScore(highScore);
			if(noAds)
			{
				// TestPurchase runs after World's resets, so the account already owns no-ads when
				// the game first asks at launch.
				Bridge.TestPurchase(AppEventHandler.NoAdsId);
			}
			// The old reminder and badge 3 are seeded so the asserts below can show that launch
			// clears pending notifications and sets the badge back to 0.
			Bridge.Notifications.Add("old reminder");
			Bridge.Badge = 3;
		});
		Assert.Contains("Mobusi SDK: init YOUR_MOBUSI_APP_ID", World.Log.ToString());
		// The bridge records "session" only when it is handed a tracker, and Scene.Build puts a
		// GoogleAnalyticsV3 on the same object as AppEventHandler.
		Assert.Equal("session", Bridge.Analytics[0]);
		Assert.True(Bridge.Notifications.Count == 0 && Bridge.Badge == 0);
		// Nine seconds is 270 frames at World's rate of 30 a second.
		World.Seconds(9);
		Assert.Equal(shown, World.Count(PromotionShown));
	}

	[Fact]
	public void MainMenuInterstitialEveryTimeBetweenAdsFetchedWhenNotReady()
	{
		World.Start(() => GameData.SaveHighScore(5000));
		World.Seconds(30);
		// The interval restarts here: the refetch log line must not appear within 20 seconds, but
		// must appear once by 32.
		AppEventHandler.ResetAdvertisingTimer();
		World.Seconds(20);
		Assert.Equal(0, World.Count("fetcheando de nuevo"));
		World.Seconds(12);
		Assert.Equal(1, World.Count("fetcheando de nuevo"));
		World.Seconds(30);
		Assert.Equal(2, World.Count(PromotionShown));
		// While a run is playing, no main-menu interstitial is expected, even across 70 seconds.
		GameAttribute.gameAttribute.isPlaying = true;
		World.Seconds(70);
		Assert.Equal(2, World.Count(PromotionShown));
	}

	[Fact]
	public void BackPausesAndAsksToQuitYesSchedulesRemindersAndQuitsSaved()
	{
		// PlayerPrefs is backed by a temp file, so the test can read what the game saves when it
		// quits.
		string file = Path.GetTempFileName();
		World.Start(() => PlayerPrefs.Load(file));
		GameAttribute.gameAttribute.isPlaying = true;
		// The free box is used before quitting, and the asserts below then expect 250 saved coins
		// and the free-gift reminder as the eighth notification.
		ShopCharacter.instance.UseFreeBox();
		// ReleaseKey sets the key for exactly one frame, so the game sees one release of Escape.
		Engine.ReleaseKey(KeyCode.Escape);
		Assert.True(GameAttribute.gameAttribute.pause && GUIController.instance.IsPanelPause());
		Assert.Equal(World.Text("TEXTOS/TEXTO_48"), Dialog.current.Title);
		// Answering no must neither quit nor schedule any reminder.
		Dialog.current.Answer(false);
		Assert.False(Engine.Quitted);
		Assert.Empty(Bridge.Notifications);
		Engine.ReleaseKey(KeyCode.Escape);
		Dialog.current.Answer(true);
		// Quitted is set only after OnApplicationQuit has reached every behaviour, so the
		// reminders and the save are already written.
		Assert.True(Engine.Quitted);
		Assert.Equal(8, Bridge.Notifications.Count);
		Assert.Equal("⛽ " + World.Text("NOTIFICACIONES/FREE_GIFT") + " ⛽", Bridge.Notifications[7]);
		Assert.Contains("Coins=250", File.ReadAllText(file));
		File.Delete(file);
	}

	[Fact]
	public void PauseSavesSchedulesAndSuspendsResumeUndoesIt()
	{
		string file = Path.GetTempFileName();
		World.Start(() => PlayerPrefs.Load(file));
		bool active = false;
		// The handler is subscribed before the pause, so the resume can be seen raising the event.
		AppEventHandler.Instance.OnApplicationDidBecameActive += () => active = true;
		GameAttribute.gameAttribute.isPlaying = true;
		// Engine.Pause sends OnApplicationPause straight away without a frame, so the effects can
		// be asserted at once.
		Engine.Pause(true);
		Assert.Contains("PlayerConnected=1", File.ReadAllText(file));
		Assert.True(SoundManager.Instance.paused && GameAttribute.gameAttribute.suspended);
		Assert.Equal(World.Text("NOTIFICACIONES/NOTIFICACION_07"), Bridge.Notifications[6]);
		Assert.Equal(7, Bridge.Notifications.Count);
		// The badge is set by hand so that the resume's reset to 0 can be seen.
		Bridge.Badge = 1;
		Engine.Pause(false);
		Assert.False(SoundManager.Instance.paused || GameAttribute.gameAttribute.suspended);
		Assert.True(Bridge.Notifications.Count == 0 && Bridge.Badge == 0 && active && GUIController.instance.freeBoxButton);
		File.Delete(file);
	}

	[Fact]
	public void AdCallbacksDriveSoundsMailSignInAndRewards()
	{
		// With three connection attempts saved, launch is expected to leave the player signed out,
		// as the next assert checks.
		World.Start(() => GameData.SavePlayerConnectionAttemps(3));
		Assert.False(Bridge.IsPlayerConnected);
		MobusiMediation.ShowVideoInterstitialWithZone("menu");
		// This frame delivers the plugin's onShow and onClose together, after which the sound
		// should be running and the mail button still hidden.
		Engine.Frame();
		Assert.False(SoundManager.Instance.paused || GUIController.instance.mailButton);
		// The mail button and the sign-in are expected only after one more frame.
		Engine.Frame();
		Assert.True(GUIController.instance.mailButton && Bridge.IsPlayerConnected);

		GUIController.instance.panel = GUIController.Panel.SaveMe;
		GameAttribute.gameAttribute.life = 0;
		MobusiMediation.ShowVideoRewardedWithZone("save-me");
		// The second show finds the rewarded ad already spent, so the plugin answers with onError.
		// One frame then delivers show, reward, close and that error, and the test expects one
		// life and the TEXTO_27 dialog.
		MobusiMediation.ShowVideoRewardedWithZone("save-me");
		Engine.Frame();
		Assert.Equal(1, GameAttribute.gameAttribute.life);
		Assert.Equal(World.Text("TEXTOS/TEXTO_27"), Dialog.current.Title);

		GUIController.instance.panel = GUIController.Panel.Ini;
		// Showing a rewarded ad spends it, so a new one must be fetched, and its load delivered by
		// a frame, before the next show can succeed.
		MobusiMediation.FetchRewardedVideoAd();
		Engine.Frame();
		MobusiMediation.ShowVideoRewardedWithZone("box");
		// Half a second is 15 frames. By then the box reward should have given 250 coins and used
		// up the free box.
		World.Seconds(0.5f);
		Assert.Equal(250, GameData.LoadCoins());
		Assert.False(ShopCharacter.instance.IsFreeBoxAvailable());

		GUIController.instance.panel = GUIController.Panel.Pause;
		MobusiMediation.FetchRewardedVideoAd();
		Engine.Frame();
		MobusiMediation.ShowVideoRewardedWithZone("shop");
		Engine.Frame();
		// The shop reward adds 100 to the earlier 250, and only this reward plays BuyClick.
		Assert.Equal(350, GameData.LoadCoins());
		Assert.Equal(1, World.Count("Sound: BuyClick"));
	}

	[Fact]
	public void StaticHelpers()
	{
		World.Start();
		Assert.Equal("com.om.my.free.little.pony.carriage", AppEventHandler.GetPlayerId(3));
		Assert.Equal(3, AppEventHandler.GetPlayerIndex("com.om.my.free.little.pony.carriage"));
		Assert.Equal("com.om.my.free.little.pony.daisy", AppEventHandler.GetSkinId(4));
		Assert.Equal(4, AppEventHandler.GetSkinIndex("com.om.my.free.little.pony.daisy"));
		Assert.Equal(-1, AppEventHandler.GetSkinIndex("com.om.my.free.little.pony.carriage"));
		// World sets addRaces to 1 at every restart, so two updates give 3 and RasetAddRaces
		// brings it back to 1.
		AppEventHandler.UpdateAddRaces();
		AppEventHandler.UpdateAddRaces();
		Assert.Equal(3, AppEventHandler.GetAddRaces());
		AppEventHandler.RasetAddRaces();
		Assert.Equal(1, AppEventHandler.GetAddRaces());
		Assert.False(AppEventHandler.FirstTimeNewVersion());
		// Saving a different bundle version makes FirstTimeNewVersion report true until
		// UpdateToNewVersion records the current one.
		GameData.SaveBundleVersion("0.9");
		Assert.True(AppEventHandler.FirstTimeNewVersion());
		AppEventHandler.UpdateToNewVersion();
		Assert.False(AppEventHandler.FirstTimeNewVersion());
		// A freshly started world reports the player as authenticated, and saving the connected
		// flag as false turns that off.
		Assert.True(AppEventHandler.IsPlayerGameCenterAuthenticated());
		GameData.SavePlayerConnected(false);
		Assert.False(AppEventHandler.IsPlayerGameCenterAuthenticated());
	}
}
