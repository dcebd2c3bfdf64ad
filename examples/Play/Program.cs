/*
 * Before the loop, an optional first argument names the preferences file to load, and one frame
 * runs after the scene is built. The loop ends when input runs out or a command quits the engine.
 * Commands are split on runs of spaces, and a blank line is ignored. Some commands step frames
 * afterwards: yes, no, resume and show each run one frame, and wait runs as many as it asks for.
 */
using System;
using System.Globalization;
using UnityEngine;

// Does the engine's part: builds the scene on Android, then runs one command a line from standard input.
if(args.Length > 0)
{
	PlayerPrefs.Load(args[0]);
}
Application.platform = RuntimePlatform.Android;
Scene.Build();
Engine.Frame();

string line;
while(!Engine.Quitted && (line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	switch(words.Length == 0 ? "" : words[0])
	{
		case "wait":
			// Seconds become frames at 30 a second, and the cast truncates: "wait 0.5" gives 15
			// frames and "wait 0.01" gives 0. The invariant culture means the decimal mark is
			// always a dot.
			Engine.Frames((int)(float.Parse(words[1], CultureInfo.InvariantCulture) * 30));
			break;
		case "back":
			Engine.ReleaseKey(KeyCode.Escape);
			break;
		case "yes":
		case "no":
			// Only an open dialog is answered, but one frame runs either way.
			if(Dialog.current != null)
			{
				Dialog.current.Answer(words[0] == "yes");
			}
			Engine.Frame();
			break;
		case "pause":
			Engine.Pause(true);
			break;
		case "resume":
			Engine.Pause(false);
			Engine.Frame();
			break;
		case "show":
			// With no zone given, an empty zone is passed.
			Show(words[1], words.Length > 2 ? words[2] : "");
			Engine.Frame();
			break;
		case "quit":
			Application.Quit();
			break;
		case "":
			break;
		default:
			Console.WriteLine("Commands: wait SECONDS, back, yes, no, pause, resume, show banner|interstitial|video|rewarded ZONE, quit");
			break;
	}
}
// At end of input the program quits too, unless a quit command already did.
if(!Engine.Quitted)
{
	Application.Quit();
}

static void Show(string type, string zone)
{
	switch(type)
	{
		case "banner":
			MobusiMediation.ShowBannerWithZone(zone);
			break;
		case "interstitial":
			MobusiMediation.ShowInterstitialWithZone(zone);
			break;
		case "video":
			MobusiMediation.ShowVideoInterstitialWithZone(zone);
			break;
		case "rewarded":
			MobusiMediation.ShowVideoRewardedWithZone(zone);
			break;
	}
}
