// Stand-in for the Unity engine's scripting API (UnityEngine, AOT): only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
		IPhonePlayer
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0, 0); }
		}
	}

	public class MonoBehaviour
	{
		public GameObject gameObject { get; internal set; }
		internal bool started;

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)Engine.Call(this, methodName));
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}

		public T GetComponent<T>() where T : MonoBehaviour
		{
			return gameObject.components.OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject
	{
		public string name;
		internal List<MonoBehaviour> components = new List<MonoBehaviour>();

		public GameObject(string name)
		{
			this.name = name;
		}

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Engine.Add(component);
			Engine.Call(component, "Awake");
			return component;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Settable here, unlike Unity, where this property is read-only and reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get; set; }

		public static void Quit()
		{
			Engine.Quit();
		}
	}

	public static class Time
	{
		public static float deltaTime
		{
			// Fixed at one thirtieth of a second, unlike Unity, where it is the measured length of
			// the last frame.
			get { return 1f / 30; }
		}

		public static float time { get; internal set; }
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key)
		{
			return key == Engine.releasedKey;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("ERROR: " + message);
		}
	}

	// Values live in memory; Save() writes them to the file given to Load(), which a later start reads back.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values = new Dictionary<string, string>();
		private static string file;

		public static void Load(string path)
		{
			file = path;
			values.Clear();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('=')))
				{
					values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.ContainsKey(key) ? int.Parse(values[key]) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value.ToString();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return values.ContainsKey(key) ? values[key] : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static void Save()
		{
			if (file != null)
			{
				File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
			}
		}
	}
}

namespace AOT
{
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
