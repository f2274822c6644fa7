// Stand-in for Unity's static services: Time, Debug, Input, KeyCode, Application, Screen, Camera, JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityStandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)EngineLoop.time;
		public static float deltaTime { get; internal set; } = EngineLoop.FrameStep;
		public static float unscaledDeltaTime { get; internal set; } = EngineLoop.FrameStep;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount => EngineLoop.FrameCount;
	}

	public static class Debug
	{
		public static void Log(object message) => EngineLoop.Write(Text(message));
		public static void LogWarning(object message) => EngineLoop.Write("[Warning] " + Text(message));
		public static void LogError(object message) => Error("[Error] " + Text(message));
		public static void LogException(Exception e) => Error("[Exception] " + e);
		static string Text(object m) => m == null ? "Null" : m.ToString();
		static void Error(string line)
		{
			if (EngineLoop.Log != null) EngineLoop.Log(line);
			else Console.Error.WriteLine(line);
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static void Press(KeyCode k) => pressed.Add(k);
		// A tap: the mouse button goes down in the next frame and up in the one after.
		static int tap;
		static bool mouseDown, mouseUp;
		static Vector3 mouse;
		internal static void Tap(Vector3 position) { mouse = position; tap = 1; }
		internal static void BeginFrame()
		{
			down.Clear(); down.UnionWith(pressed); pressed.Clear();
			mouseDown = tap == 1;
			mouseUp = tap == 2;
			tap = tap == 1 ? 2 : 0;
		}
		internal static void EndFrame() { up.Clear(); up.UnionWith(down); down.Clear(); }
		internal static void Clear() { pressed.Clear(); down.Clear(); up.Clear(); tap = 0; mouseDown = mouseUp = false; }

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// This reads the same set as GetKeyDown, so unlike Unity a key counts as held only in the
		/// frame it was pressed.
		/// </summary>
		public static bool GetKey(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static Vector3 mousePosition => mouse;
		/// <summary>
		/// Unlike Unity, buttons other than 0 never report a press.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static int touchCount => 0;
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public static class Application
	{
		/// <summary>
		/// These values are fixed: the platform is always Android on a mobile device, whatever
		/// machine runs the code.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isMobilePlatform => true;
		public static bool isEditor => false;
		public static string version => "1.0";
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineLoop.DataPath); return EngineLoop.DataPath; } }
		public static void Quit() { EngineLoop.QuitRequested = true; EngineLoop.Write("Application.Quit"); }
		// The other app takes the focus once this call has returned, on the next frame, as on a device.
		public static void OpenURL(string url) { EngineLoop.Write("Application.OpenURL " + url); EngineLoop.NextFrame(() => EngineLoop.Focus(false)); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class Camera : Behaviour
	{
		static Camera mainCamera;
		public static Camera main
		{
			get
			{
				if (mainCamera == null) mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
				return mainCamera;
			}
		}
		// No projection here: screen points map straight onto world points.
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// System.Text.Json also writes public properties and skips private fields, unlike Unity's
		/// JsonUtility, which writes serializable fields only.
		/// </summary>
		public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, options);
	}
}
