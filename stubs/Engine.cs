// Stand-in for the host side of the Unity engine, which a device runs: the player loop, the app leaving and
// coming back, a key released, and the queue on which native plugins post their callbacks for the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private class Routine
		{
			public IEnumerator steps;
			public float due;
			public int frame;
		}

		private class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static List<Routine> routines = new List<Routine>();
		private static List<Invocation> invokes = new List<Invocation>();
		private static List<Action> posted = new List<Action>();
		private static int frame;
		internal static KeyCode releasedKey;

		public static bool Quitted { get; private set; }

		public static void Reset()
		{
			behaviours.Clear();
			routines.Clear();
			invokes.Clear();
			posted.Clear();
			frame = 0;
			Time.time = 0;
			Quitted = false;
		}

		public static void Post(Action callback)
		{
			posted.Add(callback);
		}

		public static void Frame()
		{
			frame++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started).ToList())
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			List<Action> callbacks = posted;
			posted = new List<Action>();
			callbacks.ForEach(callback => callback());
			Send("Update");
			foreach (Routine routine in routines.Where(r => r.frame < frame && r.due <= Time.time).ToList())
			{
				Step(routine);
			}
			foreach (Invocation call in invokes.Where(c => c.due <= Time.time).ToList())
			{
				invokes.Remove(call);
				Call(call.target, call.method);
			}
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !Quitted; i++)
			{
				Frame();
			}
		}

		public static void ReleaseKey(KeyCode key)
		{
			releasedKey = key;
			Frame();
			releasedKey = KeyCode.None;
		}

		public static void Pause(bool paused)
		{
			Send("OnApplicationPause", paused);
		}

		internal static void Quit()
		{
			Send("OnApplicationQuit");
			Quitted = true;
		}

		internal static void Add(MonoBehaviour behaviour)
		{
			behaviours.Add(behaviour);
		}

		internal static void StartCoroutine(IEnumerator steps)
		{
			Routine routine = new Routine { steps = steps };
			routines.Add(routine);
			Step(routine);
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay });
		}

		internal static object Call(object target, string method, params object[] args)
		{
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return info == null ? null : info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		private static void Send(string message, params object[] args)
		{
			behaviours.ToList().ForEach(behaviour => Call(behaviour, message, args));
		}

		private static void Step(Routine routine)
		{
			routine.frame = frame;
			if (!routine.steps.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			// Any other yielded value, such as null or a nested coroutine, resumes one frame later
			// in this stub, whereas Unity waits for a nested coroutine to finish first.
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.due = Time.time + (wait == null ? 0 : wait.seconds);
		}
	}
}
