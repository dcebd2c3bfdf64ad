/*
 * Exposes a static ad-mediation facade to game code and, on iOS, turns native SDK callbacks back
 * into calls on a MobusiMediationDelegate. MobusiMediation keeps one shared instance created by
 * InitWithAppId, which asks MobusiMediationFactory for the platform object. Every later static
 * call checks that instance: if it is missing, the call logs an error and does nothing (or returns
 * false); otherwise it forwards to that object. MobusiIOSDelegate registers static callbacks with
 * the native side, parses their string arguments and routes them through its own static instance.
 * The static bannerSize is shared state written by the platform callbacks and cleared by
 * HideBanner.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

#region Mobusi IOS Delegate
/// <summary>
/// Bridges native iOS events to a MobusiMediationDelegate. Native code can only hold static
/// functions, so the callbacks find their target through the static sharedInstance. SetDelegate
/// must fill it before any event arrives, or the callbacks dereference null.
/// </summary>
public class MobusiIOSDelegate
{
    /// <summary>
    /// Set by the first SetDelegate call and never replaced afterwards. It is a different object
    /// from the instance that RegisterDelegates is called on.
    /// </summary>
    static MobusiIOSDelegate sharedInstance;

    #region external method declarations
    /// <summary>
    /// Each registration hands the native library linked into the player a pointer to one static
    /// callback below. The delegate type's signature has to match what the native side invokes.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _RegisterOnInitialized(OnInitializedDelegate callback);

    [DllImport("__Internal")]
    private static extern void _RegisterOnMediationLoaded(OnMediationLoadedDelegate callback);

    [DllImport("__Internal")]
    private static extern void _RegisterOnErroronClose(OnErrorDelegate callback);

    [DllImport("__Internal")]
    private static extern void _RegisterOnClick(OnClickDelegate callback);

    [DllImport("__Internal")]
    private static extern void _RegisterOnClose(OnCloseDelegate callback);

    [DllImport("__Internal")]
    private static extern void _RegisterOnShow(OnShowDelegate callback);

    [DllImport("__Internal")]
    private static extern void _RegisterOnReward(OnRewardDelegate callback);
    #endregion

    #region callback declarations
    /// <summary>
    /// Native events deliver every value as a string, including the numeric ad type and the sizes;
    /// the listeners below parse them.
    /// </summary>
    delegate void OnInitializedDelegate(string state);

    delegate void OnMediationLoadedDelegate(string name, string type, string extra, string width, string height);
    
    delegate void OnErrorDelegate(string type, string name, string extra);
    
    delegate void OnClickDelegate(string type, string name, string extra);
    
    delegate void OnCloseDelegate(string type, string name, string extra);
    
    delegate void OnShowDelegate(string type, string name, string extra, string width, string height);
    
    delegate void OnRewardDelegate(string type, string name, string extra);
    #endregion
    

    /// <summary>
    /// The callbacks read this field only on sharedInstance. The copy that RegisterDelegates stores
    /// on other instances is not read by them.
    /// </summary>
    private MobusiMediationDelegate mediationDelegate;
    


    /// <summary>
    /// Creates the shared instance only on the first call. A later call with another delegate
    /// leaves the first delegate in place.
    /// </summary>
    public void SetDelegate(MobusiMediationDelegate mDelegate)
    {
        if (sharedInstance == null)
        {
            sharedInstance = new MobusiIOSDelegate();
            sharedInstance.mediationDelegate = mDelegate;
        }
    }

    #region IOS listeners implementations


    /// <summary>
    /// Lets AOT-compiled code expose this static method to native callers. The initialization state
    /// is received but not acted on.
    /// </summary>
    [MonoPInvokeCallback(typeof(OnInitializedDelegate))]
    protected static void OnInitialized(string state)
    {
    }


    [MonoPInvokeCallback(typeof(OnMediationLoadedDelegate))]
    protected static void OnMediationLoaded(string name, string type, string extra, string width, string height)
    {
        // Width and height arrive as decimal strings; for example, "320" and "50" give bannerSize
        // (320, 50). A value that int.Parse cannot read throws FormatException before the delegate
        // is told.
        MobusiMediation.bannerSize = new Vector2(int.Parse(width), int.Parse(height));
        // The type string holds the enum's integer value, so "1" maps to INTERSTITIAL. Reordering
        // AdTypes changes this mapping.
        sharedInstance.mediationDelegate.OnMediationLoaded((MobusiMediation.AdTypes) int.Parse(type));
    }


    [MonoPInvokeCallback(typeof(OnErrorDelegate))]
    protected static void OnError(string type, string name, string extra)
    {
        // The delegate always receives the fixed description "error" and the extra string. The
        // native name argument is dropped.
        sharedInstance.mediationDelegate.OnError("error",(MobusiMediation.AdTypes) int.Parse(type),extra);
    }


    [MonoPInvokeCallback(typeof(OnCloseDelegate))]
    protected static void OnClose(string type, string name, string extra)
    {
        sharedInstance.mediationDelegate.OnClose((MobusiMediation.AdTypes) int.Parse(type), name, extra);
    }


    [MonoPInvokeCallback(typeof(OnClickDelegate))]
    protected static void OnClick(string type, string name, string extra)
    {
        sharedInstance.mediationDelegate.OnClick((MobusiMediation.AdTypes) int.Parse(type), name, extra);
    }


    [MonoPInvokeCallback(typeof(OnShowDelegate))]
    protected static void OnShow(string type, string name, string extra, string width, string height)
    {
        // Same size update as in OnMediationLoaded. It happens before the delegate runs, so the
        // delegate can already read the new bannerSize.
        MobusiMediation.bannerSize = new Vector2(int.Parse(width), int.Parse(height));
        sharedInstance.mediationDelegate.OnShow((MobusiMediation.AdTypes) int.Parse(type), name, extra);
    }


    [MonoPInvokeCallback(typeof(OnRewardDelegate))]
    protected static void OnReward(string type, string name, string extra)
    {
        sharedInstance.mediationDelegate.OnReward((MobusiMediation.AdTypes) int.Parse(type), name, extra);
    }
    #endregion
    
    /// <summary>
    /// Stores the delegate on this instance and hands every static listener to the native side;
    /// OnError is registered through the _RegisterOnErroronClose entry. Events that arrive later
    /// are routed through sharedInstance, so SetDelegate should run first, as MobusiMediationIOS
    /// does.
    /// </summary>
    public void RegisterDelegates(MobusiMediationDelegate mDelegate)
    {
        mediationDelegate = mDelegate;
        _RegisterOnInitialized(OnInitialized);
        _RegisterOnMediationLoaded(OnMediationLoaded);
        _RegisterOnErroronClose(OnError);
        _RegisterOnClick(OnClick);
        _RegisterOnClose(OnClose);
        _RegisterOnShow(OnShow);
        _RegisterOnReward(OnReward);
    }
}
#endregion

/// <summary>
/// Static entry point for game code. It owns one platform object behind a singleton and forwards
/// each request to it.
/// </summary>
public class MobusiMediation
{
    private static MobusiMediation sharedInstance;

    /// <summary>
    /// Platform object from MobusiMediationFactory; null until InitMobusiWithAppId runs.
    /// </summary>
    private MobusiMediationObject mobusi;

    public static MobusiMediation SharedInstance
    {
        get { return sharedInstance; }
    }

    /// <summary>
    /// The integer values 0 to 3 cross the native boundary. Android passes them to fetch and
    /// isAdTypeLoaded, and both platforms cast received numbers back, so member order is part of
    /// the contract.
    /// </summary>
    public enum AdTypes
    {
        BANNER,
        INTERSTITIAL,
        VIDEOINTERSTITIAL,
        VIDEOREWARDED
    }

    public MobusiMediation()
    {
    }

    /// <summary>
    /// Initialized the mobusi object with the appID of the user.
    /// </summary>
    /// <param name="appId">The string of the app</param>
    public static void InitWithAppId(string appId, MobusiMediationDelegate delegateObject)
    {
        // Only the first call creates and initializes the instance. Later calls do nothing, even
        // with a different appId or delegate.
        if (sharedInstance == null)
        {
            sharedInstance = new MobusiMediation();
            sharedInstance.InitMobusiWithAppId(appId, delegateObject);
        }
    }

    /// <summary>
    /// Shows an add from banner type with the test zone given.
    /// </summary>
    /// <param name="extra">String with the test zone</param>
    public static void ShowBannerWithZone(string extra)
    {
        // Every static method below uses the same guard: without InitWithAppId, the request is
        // logged and dropped.
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
        }
        else
        {
            sharedInstance.ShowBanner(extra);
        }
    }

    /// <summary>
    /// Shows an add from interstitial type with the test zone given.
    /// </summary>
    /// <param name="extra">String with the test zone</param>
    public static void ShowInterstitialWithZone(string extra)
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
        }
        else
        {
            sharedInstance.ShowInterstitial(extra);
        }
    }

    /// <summary>
    /// Shows an add from interstitial video type with the test zone given.
    /// </summary>
    /// <param name="extra">String with the test zone</param>
    public static void ShowVideoInterstitialWithZone(string extra)
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
        }
        else
        {
            sharedInstance.ShowVideo(extra);
        }
    }

    /// <summary>
    /// Shows an add from rewarded video type with the test zone given.
    /// </summary>
    /// <param name="extra">String with the test zone</param>
    public static void ShowVideoRewardedWithZone(string extra)
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
        }
        else
        {
            sharedInstance.ShowVideoRewarded(extra);
        }
    }

    /// <summary>
    /// Fetch a ad banner mediation type.
    /// </summary>
    public static void FetchBannerAd()
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
        }
        else
        {
            sharedInstance.FetchBannerAdMediation();
        }
    }

    /// <summary>
    /// Fetch a ad interstitial mediation type.
    /// </summary>
    public static void FetchInterstitialAd()
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
        }
        else
        {
            sharedInstance.FetchInterstitialAdMediation();
        }
    }

    /// <summary>
    /// Fetch a ad video mediation type.
    /// </summary>
    public static void FetchVideoAd()
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
        }
        else
        {
            sharedInstance.FetchVideoAdMediation();
        }
    }

    /// <summary>
    /// Fetch a ad rewarded mediation type.
    /// </summary>
    public static void FetchRewardedVideoAd()
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
        }
        else
        {
            sharedInstance.FetchRewardedVideoAdMediation();
        }
    }

    /// <summary>
    /// Gets the Banner Availability
    /// </summary>
    /// <returns>Boolean</returns>
    public static bool isBannerReady()
    {
        // The readiness checks report false when not initialized. Callers therefore cannot tell
        // that case apart from an ad that has not loaded yet.
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
            return false;
        }
        return sharedInstance.isBannerReadyMediation();
    }

    /// <summary>
    /// Gets the Interstitial Availability
    /// </summary>
    /// <returns>Boolean</returns>
    public static bool isInterstitialReady()
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
            return false;
        }
        return sharedInstance.isInterstitialReadyMediation();
    }

    /// <summary>
    /// Gets the Interstitial Video Availability
    /// </summary>
    /// <returns>Boolean</returns>
    public static bool isVideoReady()
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
            return false;
        }
        return sharedInstance.isVideoReadyMediation();
    }

    /// <summary>
    /// Gets the Rewarded Video Availability
    /// </summary>
    /// <returns>Boolean</returns>
    public static bool isRewardedVideoReady()
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
            return false;
        }
        return sharedInstance.isRewardedVideoReadyMediation();
    }

    /// <summary>
    /// Set the status to see logging on device
    /// </summary>
    /// <param name="status">Boolean of the state. True == logging On. False == logging Off</param>
    public static void SetLogging(bool status)
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
        }
        else
        {
            sharedInstance.SetLoggingStatus(status);
        }
    }

    /// <summary>
    /// Make a test with the given appId once InitWithAppId has run
    /// </summary>
    public static void InitTest(string appId)
    {
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
        }
        else
        {
            sharedInstance.Test(appId);
        }
    }

    /// <summary>
    /// Hide the banner once InitWithAppId has run
    /// </summary>
    public static void HideBanner()
    {
        // Cleared before the initialization check, so the size reads zero even when no platform
        // object exists to hide anything.
        bannerSize = Vector2.zero;
        if (sharedInstance == null)
        {
            UnityEngine.Debug.LogError("You must call InitWithAppId first");
        }
        else
        {
            sharedInstance.Hide();
        }
    }

    #region Mediation Source functions

    void InitMobusiWithAppId(string appId, MobusiMediationDelegate delegateObject)
    {
        // Keeps the same instance from initializing its platform object twice.
        if (mobusi == null)
        {
            // The factory returns an object only on iOS and Android players and null elsewhere.
            mobusi = MobusiMediationFactory.InitMediationObjects();
            mobusi.InitMobusiWithAppId(appId, delegateObject);
        }
    }

    void ShowBanner(string extra)
    {
        // The forwarding methods below call mobusi directly. The static guards only establish that
        // sharedInstance exists, not that mobusi is set.
        mobusi.ShowBannerWithZoneId(extra);
    }

    void ShowInterstitial(string extra)
    {
        mobusi.ShowInterstitialWithZoneId(extra);
    }

    void ShowVideo(string extra)
    {
        mobusi.ShowVideoInterstitialWithZoneId(extra);
    }

    void ShowVideoRewarded(string extra)
    {
        mobusi.ShowVideoRewardedWithZoneId(extra);
    }
    #endregion

    #region fetch functions

    void FetchBannerAdMediation()
    {
        mobusi.FetchBannerAd();
    }

    void FetchInterstitialAdMediation()
    {
        mobusi.FetchInterstitialAd();
    }

    void FetchVideoAdMediation()
    {
        mobusi.FetchVideoAd();
    }

    void FetchRewardedVideoAdMediation()
    {
        mobusi.FetchRewardedVideoAd();
    }

    bool isBannerReadyMediation()
    {
        return mobusi.IsBannerReady();
    }

    bool isInterstitialReadyMediation()
    {
        return mobusi.IsInterstitialReady();
    }

    bool isVideoReadyMediation()
    {
        return mobusi.IsVideoReady();
    }

    bool isRewardedVideoReadyMediation()
    {
        return mobusi.IsRewardedVideoReady();
    }
    #endregion

    void SetLoggingStatus(bool status)
    {
        mobusi.SetLogging(status);
    }

    void Test(string appID)
    {
        mobusi.InitTest(appID);
    }
    
    #region Banner Mediation Functions

    /// <summary>
    /// Last banner size reported by a platform load or show callback. It is zero until one arrives
    /// and again after HideBanner, and being static, readers see the latest write.
    /// </summary>
    public static Vector2 bannerSize = Vector2.zero;

    void Hide()
    {
        mobusi.Hide();
    }
    #endregion
}
