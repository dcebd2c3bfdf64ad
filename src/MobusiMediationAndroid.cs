/*
 * Implements the platform object for Android by calling static methods of a Java plugin class and
 * receiving its events through a Java interface proxy. InitMobusiWithAppId looks up the current
 * Unity activity and the plugin class, and every other method relies on those fields, so it must
 * run first. Commands are posted to the activity's UI thread with runOnUiThread, while the
 * readiness checks call the plugin directly and return its answer. Events come back on
 * MobusiMediationListener, which casts the integer ad type to AdTypes and forwards the event to
 * the delegate.
 */
using UnityEngine;

public class MobusiMediationAndroid:MobusiMediationObject
{
    private MobusiMediationDelegate delegateObject;
    
    private AndroidJavaClass unityPlayer;
    private AndroidJavaObject activity;
    private AndroidJavaClass gate;
    
    public MobusiMediationAndroid()
    {
        
    }
    public void InitMobusiWithAppId(string appId, MobusiMediationDelegate delegateObject)
    {
        this.delegateObject = delegateObject;

        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        gate = new AndroidJavaClass("com.mobusi.mediationlayer.plugin.unity.UnityPlugin");

        // Both runnables go to the same UI thread queue, so logging is turned on before init runs;
        // SetLogging can change it later.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            gate.CallStatic("setLogging", true); 
        }));
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            // The listener proxy is handed to the plugin here. The plugin then calls it by method
            // name for every later event.
            gate.CallStatic("init", new object[] { activity, appId, new MobusiMediationListener(this.delegateObject) });
        }));
    }

    public void ShowBannerWithZoneId(string zoneId)
    {
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            // The lambda captures zoneId and the activity field. The plugin call happens later on
            // the UI thread, after this method has returned.
            gate.CallStatic("showBanner",new object[]{ activity,zoneId}); 
        }));
    }

    public void ShowInterstitialWithZoneId(string zoneId)
    {
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            gate.CallStatic("showInterstitial", new object[] {activity, zoneId}); 
        }));
    }

    public void ShowVideoInterstitialWithZoneId(string zoneId)
    {
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        { 
            gate.CallStatic("showVideo", new object[] {activity,zoneId});
        }));
    }

    public void ShowVideoRewardedWithZoneId(string zoneId)
    {
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            gate.CallStatic("showRewardedVideo", new object[] {activity,zoneId});
        }));
    }

    public void SetLogging(bool status)
    {
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            gate.CallStatic("setLogging", new object[] {status});
        }));
    }

    public void InitTest(string appId)
    {
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            gate.CallStatic("initTest", new object[] {activity,appId});
        }));
    }

    public void Hide()
    {
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            gate.CallStatic("hide", new object[] {activity});
        }));
    }
    
    public void FetchBannerAd()
    {
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        { 
            // fetch takes the AdTypes value as an int, here 0 for BANNER.
            gate.CallStatic("fetch", new object[] {activity,(int)MobusiMediation.AdTypes.BANNER});
        }));
    }

    public void FetchInterstitialAd()
    {
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            gate.CallStatic("fetch", new object[] {activity,(int)MobusiMediation.AdTypes.INTERSTITIAL});
        }));
    }

    public void FetchVideoAd()
    {
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            gate.CallStatic("fetch", new object[] {activity,(int)MobusiMediation.AdTypes.VIDEOINTERSTITIAL});
        }));
    }

    public void FetchRewardedVideoAd()
    {
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        { 
            gate.CallStatic("fetch", new object[] {activity,(int)MobusiMediation.AdTypes.VIDEOREWARDED});
        }));
    }

    public bool IsBannerReady()
    {
        // Runs synchronously on the calling thread rather than the UI thread, so the answer comes
        // back at once. It can be false while a queued fetch is still pending.
        return gate.CallStatic<bool>("isAdTypeLoaded", new object[] {(int)MobusiMediation.AdTypes.BANNER});
    }

    public bool IsInterstitialReady()
    {
        return gate.CallStatic<bool>("isAdTypeLoaded", new object[] {(int)MobusiMediation.AdTypes.INTERSTITIAL});
    }

    public bool IsVideoReady()
    {
        return gate.CallStatic<bool>("isAdTypeLoaded", new object[] {(int)MobusiMediation.AdTypes.VIDEOINTERSTITIAL});
    }

    public bool IsRewardedVideoReady()
    {
        return gate.CallStatic<bool>("isAdTypeLoaded", new object[] {(int)MobusiMediation.AdTypes.VIDEOREWARDED});
    }

    /// <summary>
    /// Implements the Java interface named in the base constructor. The plugin invokes these
    /// methods by name, so their names and parameter types have to stay as they are.
    /// </summary>
    private class MobusiMediationListener : AndroidJavaProxy
    {
        private MobusiMediationDelegate delegateObject;

        public MobusiMediationListener(MobusiMediationDelegate del) :
            base("com.mobusi.mediationlayer.plugin.unity.UnityPlugin$UnityPluginListener")
        {
            this.delegateObject = del;
        }

        /// <summary>
        /// The init result is received and ignored.
        /// </summary>
        void onInit(bool state)
        {
        }

        void onMediationTypeLoad(int type)
        {
            Debug.Log("Android onMediationLoaded");
            this.delegateObject.OnMediationLoaded((MobusiMediation.AdTypes) type);
        }

        void onClose(int type, string name, string extra)
        {
            Debug.Log("Android onClose");
            this.delegateObject.OnClose((MobusiMediation.AdTypes) type, name, extra);
        }

        void onClick(int type, string name, string extra)
        {
            Debug.Log("Android onClick");
            this.delegateObject.OnClick((MobusiMediation.AdTypes) type,name, extra);
        }

        /// <summary>
        /// Unlike the other events, the description comes first and the type second, matching the
        /// delegate's OnError order.
        /// </summary>
        void onError(string description, int type, string extra)
        {
            Debug.Log("Android onError");
            this.delegateObject.OnError(description,(MobusiMediation.AdTypes) type, extra);
        }

        void onShow(int type, string name, string extra, int width, int height)
        {
            Debug.Log("Android onShow "+width+" "+height);
            // Width and height arrive as ints and update the shared size before the delegate runs.
            MobusiMediation.bannerSize = new Vector2(width, height);
            this.delegateObject.OnShow((MobusiMediation.AdTypes) type, name, extra);
        }

        void onReward(int type, string name, string extra)
        {
            Debug.Log("Android onReward");
            this.delegateObject.OnReward((MobusiMediation.AdTypes) type, name, extra);
        }
    }
}
