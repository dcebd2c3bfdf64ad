/// <summary>
/// A lazily created shared holder for the leaderboard id and bundle version, with fixed defaults.
/// </summary>
public class AppEventHandlerData
{
	private static AppEventHandlerData instance;

	public string LeaderboardId = "leaderboard_high_scores";
	public string BundleVersion = "1.0";

	public static AppEventHandlerData Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new AppEventHandlerData();
			}
			return instance;
		}
	}
}
