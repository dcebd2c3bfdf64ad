using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AppEventHandler : MonoBehaviour, MobusiMediationDelegate {
	public delegate void ApplicationDidBecameActive();
	public event ApplicationDidBecameActive OnApplicationDidBecameActive = delegate {};
	
	public delegate void TransactionCompleteEventHandler(bool succeeded);
	public event TransactionCompleteEventHandler OnTransactionFinished = delegate {};
	
	private int[] NotificationsTime = {172800, 432000, 604800, 1296000, 2074000, 2592000, 5184000};
	public static readonly string[] Achievements = new string[]{"achievement_slow_robber", "achievement_regular_robber", "achievement_fast_robber", "achievement_faster_robber", "achievement_the_fastest_robber"};
	public static readonly int[] AchievementPoints = {2500, 10000, 100000, 1000000, 2000000};
	
	public static int RacesBetweenAds = 2;

	private static AppEventHandlerData appData;
	private static float totalTime = 0.0f;
	public float TimeBetweenAds = 30.0f;
	private static int addRaces = 1;
	
	public const string DoubleCoinsId = "com.om.my.free.little.pony.doublecoins";
	public const string NoAdsId = "com.om.my.free.little.pony.noads";
	
	public const string PackIniId = "com.om.my.free.little.pony.boostpackoffer";
	public const string PackStarterId = "com.om.my.free.little.pony.starterpackoffer";
	public const string PackSkinsId = "com.om.my.free.little.pony.pack02";
	public const string PackCarsId = "com.om.my.free.little.pony.unlockalloffer";
	public const string PackStarterShopId = "com.om.my.free.little.pony.starterpack";
	public const string PackBoostId = "com.om.my.free.little.pony.boostpack";
	public const string PackShopSkinsId = "com.om.my.free.little.pony.unlockallskins";
	public const string PackShopCarsId = "com.om.my.free.little.pony.unlockall";
	
	private const string player3Id = "com.om.my.free.little.pony.misty";
	private const string player4Id = "com.om.my.free.little.pony.daisy";
	private const string oldUnlockAllId = "com.om.my.free.little.pony.unlockall";
	

	private string[] NotificationsText;
	private string FreeGiftText;
	
	private bool isiOSorAndroid;
	private static bool listnersAddedBilling = false;

	private const string admobPremiumAdUnit = "YOUR_ADMOB_AD_UNIT_ID";

	private bool firstAppLauch;
	private bool achievementsLoaded;
	private int playerConnectionAttemps;
	private int maxConnectionAttemps = 3;
	private bool checkPurchases;
	private bool firstAd = true;
	private bool firstAdLoaded;

	

	private static AppEventHandler instance;

	public static AppEventHandler Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		appData = AppEventHandlerData.Instance;
		this.InitIOS();
		this.InitAndroid();
		isiOSorAndroid = Application.platform == RuntimePlatform.Android || 
		                 Application.platform == RuntimePlatform.IPhonePlayer;
		InitBilling();

	}
	
	private void InitAchievements()
	{
		for(int i=0; i<Purchases.PurchasesManager.Instance.Characters.Length; i++)
		{
			if(!string.IsNullOrEmpty(Purchases.PurchasesManager.Instance.Characters[i].AchievementId))
			{
				AlleTro.Bridge.RegisterAchievement(Purchases.PurchasesManager.Instance.Characters[i].AchievementId);
			}
		}		
		
		for(int i=0; i<Purchases.PurchasesManager.Instance.Vehicles.Length; i++)
		{
			if(!string.IsNullOrEmpty(Purchases.PurchasesManager.Instance.Vehicles[i].AchievementId))
			{			
				AlleTro.Bridge.RegisterAchievement(Purchases.PurchasesManager.Instance.Vehicles[i].AchievementId);
			}
		}		
		
		AlleTro.Bridge.LoadAchievements();
		AlleTro.Bridge.OnAchievementsLoaded += OnAchievementsLoaded;
		AlleTro.Bridge.addEventListener("GAME_CENTER_ACHIEVEMENTS_LOADED");
	}
	
	private void OnAchievementsLoaded(List<AchievementInfo> achievementList)
	{
		for(int i=0; i<Purchases.PurchasesManager.Instance.Characters.Length; i++)
		{
			if(Purchases.PurchasesManager.Instance.Characters[i].Currency != Purchases.CurrencyType.RealMoney)
			{
			    AchievementInfo achInfo = getAchievement(Purchases.PurchasesManager.Instance.Characters[i].AchievementId, achievementList);
				if(achInfo == null)
				{
					continue;
				}
				
				if(Purchases.PurchasesManager.Instance.Characters[i].IsUnlocked && !achInfo.Obtained)
				{
					AlleTro.Bridge.UnlockAchievement(achInfo.Id);
				}
				else if(!Purchases.PurchasesManager.Instance.Characters[i].IsUnlocked && achInfo.Obtained)
				{
					Purchases.PurchasesManager.Instance.UnlockCharacter(i, false, true);
				}
			}
		}		
		
		for(int i=0; i<Purchases.PurchasesManager.Instance.Vehicles.Length; i++)
		{
			if(Purchases.PurchasesManager.Instance.Vehicles[i].Currency != Purchases.CurrencyType.RealMoney)
			{
			    AchievementInfo achInfo = getAchievement(Purchases.PurchasesManager.Instance.Vehicles[i].AchievementId, achievementList);
				if(achInfo == null)
				{
					continue;
				}
				
				if(Purchases.PurchasesManager.Instance.Vehicles[i].IsUnlocked && !achInfo.Obtained)
				{
					AlleTro.Bridge.UnlockAchievement(achInfo.Id);
				}
				else if(!Purchases.PurchasesManager.Instance.Vehicles[i].IsUnlocked && achInfo.Obtained)
				{
					Purchases.PurchasesManager.Instance.UnlockVehicle(i, false, true);
				}
			}
		}
		achievementsLoaded = true;
		AlleTro.Bridge.removeEventListener("GAME_CENTER_ACHIEVEMENTS_LOADED");
		AlleTro.Bridge.OnAchievementsLoaded-= OnAchievementsLoaded;
	}
	
	private AchievementInfo getAchievement(string id, List<AchievementInfo> achievementList)
	{
		return achievementList.Find(achievement => achievement.Id == id);
	}

	// Use this for initialization
	void Start () {

		MobusiMediation.InitWithAppId("YOUR_MOBUSI_APP_ID",this);
		Debug.Log("MOBUSIMEDIATION--> INIT MEDIATION");
		TranslationsManager tm = TranslationsManager.Instance;
		NotificationsText = new string[7];
		NotificationsText[0] = tm.GetTranslationWithFullId("NOTIFICACIONES/NOTIFICACION_01");
		NotificationsText[1] = tm.GetTranslationWithFullId("NOTIFICACIONES/NOTIFICACION_02");
		NotificationsText[2] = tm.GetTranslationWithFullId("NOTIFICACIONES/NOTIFICACION_03");
		NotificationsText[3] = tm.GetTranslationWithFullId("NOTIFICACIONES/NOTIFICACION_04");
		NotificationsText[4] = tm.GetTranslationWithFullId("NOTIFICACIONES/NOTIFICACION_05");
		NotificationsText[5] = tm.GetTranslationWithFullId("NOTIFICACIONES/NOTIFICACION_06");
		NotificationsText[6] = tm.GetTranslationWithFullId("NOTIFICACIONES/NOTIFICACION_07");
		string symbol = "⛽";
		FreeGiftText = symbol + " " + tm.GetTranslationWithFullId("NOTIFICACIONES/FREE_GIFT") + " " + symbol;
		
		AlleTro.Bridge.StartSessionGoogleAnalytics(GetComponent<GoogleAnalyticsV3>());

		if(isiOSorAndroid)
		{		
			StartCoroutine("FirstAd");
			if(isiOSorAndroid && GameData.LoadNoAds()) AlleTro.Bridge.initGameCenterManager();
			AlleTro.Bridge.RequestNotificationPermissions ();
			AlleTro.Bridge.CancelAllLocalNotifications();
			AlleTro.Bridge.ApplicationIconBadgeNumber(0);
		}
		GameData.DisableFirstTimeUseBehaviourIfNecessary();
	}

	private IEnumerator FirstAd(){
		
		while(!firstAdLoaded){
			Debug.Log(">> Waiting one more second");
			yield return new WaitForSeconds(1);
		}
		yield return new WaitForSeconds(1);
		if(firstAdLoaded)
			DelayedGUIControllerMobusi();
			
	}
	

	private void InitIOS( ) {
		#if UNITY_IPHONE
		#endif
	}
	
	private void InitAndroid( ) {
		#if UNITY_ANDROID
		AlleTro.Bridge.addEventListener("GAME_CENTER_PLAYER_AUTHENTICATED");
		AlleTro.Bridge.addEventListener("GAME_CENTER_LEADERBOARD_SCORE_LOADED");
		AlleTro.Bridge.addEventListener("PLAYER_DISCONNECTED");
		AlleTro.Bridge.OnGameCenterAuth += OnGameCenterAuth;
		AlleTro.Bridge.OnScoreLoaded += OnScoreLoaded;
		AlleTro.Bridge.OnPlayerDisconnected += OnPlayerDisconnected;
		if(AlleTro.Bridge.IsPlayerConnected)
		{
			OnGameCenterAuth (true);
		}
		
		int attempsPlayer = GameData.LoadPlayerConnectionAttemps();
		if(GameData.LoadPlayerConnected() || attempsPlayer < maxConnectionAttemps)
		{
			attempsPlayer++;
			GameData.SavePlayerConnectionAttemps(attempsPlayer);
			AlleTro.Bridge.initGameCenterManager ();	
		}
		
		#endif
	}


	private void InitBilling()
	{
		if(listnersAddedBilling) return;
		AlleTro.Bridge.addProduct(AppEventHandler.DoubleCoinsId);
		AlleTro.Bridge.addProduct(AppEventHandler.NoAdsId);
		AlleTro.Bridge.addProduct(AppEventHandler.player3Id);
		AlleTro.Bridge.addProduct(AppEventHandler.player4Id);
		AlleTro.Bridge.addProduct(AppEventHandler.oldUnlockAllId);
		
		for(int i=0; i<Purchases.PurchasesManager.Instance.Vehicles.Length; i++)
		{
			if(Purchases.PurchasesManager.Instance.Vehicles[i].Currency == Purchases.CurrencyType.RealMoney
				&& !string.IsNullOrEmpty(Purchases.PurchasesManager.Instance.Vehicles[i].ProductId))
			{
				AlleTro.Bridge.addProduct(Purchases.PurchasesManager.Instance.Vehicles[i].ProductId);
			}
		}		
		
		for(int i=0; i<Purchases.PurchasesManager.Instance.Characters.Length; i++)
		{
			if(Purchases.PurchasesManager.Instance.Characters[i].Currency == Purchases.CurrencyType.RealMoney
				&& !string.IsNullOrEmpty(Purchases.PurchasesManager.Instance.Characters[i].ProductId))
			{
				AlleTro.Bridge.addProduct(Purchases.PurchasesManager.Instance.Characters[i].ProductId);
			}
		}
		
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.Packs)
		{
			AlleTro.Bridge.addProduct(item.Id);
		}
		
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.CoinPacks)
		{
			AlleTro.Bridge.addProduct(item.Id);
		}
		
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.BuckPacks)
		{
			AlleTro.Bridge.addProduct(item.Id);
		}
		
		AlleTro.Bridge.addEventListener("ON_PRODUCT_PURCHASED");
		AlleTro.Bridge.addEventListener("ON_PRODUCT_CONSUMED");
		AlleTro.Bridge.OnProductConsumed += OnProductConsumed;
		AlleTro.Bridge.addEventListener("ON_BILLING_SETUP_FINISHED");
		AlleTro.Bridge.OnBillingConnected += OnBillingConnected;
		AlleTro.Bridge.OnTransactionComplete += OnTransactionComplete;
		AlleTro.Bridge.SubscribeInAppPurchases();
		AlleTro.Bridge.loadStore();
		
		listnersAddedBilling = true;
	}

	private void OnApplicationQuit()
	{
		GameData.SaveToDisk();
	}
	
	private void OnApplicationPause(bool paused) {
		
		if(paused) {			
			GameData.SaveMissionsAttributes();
			
			if(SoundManager.Instance != null)
				SoundManager.Instance.PauseAllSounds();
			
			GameData.SaveToDisk();
			if(isiOSorAndroid && NotificationsText != null) {
				for(int i=0; i < NotificationsTime.Length; i++) {
					AlleTro.Bridge.ScheduleNotification(NotificationsTime[i], NotificationsText[i], true, 1);
				}
				
				if(ShopCharacter.Instance != null && !ShopCharacter.Instance.IsFreeBoxAvailable())
				{
					int timeToBox = (int)(new TimeSpan(ShopCharacter.Instance.GetNextFreeBoxTime().Ticks - DateTime.UtcNow.Ticks)).TotalSeconds;
					int timeToReset = (int)(new TimeSpan(ShopCharacter.Instance.GetNextFreeBoxResetTime().Ticks - DateTime.UtcNow.Ticks)).TotalSeconds;
					if(ShopCharacter.Instance.MaxFreeBoxes())
					{
						AlleTro.Bridge.ScheduleNotification(timeToReset, FreeGiftText, true, 1);
					}
					else
					{
						AlleTro.Bridge.ScheduleNotification((timeToBox < timeToReset ? timeToBox : timeToReset), FreeGiftText, true, 1);
					}
				}
			}
			
			if(GameAttribute.gameAttribute != null && GUIController.instance != null)
			{
				if(!GameAttribute.gameAttribute.pause || GUIController.instance.IsResuming())
				{
					GUICallbacks.instance.OnClickGPSuspend();
				}
			}
			
		} else {
			if(SoundManager.Instance != null)
				SoundManager.Instance.ResumeAllSounds();
			
			if(GUIController.Instance != null)
				GUIController.Instance.FreeBox();
			
			if(isiOSorAndroid) {
				AlleTro.Bridge.CancelAllLocalNotifications();
				AlleTro.Bridge.ApplicationIconBadgeNumber(0);
			}
			
			if(GameAttribute.gameAttribute != null && GameAttribute.gameAttribute.suspended)
			{
				GUICallbacks.instance.OnClickGPResumeSuspend();
			}

			OnApplicationDidBecameActive();
		}
	}
	
	private void delayedShowPromotion()
	{
		StartCoroutine(DelayedShowPromotion());
	}
	
	private IEnumerator DelayedShowPromotion()
	{
		yield return new WaitForSeconds(5.0f);
		while(GUIController.Instance==null || GUIController.Instance.IsPanelNews()){
			yield return 0;
		}
		ShowPromotion();
	}
	
	void Update () {
		if(isiOSorAndroid  && PatternSystem.instance.GetLoadingComplete() && !GameData.LoadTutorial()) {
			if(GameAttribute.gameAttribute != null && !GameAttribute.gameAttribute.isPlaying && GUIController.Instance !=null && GUIController.instance.IsPanelIni() && !GUIController.instance.IsPanelReward() && !GUIController.instance.IsPanelNews()) {
				totalTime += Time.deltaTime;
				if(totalTime >= TimeBetweenAds && GUIController.instance.IsPanelIni() &&
				   GameController.Instance != null && !GameController.instace.noAds) {
					if(MobusiMediation.isInterstitialReady()){
						AlleTro.Bridge.logEventGoogleAnalytics ("Ads","Show Static","main-menu",null);	
						MobusiMediation.ShowInterstitialWithZone("main-menu");	
					}else{
						Debug.Log("MOBUSIMEDIATION--> El interstitial no esta ready, fetcheando de nuevo");
						MobusiMediation.FetchInterstitialAd();
					}			
					totalTime = 0.0f;
				}
			}
		}
		if(checkPurchases)
		{
			checkPendingPurchases();
			checkPurchases = false;
		}		
		// Control de Salir, siempre ha de funcionar ya este fuera del juego o dentro
		if(Input.GetKeyUp(KeyCode.Escape)) {

			if(GUIController.Instance != null && !GUIController.instance.IsPanelPause() &&
				!GUIController.instance.IsPanelConsumibles() ) {
				GUICallbacks.instance.OnClickGPPause();	
			}

			if(GUIController.Instance!=null){
				Dialog dialog = Dialog.Create(Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_48"),
				                              Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_49"),
				                              Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_50"),
				                              Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_51"));
				dialog.OnComplete+= OnQuitDialogComplete;
			}
		}
	}
	
	private void OnQuitDialogComplete(bool result)
	{
		if(result == true) {		
			if(isiOSorAndroid) {
				for(int i=0; i < NotificationsTime.Length; i++) {
					AlleTro.Bridge.ScheduleNotification(NotificationsTime[i], NotificationsText[i], true, 1);
				}
				
				if(ShopCharacter.Instance!=null && !ShopCharacter.Instance.IsFreeBoxAvailable())
				{
					int timeToBox = (int)(new TimeSpan(ShopCharacter.Instance.GetNextFreeBoxTime().Ticks - DateTime.UtcNow.Ticks)).TotalSeconds;
					int timeToReset = (int)(new TimeSpan(ShopCharacter.Instance.GetNextFreeBoxResetTime().Ticks - DateTime.UtcNow.Ticks)).TotalSeconds;
					if(ShopCharacter.Instance.MaxFreeBoxes())
					{
						AlleTro.Bridge.ScheduleNotification(timeToReset, FreeGiftText, true, 1);
					}
					else
					{
						AlleTro.Bridge.ScheduleNotification((timeToBox < timeToReset ? timeToBox : timeToReset), FreeGiftText, true, 1);
					}
				}
			}
			Application.Quit();
		}
	}
	
	private void OnApplicationDidEnterBackground() {
	}
	
	private void OnApplicationWillResignActive() {
	}

	private void OnApplicationDidBecomeActive() {
	}
	
	public static bool IsPlayerGameCenterAuthenticated() {
		return GameData.LoadPlayerConnected();
	}
	
	public void OnGameCenterAuth(bool resultIsSucceeded) {
		GameData.SavePlayerConnected(true);
		if(GameData.LoadShowingLeaderboard())
		{
			GameData.SaveShowingLeaderboard(false);
			AlleTro.Bridge.showLeaderboard(appData.LeaderboardId);
		}
		
		AlleTro.Bridge.loadCurrentPlayerScore(appData.LeaderboardId);
		
		for(int i = 0; i < AchievementPoints.Length; ++i) {
			if(GameData.LoadHighScore() >= AchievementPoints[i]) {
				AlleTro.Bridge.UnlockAchievement(Achievements[i]);
			}
		}
		if(!achievementsLoaded) InitAchievements();
	}
	
	public void OnScoreLoaded(bool resultIsSucceeded, int loadedScore) {
		if(resultIsSucceeded) {
			if(loadedScore > GameData.LoadHighScore()) {
				GameData.SaveHighScore(loadedScore);
				GUIController.instance.SetHighScore(GameData.LoadHighScore());
			}

			if(GameData.LoadHighScore() > 0 && GameData.LoadHighScore() > loadedScore) {
				AlleTro.Bridge.reportScore(GameData.LoadHighScore(), appData.LeaderboardId);
			}
		}
	}
	
	private void OnPlayerDisconnected() {
		GameData.SavePlayerConnected(false);
	}
	
	private void OnTransactionComplete(string state, string productIdentifier, string error, bool isSuccess)
	{
		if(isSuccess)
		{
			OnProcessingPurchasedProduct(productIdentifier);	
			if(SoundManager.Instance != null)
			{
				SoundManager.Instance.Play("BuyClick");
			}
			OnTransactionFinished(true);
		}
		else
		{
			if(error == "ON_BILLING_SETUP_FINISHED" || error == "BILLINGHELPERR_USER_CANCELLED")
			{
				if(GameData.LoadBuyingNutsFromSaveMe())
				{
					GameData.SaveBuyingNutsFromSaveMe(false);
					GameController.instace.ResetSaveMe();
				}
			}
			if(error == "BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE")
			{
				Dialog dialog = Dialog.Create(Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_37"),
					Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_38"));
				dialog.OnComplete+=OnCompleteMessage;
			}
			
			else if(error == "BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED")
			{
				Dialog dialog = Dialog.Create(Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_40"),
					Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_41"));
				dialog.OnComplete+=OnCompleteMessage;
			}
			
			else if(error == "BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE" ||
			  	 error == "BILLING_RESPONSE_RESULT_DEVELOPER_ERROR" ||
			  	 error == "BILLING_RESPONSE_RESULT_ERROR" ||
			  	 error == "BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED") 
			{
				Dialog dialog = Dialog.Create(Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_35"),
					Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_36"));
				dialog.OnComplete+=OnCompleteMessage;
			}
			
			if(ShopCharacter.Instance!=null) ShopCharacter.instance.buying = false;
			OnTransactionFinished(false);
		}
	}
	
	private void OnProcessingPurchasedProduct(string packId)
	{
		for(int i=0; i<Purchases.PurchasesManager.Instance.Vehicles.Length; i++)
		{
			if(packId == Purchases.PurchasesManager.Instance.Vehicles[i].ProductId)
			{
				Purchases.PurchasesManager.Instance.UnlockVehicle(i, true, true);
				if(ShopCharacter.Instance != null)
				{
					ShopCharacter.Instance.SelectCar(i);
					ShopCharacter.instance.buying = false;
				}
				return;
			}
		}		
		
		for(int i=0; i<Purchases.PurchasesManager.Instance.Characters.Length; i++)
		{
			if(packId == Purchases.PurchasesManager.Instance.Characters[i].ProductId)
			{
				Purchases.PurchasesManager.Instance.UnlockCharacter(i, true, true);
				if(ShopCharacter.Instance != null)
				{
					ShopCharacter.Instance.SelectSkin(i);
					ShopCharacter.instance.buying = false;
				}
				return;
			}
		}
		
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.Packs)
		{
			if(item.Id == packId)
			{
				if(item.IsConsumable)
				{
					AlleTro.Bridge.Consume(packId);
				}
				else
				{
					item.OnPackBought(true);
					if(ShopCharacter.Instance != null)
					{
						ShopCharacter.Instance.buying = false;
					}
				}
			}
			if(GUIController.Instance != null)
			{
				GUIController.Instance.ShowBanner();
			}
		}
		
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.CoinPacks)
		{
			if(item.Id == packId)
			{
				AlleTro.Bridge.Consume(packId);
			}
		}
		
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.BuckPacks)
		{
			if(item.Id == packId)
			{
				AlleTro.Bridge.Consume(packId);
			}
		}
		
		if(packId == DoubleCoinsId)
		{
			Purchases.PurchasesManager.Instance.BuyCoinsx2();
			if(ShopCharacter.Instance != null)
			{
				ShopCharacter.Instance.buying = false;
			}
		}
		else if(packId == NoAdsId)
		{
			Purchases.PurchasesManager.Instance.BuyNoAds();
			if(ShopCharacter.Instance != null)
			{
				ShopCharacter.Instance.buying = false;
			}
		}
	}
	
	public void OnProductConsumed(bool isSuccess, string productIdentifier, string error)
	{
		if(isSuccess)
		{
			OnProcessingConsumeProduct(productIdentifier);
		}
		else
		{
			if(error == "ON_BILLING_SETUP_FINISHED" || error == "BILLINGHELPERR_USER_CANCELLED")
			{
				if(GameData.LoadBuyingNutsFromSaveMe())
				{
					GameData.SaveBuyingNutsFromSaveMe(false);
					GameController.instace.ResetSaveMe();
				}
			}
			if(error == "BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE")
			{
				Dialog dialog = Dialog.Create(Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_37"),
					Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_38"));
				dialog.OnComplete+=OnCompleteMessage;
			}
			
			else if(error == "BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED")
			{
				Dialog dialog = Dialog.Create(Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_40"),
					Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_41"));
				dialog.OnComplete+=OnCompleteMessage;
			}
			
			else if(error == "BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE" ||
			  	 error == "BILLING_RESPONSE_RESULT_DEVELOPER_ERROR" ||
			  	 error == "BILLING_RESPONSE_RESULT_ERROR" ||
			  	 error == "BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED") 
			{
				Dialog dialog = Dialog.Create(Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_35"),
					Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_36"));
				dialog.OnComplete+=OnCompleteMessage;
			}
			if(ShopCharacter.Instance!=null) ShopCharacter.instance.buying = false;
		}
	}
	
	private static void OnProcessingConsumeProduct(string packId)
	{
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.Packs)
		{
			if(item.Id == packId)
			{
				item.OnPackBought(true);
				if(ShopCharacter.Instance != null)
				{
					ShopCharacter.instance.buying = false;
				}
				if(GUIController.Instance != null)
				{
					GUIController.Instance.ShowBanner();
				}
			}
		}
		
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.CoinPacks)
		{
			if(packId == item.Id)
			{
				item.OnPackBought(true);
				return;
			}
		}
		
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.BuckPacks)
		{
			if(packId == item.Id)
			{
				item.OnPackBought(true);
				if(GameData.LoadBuyingNutsFromSaveMe())
				{
					GameData.SaveBuyingNutsFromSaveMe(false);
					if(GameController.Instance != null && GameController.instace.IsPlaying()
						&& GameAttribute.gameAttribute.life <= 0)
					{
						ShopCharacter.Instance.Invoke("DoSaveMe", 0.1f);
					}
				}
				return;
			}
		}
	}
	
	private void OnBillingConnected(bool isSuccess)
	{
		AlleTro.Bridge.OnBillingConnected -= OnBillingConnected;
		
		if(isSuccess)
		{
			AlleTro.Bridge.addEventListener("ON_RETRIEVE_PRODUC_FINISHED");
			AlleTro.Bridge.OnRetrieveProductFinished += OnRetriveProductsFinised;
			AlleTro.Bridge.RetrieveProducDetails();
		}
	}
	
	private void OnRetriveProductsFinised(bool isSuccess)
	{
		AlleTro.Bridge.OnRetrieveProductFinished -= OnRetriveProductsFinised;
		
		if(isSuccess)
		{
			checkPurchases = true;
		}
		else
		{
			Dialog.Create(Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_42"),
				Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_43"));
		}
	}

	private void checkPendingPurchases()
	{
		if(AlleTro.Bridge.IsProductPurchased(DoubleCoinsId))
		{
			if(!GameData.LoadCoinsx2())
			{
				Purchases.PurchasesManager.Instance.BuyCoinsx2();
			}
		}
		else if(GameData.LoadCoinsx2())
		{
			Purchases.PurchasesManager.Instance.RefundCoinsx2();
		}
		
		if(AlleTro.Bridge.IsProductPurchased(NoAdsId))
		{
			if(!GameData.LoadNoAds())
			{
				Purchases.PurchasesManager.Instance.BuyNoAds();
			}
		}
		else if(GameData.LoadNoAds())
		{
			Purchases.PurchasesManager.Instance.RefundNoAds();
		}
		
		for(int i=0; i<Purchases.PurchasesManager.Instance.Vehicles.Length; i++)
		{
			string productId = Purchases.PurchasesManager.Instance.Vehicles[i].ProductId;
			if(!string.IsNullOrEmpty(productId) && AlleTro.Bridge.IsProductPurchased(productId))
			{
				if(!GameData.LoadUnlockCar(i))
				{
					Purchases.PurchasesManager.Instance.UnlockVehicle(i, false, false);
				}
			}
			else if(Purchases.PurchasesManager.Instance.Vehicles[i].Currency == Purchases.CurrencyType.RealMoney
				&& GameData.LoadUnlockCar(i) && !GameData.LoadUnlockCarBox(i))
			{
				Purchases.PurchasesManager.Instance.RefundVehicle(i);
			}
		}		
		
		for(int i=0; i<Purchases.PurchasesManager.Instance.Characters.Length; i++)
		{
			string productId = Purchases.PurchasesManager.Instance.Characters[i].ProductId;
			if(!string.IsNullOrEmpty(productId) && AlleTro.Bridge.IsProductPurchased(productId))
			{
				if(!GameData.LoadUnlockSkin(i))
				{
					Purchases.PurchasesManager.Instance.UnlockCharacter(i, false, false);
				}
			}
			else if(Purchases.PurchasesManager.Instance.Characters[i].Currency == Purchases.CurrencyType.RealMoney
					&& GameData.LoadUnlockSkin(i) && !GameData.LoadUnlockSkinBox(i))
			{
				Purchases.PurchasesManager.Instance.RefundCharacter(i);
			}
		}
		
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.Packs)
		{
			if(AlleTro.Bridge.IsProductPurchased(item.Id))
			{
				if(item.IsConsumable || !string.IsNullOrEmpty(item.GameDataId) && !GameData.IsPackUnlocked(item.GameDataId))
				{
					if(item.IsConsumable)
					{
						AlleTro.Bridge.Consume(item.Id);
					}
					else
					{
						item.OnPackRestored();
					}
				}
			}
			else if(!string.IsNullOrEmpty(item.GameDataId) && GameData.IsPackUnlocked(item.GameDataId))
			{
				item.OnRefund();
			}
		}
		
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.CoinPacks)
		{
			if(AlleTro.Bridge.IsProductPurchased(item.Id))
			{
				AlleTro.Bridge.Consume(item.Id);
			}
		}
		
		foreach(Purchases.Pack item in Purchases.PurchasesManager.Instance.BuckPacks)
		{
			if(AlleTro.Bridge.IsProductPurchased(item.Id))
			{
				AlleTro.Bridge.Consume(item.Id);
			}
		}
	}
	
	private void OnCompleteMessage(bool result)
	{
		if(GameData.LoadBuyingNutsFromSaveMe())
		{
			GameData.SaveBuyingNutsFromSaveMe(false);
			GameController.instace.ResetSaveMe();
		}
	}
	
	public static string GetPlayerId(int nplayer){
		return Purchases.PurchasesManager.Instance.Vehicles[nplayer].ProductId;
	}
	
	public static string GetSkinId(int nskin){
		return Purchases.PurchasesManager.Instance.Characters[nskin].ProductId;
	}
	
	public static int GetPlayerIndex(string playerId){
		return Purchases.PurchasesManager.Instance.GetVehicleIndex(playerId);
	}
	
	public static int GetSkinIndex(string skinId){
		return Purchases.PurchasesManager.Instance.GetCharacterIndex(skinId);
	}

	public static void ResetAdvertisingTimer(){
		totalTime = 0.0f;
	}
	
	public static void UpdateAddRaces(){
		addRaces++;
	}
	
	public static void RasetAddRaces(){
		addRaces = 1;
	}
	
	public static int GetAddRaces(){
		return addRaces;
	}
	
	private void ShowPromotion() {					
		if(isiOSorAndroid && !GameData.LoadTutorial() && !GameData.LoadNoAds())
		{
			if(MobusiMediation.isInterstitialReady()){
				AlleTro.Bridge.logEventGoogleAnalytics ("Ads","Show Static","main-menu",null);	
				MobusiMediation.ShowInterstitialWithZone("main-menu");	
			}else{
				Debug.Log("MOBUSIMEDIATION--> El interstitial no esta ready, fetcheando de nuevo");
				MobusiMediation.FetchInterstitialAd();
			}
			totalTime = 0.0f;
		}
	}
	

	private void DelayedGUIControllerMobusi() {
		StartCoroutine(waitUntilGUIControllerMobusi());
	}
	
	private IEnumerator waitUntilGUIControllerMobusi()
	{
		while(!PatternSystem.Instance.GetLoadingComplete())
		{
			yield return null;
		}
		
		delayedShowPromotion();
	}



    #region MobusiListeners
	public void OnMediationLoaded(MobusiMediation.AdTypes adType){
			Debug.Log("MOBUSIMEDIATION-->home OnMediationLoaded " + adType );
			if (adType == MobusiMediation.AdTypes.INTERSTITIAL || 
			    adType == MobusiMediation.AdTypes.VIDEOINTERSTITIAL)
				firstAdLoaded = true;
	}	
	
	public void OnError(string description,MobusiMediation.AdTypes type,string zoneId){
			
		Debug.Log("MOBUSIMEDIATION-->" + zoneId + " OnError " + description + "Ad Type " + type);
		
		if(type == MobusiMediation.AdTypes.VIDEOREWARDED){
			Dialog.Create(Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_27"),
				              Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_28"));
		}

	}
	
	public void OnClick(MobusiMediation.AdTypes adType,string provider,string zoneId){
		Debug.Log("MOBUSIMEDIATION-->" + zoneId + " OnClick Provider " + provider + " Ad Type " + adType);
	}
	
	public void OnClose(MobusiMediation.AdTypes adType,string provider,string zoneId){

		Debug.Log("MOBUSIMEDIATION-->" + zoneId + " OnClose Provider " + provider + " Ad Type " + adType);
		
		if(firstAd && !IsPlayerGameCenterAuthenticated()) {
			AlleTro.Bridge.initGameCenterManager();
		}
			
		firstAd = false;
		if(SoundManager.Instance != null)
			SoundManager.Instance.ResumeAllSounds();

		if(Application.platform == RuntimePlatform.Android){
			StartCoroutine("EnableMailBtt");
		}
		
	}
	
	public void OnShow(MobusiMediation.AdTypes adType,string provider,string zoneId){
		Debug.Log("MOBUSIMEDIATION-->" + zoneId + " OnShow Provider " + provider + " Ad Type " + adType);
		if(SoundManager.Instance != null)
			SoundManager.Instance.PauseAllSounds();
		
		if(Application.platform == RuntimePlatform.Android){
			GUIController.instance.DisableMailBtt();
		}

	}
	
	public void OnReward(MobusiMediation.AdTypes adType,string provider,string zoneId){
		Debug.Log("MOBUSIMEDIATION-->" + zoneId + " onReward Provider " + provider + " Ad Type " + adType);
		
		Debug.Log("MOBUSIMEDIATION-->IsPanelSaveMe-->" + GUIController.instance.IsPanelSaveMe());
		Debug.Log("MOBUSIMEDIATION-->IsPanelINI-->" + GUIController.instance.IsPanelIni());

		if(GUIController.instance.IsPanelSaveMe()) {
			Debug.Log("MOBUSIMEDIATION-->IsPanelSaveMe");
			GUICallbacks.instance.OnGPSaveMeVideoComplete();
		}
		else if(GUIController.instance.IsPanelIni()) {
			Debug.Log("MOBUSIMEDIATION-->IsPanelIni");
			StartCoroutine("DelayedUseFreeBox");
		}else
		{
			if(SoundManager.Instance != null)
			{
				SoundManager.Instance.Play("BuyClick");
			}
			ShopCharacter.instance.AddCoins(ShopCharacter.instance.freeCoins, "FreeCoins");
		}
	}
	
	IEnumerator DelayedUseFreeBox(){
		
		yield return new WaitForSeconds(0.1f);
		ShopCharacter.instance.UseFreeBox();
	}
	
	
	private void InterstitialAdDisplayListener(string state, string tag){
		
	}
	
	private void VideoAdDisplayListener(string state, string tag){
		
	}

	
	private void IncentivizedAdDisplayListener(string state, string tag){
		if(state.Equals("show")) {
		} 
		else if(state.Equals("failed")) {
			Dialog.Create(Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_27"),
				Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_28"));
		} 
		else if(state.Equals("incentivized_result_complete")) {
			if(GUIController.instance.IsPanelSaveMe()) {
				GUICallbacks.instance.OnGPSaveMeVideoComplete();
			}
			else if(GUIController.instance.IsPanelIni()) {
				ShopCharacter.instance.UseFreeBox();
			}
			else
			{
				if(SoundManager.Instance != null)
				{
					SoundManager.Instance.Play("BuyClick");
				}
				ShopCharacter.instance.AddCoins(ShopCharacter.instance.freeCoins, "FreeCoins");
			}
		} 
		else if(state.Equals("incentivized_result_incomplete")) {
			if(GUIController.instance.IsPanelSaveMe()) {
				GameController.instace.ResetSaveMe();
			}
		}
	}

	
	public static bool FirstTimeNewVersion(){
		return (appData.BundleVersion != GameData.LoadBundleVersion() &&
				GameData.LoadBundleVersion() != string.Empty);
	}
	
	public static void UpdateToNewVersion(){
		GameData.SaveBundleVersion(appData.BundleVersion);
	}

	#endregion

	IEnumerator EnableMailBtt(){
		yield return 0;
		GUIController.instance.EnableMailBtt();
	}

}
