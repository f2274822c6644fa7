// Stand-in for Unity's Android Java bridge (AndroidJavaClass/AndroidJavaObject) and the game's Android activity behind it.
using System;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }

		/// <summary>
		/// Only UnityPlayer.currentActivity is answered here, and it gives a new AndroidActivity on
		/// each call; any other static field logs a line and gives the default value.
		/// </summary>
		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T).IsAssignableFrom(typeof(AndroidActivity)))
				return (T)(object)new AndroidActivity();
			EngineLoop.Write("Android: no static " + className + "." + fieldName);
			return default;
		}

		public void Call(string methodName, params object[] args) => Answer(methodName, args);
		public T Call<T>(string methodName, params object[] args)
		{
			object r = Answer(methodName, args);
			return r is T t ? t : default;
		}

		/// <summary>
		/// A method the stub does not know logs a line and gives null (default for Call&lt;T&gt;),
		/// where Unity's Java bridge throws an AndroidJavaException.
		/// </summary>
		protected virtual object Answer(string methodName, object[] args)
		{
			EngineLoop.Write("Android: " + className + "." + methodName + " is not there");
			return null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityStandIn
{
	using UnityEngine;

	// The game's Android activity: Door answers false, billing answers unpaid (tests alone may set Door and Paid).
	public sealed class AndroidActivity : AndroidJavaObject
	{
		public static bool Paid;
		public static bool Door;

		public AndroidActivity() : base("com.unity3d.player.UnityPlayerActivity") { }

		protected override object Answer(string methodName, object[] args)
		{
			string arg = args != null && args.Length > 0 ? args[0] as string : null;
			switch (methodName)
			{
				case "Door": return Door;
				case "CheckPurchaseAgain": return false;
				case "Pay":
					string callback = Paid ? "OnProcessPurchase" : "OnPurchaseFailed";
					EngineLoop.Write("Android: Pay " + arg + " -> " + callback);
					EngineLoop.NextFrame(() => SendToActive(callback, arg));
					return null;
			}
			return base.Answer(methodName, args);
		}

		// Like UnitySendMessage: calls the public method(string) on every active object that has it.
		static void SendToActive(string method, string arg)
		{
			foreach (GameObject root in EngineLoop.Roots) Send(root, method, arg);
		}

		static void Send(GameObject go, string method, string arg)
		{
			if (!go.activeSelf || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				MethodInfo m = c.destroyed ? null : c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, new[] { typeof(string) }, null);
				if (m != null) Lifecycle.Call(m, c, new object[] { arg });
			}
			foreach (Transform ch in go.transform.children.ToArray()) Send(ch.owner, method, arg);
		}
	}
}
