using UnityEngine;

// The game's scene as the engine loads it: one GameObject for each of the game's behaviours.
public static class Scene
{
	public static void Build()
	{
		Add<Missions>();
		Add<GameAttribute>();
		Add<GameController>();
		Add<SoundManager>();
		Add<PatternSystem>();
		Add<GUIController>();
		Add<GUICallbacks>();
		Add<ShopCharacter>();
		GameObject app = new GameObject("AppEventHandler");
		app.AddComponent<GoogleAnalyticsV3>();
		app.AddComponent<AppEventHandler>();
	}

	private static void Add<T>() where T : MonoBehaviour, new()
	{
		new GameObject(typeof(T).Name).AddComponent<T>();
	}
}
