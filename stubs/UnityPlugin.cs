// Stand-in for the Mobusi mediation SDK's Java plugin: no real ads. Every ad type loads at init and again on fetch;
// a loaded ad shows (a rewarded video also rewards, a full-screen one closes) and is spent until fetched again.
using UnityEngine;

namespace com.mobusi.mediationlayer.plugin.unity
{
	public static class UnityPlugin
	{
		private const string Provider = "stand-in";
		public static AndroidJavaProxy listener;
		private static bool[] loaded = new bool[4];

		public static void Reset()
		{
			listener = null;
			loaded = new bool[4];
		}

		public static void init(object activity, string appId, AndroidJavaProxy unityListener)
		{
			Debug.Log("Mobusi SDK: init " + appId);
			listener = unityListener;
			Send("onInit", true);
			for (int type = 0; type < loaded.Length; type++)
			{
				fetch(activity, type);
			}
		}

		public static void fetch(object activity, int type)
		{
			loaded[type] = true;
			Send("onMediationTypeLoad", type);
		}

		public static bool isAdTypeLoaded(int type)
		{
			return loaded[type];
		}

		public static void showBanner(object activity, string zone)
		{
			Show(0, zone);
		}

		public static void showInterstitial(object activity, string zone)
		{
			Show(1, zone);
		}

		public static void showVideo(object activity, string zone)
		{
			Show(2, zone);
		}

		public static void showRewardedVideo(object activity, string zone)
		{
			Show(3, zone);
		}

		public static void setLogging(bool status)
		{
			Debug.Log("Mobusi SDK: logging " + status);
		}

		public static void initTest(object activity, string appId)
		{
			Debug.Log("Mobusi SDK: test " + appId);
		}

		public static void hide(object activity)
		{
			Debug.Log("Mobusi SDK: banner hidden");
		}

		private static void Show(int type, string zone)
		{
			Debug.Log("Mobusi SDK: show ad type " + type + " at " + zone);
			if (!loaded[type])
			{
				Send("onError", "no ad loaded", type, zone);
				return;
			}
			loaded[type] = false;
			Send("onShow", type, Provider, zone, type == 0 ? 320 : 1080, type == 0 ? 50 : 1920);
			if (type == 3)
			{
				Send("onReward", type, Provider, zone);
			}
			if (type != 0)
			{
				Send("onClose", type, Provider, zone);
			}
		}

		private static void Send(string method, params object[] args)
		{
			AndroidJavaProxy target = listener;
			Engine.Post(() => target.Invoke(method, args));
		}
	}
}
