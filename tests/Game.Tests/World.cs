/*
 * Starts the game once per test, with parallel runs turned off because all state is static. Every
 * launch gets fresh engine, bridge, ad and game statics plus a new captured log. Start also clears
 * saved prefs and the account, while Launch keeps them, which lets tests model a restart.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as examples/Play does, each time in a new "process": the engine, the game's statics and the
// bridge's session are reset; the player's account (store, Play Games) stays unless cleared.
public static class World
{
	public static StringWriter Log;

	/// <summary>
	/// MobusiTests call this alone, so nothing is built and no frame runs.
	/// </summary>
	public static void Reset()
	{
		PlayerPrefs.Load(null);
		AlleTro.Bridge.Reset(true);
		Restart(null);
	}

	public static void Start(Action before = null)
	{
		Reset();
		Launch(before);
	}

	public static void Launch(Action before = null)
	{
		Restart(before);
		Scene.Build();
		// The first frame calls every Start and delivers what they posted. The second delivers
		// what those callbacks posted in turn.
		Engine.Frames(2);
	}

	private static void Restart(Action before)
	{
		Engine.Reset();
		AlleTro.Bridge.Reset(false);
		com.mobusi.mediationlayer.plugin.unity.UnityPlugin.Reset();
		// These fields are set by name through reflection. If one is renamed, GetField returns
		// null and this call throws.
		SetStatic(typeof(AppEventHandler), "listnersAddedBilling", false);
		SetStatic(typeof(AppEventHandler), "totalTime", 0f);
		SetStatic(typeof(AppEventHandler), "addRaces", 1);
		SetStatic(typeof(MobusiMediation), "sharedInstance", null);
		MobusiMediation.bannerSize = Vector2.zero;
		Dialog.current = null;
		Application.platform = RuntimePlatform.Android;
		Log = new StringWriter();
		// Console output goes to a new writer on each launch, so Log and Count see only the
		// current launch.
		Console.SetOut(Log);
		if(before != null)
		{
			// This runs after every reset but before Scene.Build, so whatever it saves or buys is
			// what the game reads at launch.
			before();
		}
	}

	private static void SetStatic(Type type, string name, object value)
	{
		type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}

	public static void Seconds(float seconds)
	{
		// The fraction is cut off: 0.5 gives 15 frames and 9 gives 270.
		Engine.Frames((int)(seconds * 30));
	}

	public static int Count(string text)
	{
		// Splitting "a x b x" on "x" gives 3 parts, which is 2 occurrences.
		return Log.ToString().Split(text).Length - 1;
	}

	public static string Text(string term)
	{
		// The translations come from the scene's Missions object, so this needs a built scene.
		return Missions.instance.GetLanguageSource().GetTermTranslation(term);
	}
}
