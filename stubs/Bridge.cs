// Stand-in for AlleTro.Bridge, the game's native bridge to the store (billing), Google Play Games, local
// notifications and Google Analytics. Events reach the game on the next frame, while their name is listened to.
// The store answers unpaid: only a test's own TestPurchase call makes a product owned.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievementInfo
{
	public string Id;
	public bool Obtained;
}

namespace AlleTro
{
	public static class Bridge
	{
		public static event Action<string, string, string, bool> OnTransactionComplete;
		public static event Action<bool, string, string> OnProductConsumed;
		public static event Action<bool> OnBillingConnected;
		public static event Action<bool> OnRetrieveProductFinished;
		public static event Action<bool> OnGameCenterAuth;
		public static event Action<bool, int> OnScoreLoaded;
		public static event Action<List<AchievementInfo>> OnAchievementsLoaded;
		public static event Action OnPlayerDisconnected;

		private static HashSet<string> listeners = new HashSet<string>();
		public static HashSet<string> Products = new HashSet<string>();
		public static bool RetrieveFails;
		public static bool IsPlayerConnected { get; private set; }
		public static List<string> Notifications = new List<string>();
		public static int Badge;
		public static List<string> Analytics = new List<string>();

		// The player's account: it outlives the app, so only Reset(true) clears it.
		private static HashSet<string> owned = new HashSet<string>();
		private static Dictionary<string, int> scores = new Dictionary<string, int>();
		private static HashSet<string> registered = new HashSet<string>();
		private static HashSet<string> obtained = new HashSet<string>();

		public static void Reset(bool account)
		{
			OnTransactionComplete = null;
			OnProductConsumed = null;
			OnBillingConnected = null;
			OnRetrieveProductFinished = null;
			OnGameCenterAuth = null;
			OnScoreLoaded = null;
			OnAchievementsLoaded = null;
			OnPlayerDisconnected = null;
			listeners.Clear();
			Products.Clear();
			RetrieveFails = false;
			IsPlayerConnected = false;
			Notifications.Clear();
			Analytics.Clear();
			registered.Clear();
			if (account)
			{
				owned.Clear();
				scores.Clear();
				obtained.Clear();
			}
		}

		public static void addEventListener(string name)
		{
			listeners.Add(name);
		}

		public static void removeEventListener(string name)
		{
			listeners.Remove(name);
		}

		private static void Post(string name, Action raise)
		{
			Engine.Post(() =>
			{
				if (listeners.Contains(name))
				{
					raise();
				}
			});
		}

		public static void addProduct(string productId)
		{
			Products.Add(productId);
		}

		public static void SubscribeInAppPurchases()
		{
			Debug.Log("Store: " + Products.Count + " products");
		}

		public static void loadStore()
		{
			Debug.Log("Store: connected");
			Post("ON_BILLING_SETUP_FINISHED", () => OnBillingConnected(true));
		}

		public static void RetrieveProducDetails()
		{
			Post("ON_RETRIEVE_PRODUC_FINISHED", () => OnRetrieveProductFinished(!RetrieveFails));
		}

		public static bool IsProductPurchased(string productId)
		{
			return owned.Contains(productId);
		}

		public static void TestPurchase(string productId, string error = null)
		{
			if (error == null)
			{
				owned.Add(productId);
			}
			Post("ON_PRODUCT_PURCHASED", () => OnTransactionComplete(error == null ? "PURCHASED" : "FAILED", productId, error, error == null));
		}

		public static void Consume(string productId)
		{
			bool wasOwned = owned.Remove(productId);
			Post("ON_PRODUCT_CONSUMED", () => OnProductConsumed(wasOwned, productId, wasOwned ? null : "BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED"));
		}

		public static void initGameCenterManager()
		{
			IsPlayerConnected = true;
			Debug.Log("Play Games: local player signed in");
			Post("GAME_CENTER_PLAYER_AUTHENTICATED", () => OnGameCenterAuth(true));
		}

		public static void DisconnectPlayer()
		{
			IsPlayerConnected = false;
			Post("PLAYER_DISCONNECTED", () => OnPlayerDisconnected());
		}

		public static void loadCurrentPlayerScore(string leaderboardId)
		{
			int score = scores.GetValueOrDefault(leaderboardId);
			Post("GAME_CENTER_LEADERBOARD_SCORE_LOADED", () => OnScoreLoaded(true, score));
		}

		public static void reportScore(int score, string leaderboardId)
		{
			Debug.Log("Play Games: score " + score + " reported to " + leaderboardId);
			scores[leaderboardId] = Math.Max(score, scores.GetValueOrDefault(leaderboardId));
		}

		public static void showLeaderboard(string leaderboardId)
		{
			Debug.Log("Play Games: showing leaderboard " + leaderboardId);
		}

		public static void RegisterAchievement(string achievementId)
		{
			registered.Add(achievementId);
		}

		public static void LoadAchievements()
		{
			List<AchievementInfo> list = registered.Select(id => new AchievementInfo { Id = id, Obtained = obtained.Contains(id) }).ToList();
			Post("GAME_CENTER_ACHIEVEMENTS_LOADED", () => OnAchievementsLoaded(list));
		}

		public static void UnlockAchievement(string achievementId)
		{
			Debug.Log("Play Games: achievement " + achievementId + " unlocked");
			obtained.Add(achievementId);
		}

		public static bool IsAchievementObtained(string achievementId)
		{
			return obtained.Contains(achievementId);
		}

		public static void RequestNotificationPermissions()
		{
			Debug.Log("Notifications: permission requested");
		}

		public static void CancelAllLocalNotifications()
		{
			Notifications.Clear();
		}

		public static void ApplicationIconBadgeNumber(int number)
		{
			Badge = number;
		}

		public static void ScheduleNotification(int seconds, string text, bool sound, int badge)
		{
			Debug.Log("Notification in " + seconds + "s: " + text);
			Notifications.Add(text);
		}

		public static void StartSessionGoogleAnalytics(GoogleAnalyticsV3 tracker)
		{
			Debug.Log("Analytics: session started" + (tracker == null ? " without a tracker" : ""));
			Analytics.Add(tracker == null ? "no tracker" : "session");
		}

		public static void logEventGoogleAnalytics(string category, string action, string label, object value)
		{
			Debug.Log("Analytics: " + category + "/" + action + "/" + label);
			Analytics.Add(category + "/" + action + "/" + label);
		}
	}
}
