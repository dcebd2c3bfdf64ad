/// <summary>
/// Operations of an ad mediation backend: start with an app id and a callback delegate, fetch ads
/// and check readiness for each type, show in a zone, hide, and set logging.
/// </summary>
public interface MobusiMediationObject
{
	void InitMobusiWithAppId(string appId, MobusiMediationDelegate delegateObject);
	void ShowBannerWithZoneId(string zoneId);
	void ShowInterstitialWithZoneId(string zoneId);
	void ShowVideoInterstitialWithZoneId(string zoneId);
	void ShowVideoRewardedWithZoneId(string zoneId);
	void FetchBannerAd();
	void FetchInterstitialAd();
	void FetchVideoAd();
	void FetchRewardedVideoAd();
	bool IsBannerReady();
	bool IsInterstitialReady();
	bool IsVideoReady();
	bool IsRewardedVideoReady();
	void SetLogging(bool status);
	void InitTest(string appId);
	void Hide();
}
