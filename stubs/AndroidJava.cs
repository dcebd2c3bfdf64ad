// Stand-in for Unity's bridge to Android's Java side: a Java class name resolves to the stand-in class of the
// same full name in stubs/, and calls go to it through reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		protected Type type;
		protected object instance;

		internal AndroidJavaObject(Type type, object instance)
		{
			this.type = type;
			this.instance = instance;
		}

		public void Call(string methodName, params object[] args)
		{
			Run(methodName, args);
		}

		protected object Run(string methodName, object[] args)
		{
			return type.GetMethod(methodName).Invoke(instance, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(typeof(AndroidJavaClass).Assembly.GetType(className, true), null)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Run(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)Run(methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			object value = type.GetField(fieldName).GetValue(null);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value.GetType(), value) : (T)value;
		}
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;

		public AndroidJavaProxy(string javaInterface)
		{
			this.javaInterface = javaInterface;
		}

		public virtual void Invoke(string methodName, object[] args)
		{
			Engine.Call(this, methodName, args);
		}
	}
}

namespace android.app
{
	public class Activity
	{
		/// <summary>
		/// Runs the action at once on the calling thread, unlike Android, which queues it for the
		/// UI thread unless called from that thread.
		/// </summary>
		public void runOnUiThread(UnityEngine.AndroidJavaRunnable action)
		{
			action();
		}
	}
}

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static readonly android.app.Activity currentActivity = new android.app.Activity();
	}
}
