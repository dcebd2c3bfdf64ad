/*
 * Implements the platform object for iOS by forwarding each call to a C function linked into the
 * player binary, found through the "__Internal" import name. InitMobusiWithAppId starts the native
 * SDK and then wires native events to the delegate through MobusiIOSDelegate. The other methods
 * are one-line pass-throughs.
 */
using System.Runtime.InteropServices;

public class MobusiMediationIOS: MobusiMediationObject
{
    #region external method declaration

    [DllImport("__Internal")] 
    private static extern void initMediatioWithAppId(string appId);
 
    [DllImport("__Internal")]
    private static extern void showBanner(string zoneId);

    [DllImport("__Internal")]
    private static extern void showInterstitial(string zoneId);

    [DllImport("__Internal")]
    private static extern void showVideoInterstitial(string zoneId);

    [DllImport("__Internal")]
    private static extern void showVideoRewarded(string zoneId);

    [DllImport("__Internal")]
    private static extern void fetchBanner();

    [DllImport("__Internal")]
    private static extern void fetchInterstitial();

    [DllImport("__Internal")]
    private static extern void fetchVideoInterstitial();

    [DllImport("__Internal")]
    private static extern void fetchVideoRewarded();

    [DllImport("__Internal")]
    private static extern bool isBannerReady();

    [DllImport("__Internal")]
    private static extern bool isInterstitialReady();

    [DllImport("__Internal")]
    private static extern bool isVideoReady();

    [DllImport("__Internal")]
    private static extern bool isRewardedVideoReady();

    [DllImport("__Internal")]
    private static extern void setLogging(string status);

    [DllImport("__Internal")]
    private static extern void initTest(string appId);
    #endregion

    /// <summary>
    /// Created on the first init and kept; it registers the native callbacks.
    /// </summary>
    private MobusiIOSDelegate delegateIOS;
    private MobusiMediationDelegate mediationDelegate;
    
    public MobusiMediationIOS()
    {
        
    }
    
    /// <summary>
    /// A second call reuses delegateIOS and registers the callbacks again. The shared delegate set
    /// by SetDelegate keeps its first value.
    /// </summary>
    public void InitMobusiWithAppId(string appId, MobusiMediationDelegate delegateObject)
    {
        this.mediationDelegate = delegateObject;
        if (this.delegateIOS == null)
        {
            this.delegateIOS = new MobusiIOSDelegate();
        }
        initMediatioWithAppId(appId);
        // SetDelegate fills the static instance the callbacks read, which is why it runs before
        // RegisterDelegates hands them to native code.
        delegateIOS.SetDelegate(mediationDelegate);
        
        delegateIOS.RegisterDelegates(this.mediationDelegate);
    }

    public void ShowBannerWithZoneId(string zoneId)
    {
        showBanner(zoneId);
    }

    public void ShowInterstitialWithZoneId(string zoneId)
    {
        showInterstitial(zoneId);
    }
    
    public void ShowVideoInterstitialWithZoneId(string zoneId)
    {
        showVideoInterstitial(zoneId);
    }
    
    public void ShowVideoRewardedWithZoneId(string zoneId)
    {
        showVideoRewarded(zoneId);
    }

    public void FetchBannerAd()
    {
        fetchBanner();
    }

    public void FetchInterstitialAd()
    {
        fetchInterstitial();
    }

    public void FetchVideoAd()
    {
        fetchVideoInterstitial();
    }

    public void FetchRewardedVideoAd()
    {
        fetchVideoRewarded();
    }

    public bool IsBannerReady()
    {
        return isBannerReady();
    }

    public bool IsInterstitialReady()
    {
        return isInterstitialReady();
    }
    public bool IsVideoReady()
    {
        return isVideoReady(); 
    }

    public bool IsRewardedVideoReady()
    {
        return isRewardedVideoReady();
    }

    public void SetLogging(bool status)
    {
        // The native side takes logging as a string: true becomes "1" and false becomes "0".
        setLogging(status?"1":"0");
    }

    public void InitTest(string appId)
    {
        initTest(appId);
    }

    /// <summary>
    /// Nothing is sent to native code here. MobusiMediation.HideBanner still resets bannerSize
    /// before calling this.
    /// </summary>
    public void Hide()
    {
        
    }
}
