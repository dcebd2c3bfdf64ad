using System;
using System.Collections.Generic;
using com.mobusi.mediationlayer.plugin.unity;
using UnityEngine;
using Xunit;

public class MobusiTests
{
	/// <summary>
	/// The strings for close, show and reward leave out the provider, so their expected values
	/// carry only the type and the zone, while click keeps the provider.
	/// </summary>
	private class Recorder : List<string>, MobusiMediationDelegate
	{
		public void OnMediationLoaded(MobusiMediation.AdTypes adType) { Add("loaded " + adType); }
		public void OnError(string description, MobusiMediation.AdTypes type, string zoneId) { Add("error " + type + " " + zoneId); }
		public void OnClick(MobusiMediation.AdTypes adType, string provider, string zoneId) { Add("click " + adType + " " + provider + " " + zoneId); }
		public void OnClose(MobusiMediation.AdTypes adType, string provider, string zoneId) { Add("close " + adType + " " + zoneId); }
		public void OnShow(MobusiMediation.AdTypes adType, string provider, string zoneId) { Add("show " + adType + " " + zoneId); }
		public void OnReward(MobusiMediation.AdTypes adType, string provider, string zoneId) { Add("reward " + adType + " " + zoneId); }
	}

	private Recorder heard = new Recorder();

	private void Init()
	{
		World.Reset();
		MobusiMediation.InitWithAppId("app-1", heard);
		Engine.Frame();
	}

	[Fact]
	public void InitOnAndroidLoadsEveryAdType()
	{
		Init();
		Assert.Contains("Mobusi SDK: init app-1", World.Log.ToString());
		// The plugin's types 0 to 3 map to these AdTypes names in this order, and the loop test
		// relies on that when it casts the index.
		Assert.Equal(new[] { "loaded BANNER", "loaded INTERSTITIAL", "loaded VIDEOINTERSTITIAL", "loaded VIDEOREWARDED" }, heard);
		Application.platform = RuntimePlatform.LinuxPlayer;
		// On any platform other than Android, the factory is expected to return null.
		Assert.Null(MobusiMediationFactory.InitMediationObjects());
	}

	[Fact]
	public void ShowFetchAndReadyReachTheSdkForEachAdType()
	{
		Init();
		Action<string>[] show = { MobusiMediation.ShowBannerWithZone, MobusiMediation.ShowInterstitialWithZone, MobusiMediation.ShowVideoInterstitialWithZone, MobusiMediation.ShowVideoRewardedWithZone };
		Action[] fetch = { MobusiMediation.FetchBannerAd, MobusiMediation.FetchInterstitialAd, MobusiMediation.FetchVideoAd, MobusiMediation.FetchRewardedVideoAd };
		Func<bool>[] ready = { MobusiMediation.isBannerReady, MobusiMediation.isInterstitialReady, MobusiMediation.isVideoReady, MobusiMediation.isRewardedVideoReady };
		// For each type: init loaded the ad, a show spends it so ready turns false, and a fetch
		// followed by a frame loads it again.
		for(int type = 0; type < 4; type++)
		{
			heard.Clear();
			Assert.True(ready[type]());
			show[type]("zone" + type);
			Engine.Frame();
			Assert.Equal("show " + (MobusiMediation.AdTypes)type + " zone" + type, heard[0]);
			Assert.False(ready[type]());
			fetch[type]();
			Engine.Frame();
			Assert.True(ready[type]());
		}
	}

	[Fact]
	public void SdkCallbacksReachTheDelegate()
	{
		Init();
		heard.Clear();
		MobusiMediation.ShowBannerWithZone("top");
		MobusiMediation.ShowVideoRewardedWithZone("shop");
		MobusiMediation.ShowVideoRewardedWithZone("again");
		// The click is invoked on the listener directly rather than posted, and is expected first
		// in the record, ahead of everything the frame delivers.
		UnityPlugin.listener.Invoke("onClick", new object[] { 0, "net", "top" });
		Engine.Frame();
		// The banner produces no close, and the second rewarded show finds the ad spent, so it
		// ends in an error rather than a second reward.
		Assert.Equal(new[] { "click BANNER net top", "show BANNER top", "show VIDEOREWARDED shop", "reward VIDEOREWARDED shop", "close VIDEOREWARDED shop", "error VIDEOREWARDED again" }, heard);
		// bannerSize is expected to follow the last onShow, which is the rewarded video's 1080 by
		// 1920 and not the banner's 320 by 50.
		Assert.Equal(new Vector2(1080, 1920), MobusiMediation.bannerSize);
		MobusiMediation.SetLogging(false);
		MobusiMediation.InitTest("app-2");
		MobusiMediation.HideBanner();
		Assert.Equal(Vector2.zero, MobusiMediation.bannerSize);
		Assert.Contains("Mobusi SDK: logging False\nMobusi SDK: test app-2\nMobusi SDK: banner hidden", World.Log.ToString());
	}

	[Fact]
	public void CallsBeforeInitLogTheErrorAndAnswerFalse()
	{
		World.Reset();
		MobusiMediation.ShowInterstitialWithZone("main-menu");
		MobusiMediation.FetchVideoAd();
		Assert.False(MobusiMediation.isRewardedVideoReady());
		MobusiMediation.InitTest("app-2");
		MobusiMediation.HideBanner();
		MobusiMediation.ShowBannerWithZone("top");
		// Six calls were made before init: show, fetch, ready, InitTest, HideBanner and show. Each
		// should log this error, and ready answers false.
		Assert.Equal(6, World.Count("You must call InitWithAppId first"));
		MobusiMediation.InitWithAppId("app-1", heard);
		// Init's fetch marks the banner as loaded at once, so this show reaches the plugin and
		// logs without waiting for a frame.
		MobusiMediation.ShowBannerWithZone("top");
		Engine.Frame();
		Assert.Contains("Mobusi SDK: show ad type 0 at top", World.Log.ToString());
	}
}
