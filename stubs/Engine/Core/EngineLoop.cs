// Stand-in for the Unity player loop: the frame clock, scene roots, keys, and the helpers the start program and tests drive.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandIn
{
	public static class EngineLoop
	{
		public static float FrameStep = 1f / 30f;
		public static System.Action<string> Log;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Action> nextFrame = new List<Action>();
		static string dataPath, resourcesPath;
		internal static double time;
		static bool inFrame, focused = true;
		// The frame that work belongs to: between frames, the last one run (so "next frame" is the coming one).
		internal static int CurrentFrame => inFrame ? FrameCount : FrameCount - 1;

		public static int FrameCount { get; private set; }
		public static bool QuitRequested { get; internal set; }

		public static string DataPath
		{
			get
			{
				if (dataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					dataPath = !string.IsNullOrEmpty(env) ? env
						: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "CasinoGame");
				}
				return dataPath;
			}
			set { dataPath = value; PlayerPrefs.Unload(); }
		}

		public static string ResourcesPath
		{
			get => resourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources");
			set => resourcesPath = value;
		}

		public static IList<GameObject> Roots => roots.FindAll(g => !g.destroyed).AsReadOnly();

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) => roots.Remove(go);

		// Runs an action at the start of the next frame (the way native callbacks arrive).
		internal static void NextFrame(Action a) => nextFrame.Add(a);

		public static void Reset()
		{
			// OnDestroy may make new objects (singletons): those go in the next round
			for (int round = 0; round < 5 && roots.Count > 0; round++)
				foreach (GameObject go in roots.ToArray()) Lifecycle.DestroyNow(go);
			foreach (GameObject go in roots) go.destroyed = true;
			roots.Clear();
			nextFrame.Clear();
			Lifecycle.Clear();
			Coroutines.Clear();
			Input.Clear();
			Resources.ClearCache();
			time = 0;
			FrameCount = 0;
			Time.timeScale = 1f;
			Time.deltaTime = Time.unscaledDeltaTime = FrameStep;
			QuitRequested = false;
			inFrame = false;
			focused = true;
		}

		public static void Frame()
		{
			inFrame = true;
			Time.unscaledDeltaTime = FrameStep;
			Time.deltaTime = FrameStep * Time.timeScale;
			Input.BeginFrame();
			Action[] calls = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action a in calls)
			{
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			}
			Lifecycle.Pass(Lifecycle.Msg.Start);
			Lifecycle.Pass(Lifecycle.Msg.FixedUpdate);
			Lifecycle.Pass(Lifecycle.Msg.Update);
			Coroutines.Resume(false);
			Coroutines.RunTimers();
			Lifecycle.Pass(Lifecycle.Msg.LateUpdate);
			Coroutines.Resume(true);
			Lifecycle.FlushDestroys();
			Lifecycle.Compact();
			Input.EndFrame();
			time += Time.deltaTime;
			FrameCount++;
			inFrame = false;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void PressKey(KeyCode key) => Input.Press(key);

		public static GameObject FindActive(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			path = path.Trim('/');
			GameObject suffixHit = null;
			foreach (GameObject root in Roots)
			{
				GameObject hit = FindActive(root, root.name, path, ref suffixHit);
				if (hit != null) return hit;
			}
			return suffixHit;
		}

		static GameObject FindActive(GameObject go, string full, string path, ref GameObject suffixHit)
		{
			if (!go.activeSelf) return null;
			if (full == path) return go;
			if (suffixHit is null && full.EndsWith("/" + path, StringComparison.Ordinal)) suffixHit = go;
			foreach (Transform ch in go.transform.children.ToArray())
			{
				if (ch.destroyed) continue;
				GameObject hit = FindActive(ch.owner, full + "/" + Segment(ch), path, ref suffixHit);
				if (hit != null) return hit;
			}
			return null;
		}

		// A child's name in a path; the k-th of same-named siblings (k >= 2) is "name#k".
		static string Segment(Transform ch)
		{
			int k = 1;
			foreach (Transform o in ch.parent.children)
			{
				if (ReferenceEquals(o, ch)) break;
				if (!o.destroyed && o.owner.name == ch.owner.name) k++;
			}
			return k == 1 ? ch.owner.name : ch.owner.name + "#" + k;
		}

		public static string Dump(GameObject from = null)
		{
			var sb = new StringBuilder();
			if (from is object) DumpTree(from, from.name, 0, sb);
			else foreach (GameObject root in Roots) DumpTree(root, root.name, 0, sb);
			return sb.ToString();
		}

		static void DumpTree(GameObject go, string name, int depth, StringBuilder sb)
		{
			if (!go.activeSelf || go.destroyed) return;
			sb.Append(' ', depth * 2).Append(name);
			foreach (Component c in go.components)
			{
				if (c.destroyed) continue;
				switch (c)
				{
					case Text t: sb.Append(" \"").Append(Escape(t.text)).Append('"'); break;
					case Button b: sb.Append(b.interactable ? " [Button]" : " [Button off]"); break;
					case Toggle tg: sb.Append(tg.isOn ? " [Toggle on]" : " [Toggle off]"); break;
					case InputField f: sb.Append(" [InputField \"").Append(Escape(f.text)).Append("\"]"); break;
					case Slider s: sb.Append(" [Slider ").Append(s.value.ToString(CultureInfo.InvariantCulture)).Append(']'); break;
					case Image i:
						if (i.sprite != null) sb.Append(" <").Append(i.sprite.name).Append('>');
						if (i.shownOverride != null) sb.Append(" {").Append(i.shownOverride.name).Append('}');
						break;
				}
			}
			sb.Append('\n');
			foreach (Transform ch in go.transform.children)
				DumpTree(ch.owner, Segment(ch), depth + 1, sb);
		}

		static string Escape(string s) => (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "").Replace("\"", "\\\"");

		public static bool Click(string path)
		{
			// A player's input is handled in a frame after new screens got their Start, as in Unity.
			Lifecycle.Pass(Lifecycle.Msg.Start);
			GameObject go = FindActive(path);
			if (go is null) return false;
			try
			{
				Button b = go.GetComponentRaw(typeof(Button)) as Button;
				if (b != null)
				{
					if (b.interactable && b.enabled) b.onClick.Invoke();
					return true;
				}
				Toggle t = go.GetComponentRaw(typeof(Toggle)) as Toggle;
				if (t != null)
				{
					if (t.interactable && t.enabled) t.isOn = !t.isOn;
					return true;
				}
			}
			catch (Exception e) { Debug.LogException(e); return true; }
			return false;
		}

		// A tap with the mouse on the object at path (at its world position: the stand-in camera maps
		// screen points to world points one to one), over the next two frames.
		public static bool Tap(string path)
		{
			GameObject go = FindActive(path);
			if (go is null) return false;
			Input.Tap(go.transform.position);
			Run(2 * FrameStep);
			return true;
		}

		// Presses the object at path (its pointer-down handlers), holds it for seconds, and lets go.
		public static bool Hold(string path, float seconds)
		{
			Lifecycle.Pass(Lifecycle.Msg.Start);
			GameObject go = FindActive(path);
			if (go is null) return false;
			UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData();
			foreach (var h in go.GetComponents<UnityEngine.EventSystems.IPointerDownHandler>()) h.OnPointerDown(data);
			Run(seconds);
			foreach (var h in go.GetComponents<UnityEngine.EventSystems.IPointerUpHandler>()) h.OnPointerUp(data);
			return true;
		}

		// Drags the object at path (its drag handlers): begins, moves the pointer by dy and lets go (no fling).
		public static bool Drag(string path, float dy)
		{
			Lifecycle.Pass(Lifecycle.Msg.Start);
			GameObject go = FindActive(path);
			if (go is null) return false;
			UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData { delta = new Vector2(0, dy), dragging = true };
			foreach (var h in go.GetComponents<UnityEngine.EventSystems.IBeginDragHandler>()) h.OnBeginDrag(data);
			foreach (var h in go.GetComponents<UnityEngine.EventSystems.IDragHandler>()) h.OnDrag(data);
			foreach (var h in go.GetComponents<UnityEngine.EventSystems.IEndDragHandler>()) h.OnEndDrag(data);
			return true;
		}

		// The game loses focus (a URL opened in another app) or gets it back (the player's next command):
		// each change sends OnApplicationFocus(bool) to the enabled components that have it.
		public static void Focus(bool focus)
		{
			if (focus == focused) return;
			focused = focus;
			foreach (Component c in new List<Component>(Lifecycle.Enabled))
			{
				System.Reflection.MethodInfo m = c.enabledCalled && !c.destroyed ? Lifecycle.FindMethod(c.GetType(), "OnApplicationFocus", new[] { typeof(bool) }) : null;
				if (m != null) Lifecycle.Call(m, c, new object[] { focus });
			}
		}

		// Types text into the InputField at path and ends the edit, as a player does.
		public static bool Type(string path, string text)
		{
			Lifecycle.Pass(Lifecycle.Msg.Start);
			GameObject go = FindActive(path);
			InputField field = go is null ? null : go.GetComponentRaw(typeof(InputField)) as InputField;
			if (field == null) return false;
			field.text = text;
			field.onEndEdit.Invoke(text);
			return true;
		}

		internal static void Write(string line)
		{
			if (Log != null) Log(line);
		}
	}
}
