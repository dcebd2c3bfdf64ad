/*
 * Checks the game's Play Games handling against the bridge: sign-in at launch with its saved
 * attempt count, leaderboard and score sync, achievement sync and disconnection. Before actions
 * seed both saved data and the account's scores and achievements. World.Launch restarts without
 * clearing the account, so a second launch sees what the first left behind.
 */
using AlleTro;
using Purchases;
using UnityEngine;
using Xunit;

public class GameServicesTests
{
	private const string Leaderboard = "leaderboard_high_scores";

	[Fact]
	public void SignInAtLaunchKeepsTheAttemptsAndStopsAtThree()
	{
		World.Start(() => GameData.SavePlayerConnectionAttemps(2));
		Assert.True(Bridge.IsPlayerConnected && GameData.LoadPlayerConnected());
		// After this relaunch with the connected flag false, the player is expected to stay signed
		// out with the attempt count at 3. The next launch, with the flag true, signs in with the
		// count at 4.
		World.Launch(() => GameData.SavePlayerConnected(false));
		Assert.False(Bridge.IsPlayerConnected || GameData.LoadPlayerConnected());
		Assert.Equal(3, GameData.LoadPlayerConnectionAttemps());
		World.Launch(() => GameData.SavePlayerConnected(true));
		Assert.True(Bridge.IsPlayerConnected);
		Assert.Equal(4, GameData.LoadPlayerConnectionAttemps());
	}

	[Fact]
	public void SignedInPlayerSyncsLeaderboardAndScoreAchievements()
	{
		World.Start(() =>
		{
			GameData.SaveShowingLeaderboard(true);
			GameData.SaveHighScore(3000);
			// The account holds 12000 against a local 3000, and the game is expected to adopt the
			// higher score together with its score achievement.
			Bridge.reportScore(12000, Leaderboard);
		});
		Assert.Contains("Play Games: showing leaderboard " + Leaderboard, World.Log.ToString());
		Assert.False(GameData.LoadShowingLeaderboard());
		Assert.Equal(12000, GameData.LoadHighScore());
		Assert.Equal(12000, GUIController.instance.highScore);
		Assert.True(Bridge.IsAchievementObtained("achievement_slow_robber"));
		Assert.False(Bridge.IsAchievementObtained("achievement_regular_robber"));

		GameData.SaveHighScore(20000);
		Bridge.initGameCenterManager();
		// Two frames are run: one delivers the auth event and the next whatever the game posts in
		// reply. After them the higher local 20000 should be reported and the next score
		// achievement obtained.
		Engine.Frames(2);
		Assert.Contains("Play Games: score 20000 reported to " + Leaderboard, World.Log.ToString());
		Assert.True(Bridge.IsAchievementObtained("achievement_regular_robber"));

		Bridge.DisconnectPlayer();
		Engine.Frame();
		Assert.False(GameData.LoadPlayerConnected());
	}

	[Fact]
	public void AchievementsAreSyncedWithUnlocksBothWays()
	{
		World.Start(() =>
		{
			GameData.SaveUnlockSkin(1, true);
			Bridge.UnlockAchievement("achievement_unlock_cart");
			Bridge.UnlockAchievement("achievement_unlock_misty");
		});
		// A local skin unlock is expected to push the rose achievement to the account, and the
		// account's achievements to unlock vehicle 1. Character 3 and the sunny achievement must
		// stay locked.
		Assert.True(Bridge.IsAchievementObtained("achievement_unlock_rose"));
		Assert.True(PurchasesManager.Instance.Vehicles[1].IsUnlocked);
		Assert.False(PurchasesManager.Instance.Characters[3].IsUnlocked);
		Assert.False(Bridge.IsAchievementObtained("achievement_unlock_sunny"));
	}
}
