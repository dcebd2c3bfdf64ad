/// <summary>
/// Callbacks from an ad mediation layer: an ad type has loaded, or an error, click, close, show or
/// reward happened, mostly reported with provider and zone.
/// </summary>
public interface MobusiMediationDelegate
{
	void OnMediationLoaded(MobusiMediation.AdTypes adType);
	void OnError(string description, MobusiMediation.AdTypes type, string zoneId);
	void OnClick(MobusiMediation.AdTypes adType, string provider, string zoneId);
	void OnClose(MobusiMediation.AdTypes adType, string provider, string zoneId);
	void OnShow(MobusiMediation.AdTypes adType, string provider, string zoneId);
	void OnReward(MobusiMediation.AdTypes adType, string provider, string zoneId);
}
