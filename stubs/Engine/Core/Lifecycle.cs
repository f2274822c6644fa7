// Stand-in for Unity's player loop internals: message calls by reflection (Awake, OnEnable, Start, Update, ...) and Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	internal static class Lifecycle
	{
		/// <summary>
		/// Send and Pass dispatch only these eight message names, looked up by their ordinal in the
		/// cached method array; Unity's player loop also sends other messages, such as
		/// OnApplicationQuit and OnValidate.
		/// </summary>
		internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy }
		static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
		static readonly List<Component> enabledList = new List<Component>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<(Object obj, double at)> timedDestroy = new List<(Object, double)>();

		internal static MethodInfo FindMethod(Type type, string name, Type[] args)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
				if (m != null) return m;
			}
			return null;
		}

		static MethodInfo[] Methods(Type type)
		{
			if (!cache.TryGetValue(type, out MethodInfo[] ms))
			{
				string[] names = Enum.GetNames(typeof(Msg));
				ms = new MethodInfo[names.Length];
				for (int i = 0; i < names.Length; i++) ms[i] = FindMethod(type, names[i], Type.EmptyTypes);
				cache[type] = ms;
			}
			return ms;
		}

		internal static bool Has(Component c, Msg msg) => Methods(c.GetType())[(int)msg] != null;

		internal static void Send(Component c, Msg msg)
		{
			MethodInfo m = Methods(c.GetType())[(int)msg];
			if (m != null) Call(m, c, null);
		}

		internal static void Call(MethodInfo m, object target, object[] args)
		{
			try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static bool Live(GameObject go) => !go.destroyed && go.activeInHierarchy && go.transform.InScene;

		// Brings one component's Awake/OnEnable/OnDisable state in line with its object's state.
		internal static void Refresh(Component c)
		{
			if (c.destroyed || !(c is Behaviour b) || c.owner is null) return;
			GameObject go = c.owner;
			if (!c.awoken && Live(go))
			{
				c.awoken = true;
				Send(c, Msg.Awake);
			}
			bool want = c.awoken && !c.destroyed && b.isEnabled && Live(go);
			if (want && !c.enabledCalled)
			{
				c.enabledCalled = true;
				if (!c.listed) { c.listed = true; enabledList.Add(c); }
				Send(c, Msg.OnEnable);
			}
			else if (!want && c.enabledCalled)
			{
				c.enabledCalled = false;
				Send(c, Msg.OnDisable);
			}
			if (c is MonoBehaviour mb && !go.activeInHierarchy) Coroutines.StopAll(mb);
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Refresh(c);
			foreach (Transform ch in go.transform.children.ToArray())
				if (!ch.destroyed) RefreshTree(ch.owner);
		}

		// One pass of a per-frame message over the enabled components.
		internal static void Pass(Msg msg)
		{
			foreach (Component c in enabledList.ToArray())
			{
				if (!c.enabledCalled || c.destroyed) continue;
				if (msg == Msg.Start)
				{
					if (c.started) continue;
					c.started = true;
				}
				else if (!c.started) continue;
				Send(c, msg);
			}
		}

		internal static void Compact()
		{
			enabledList.RemoveAll(c => { bool drop = !c.enabledCalled || c.destroyed; if (drop) c.listed = false; return drop; });
		}

		internal static IEnumerable<Component> Enabled => enabledList;

		// --- Destroy
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay > 0) timedDestroy.Add((obj, EngineLoop.time + delay));
			else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		internal static void FlushDestroys()
		{
			for (int i = timedDestroy.Count - 1; i >= 0; i--)
				if (timedDestroy[i].at <= EngineLoop.time + 1e-6)
				{
					if (!pendingDestroy.Contains(timedDestroy[i].obj)) pendingDestroy.Add(timedDestroy[i].obj);
					timedDestroy.RemoveAt(i);
				}
			for (int guard = 0; pendingDestroy.Count > 0 && guard < 100; guard++)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				Gather(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c.enabledCalled) { c.enabledCalled = false; Send(c, Msg.OnDisable); }
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && !c.destroyed) { c.awoken = false; Send(c, Msg.OnDestroy); }
				if (go.destroyed) return;
				go.transform.Detach();
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components) Kill(c);
					g.destroyed = true;
				}
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c.enabledCalled) { c.enabledCalled = false; Send(c, Msg.OnDisable); }
				if (c.awoken && !c.destroyed) { c.awoken = false; Send(c, Msg.OnDestroy); }
				c.owner?.components.Remove(c);
				Kill(c);
			}
			else obj.destroyed = true;
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			c.enabledCalled = false;
			if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Coroutines.CancelInvoke(mb, null); }
		}

		static void Gather(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform ch in go.transform.children) Gather(ch.owner, all);
		}

		internal static void Clear()
		{
			pendingDestroy.Clear();
			timedDestroy.Clear();
			enabledList.Clear();
		}
	}

	// Coroutines and Invoke timers of MonoBehaviours.
	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Timer> timers = new List<Timer>();
		class Timer { public MonoBehaviour owner; public string method; public double at; public float rate; public int frame; public bool dead; }

		internal static Coroutine Start(MonoBehaviour mb, System.Collections.IEnumerator routine)
		{
			var co = new Coroutine { owner = mb, root = routine };
			co.stack.Push(routine);
			running.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.frame = EngineLoop.CurrentFrame;
			while (!co.done)
			{
				if (co.owner.destroyed || co.owner.owner is null || !co.owner.owner.activeInHierarchy) { co.done = true; return; }
				System.Collections.IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is System.Collections.IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y is Coroutine other && other.done ? null : y;
				if (y is WaitForSeconds ws) co.resumeAt = EngineLoop.time + ws.seconds;
				return;
			}
		}

		// endOfFrame: resume those waiting for WaitForEndOfFrame; else the others that are due.
		internal static void Resume(bool endOfFrame)
		{
			int frame = EngineLoop.FrameCount;
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done) continue;
				bool due;
				if (co.wait is WaitForEndOfFrame) due = endOfFrame;
				else if (endOfFrame) due = false;
				else if (co.wait is WaitForSeconds) due = co.frame != frame && EngineLoop.time + 1e-4 >= co.resumeAt;
				else if (co.wait is Coroutine other) due = other.done;
				else due = co.frame != frame;
				if (due) Step(co);
			}
			running.RemoveAll(c => c.done);
		}

		internal static void Stop(MonoBehaviour mb, Coroutine co, System.Collections.IEnumerator routine)
		{
			foreach (Coroutine c in running)
				if (c.owner == mb && (c == co || (routine != null && c.root == routine))) c.done = true;
		}

		internal static void StopAll(MonoBehaviour mb)
		{
			foreach (Coroutine c in running)
				if (ReferenceEquals(c.owner, mb)) c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			timers.Add(new Timer { owner = mb, method = method, at = EngineLoop.time + Math.Max(0f, time), rate = rate, frame = EngineLoop.CurrentFrame });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			foreach (Timer t in timers)
				if (ReferenceEquals(t.owner, mb) && (method == null || t.method == method)) t.dead = true;
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method) =>
			timers.Exists(t => !t.dead && ReferenceEquals(t.owner, mb) && (method == null || t.method == method));

		internal static void RunTimers()
		{
			int frame = EngineLoop.FrameCount;
			foreach (Timer t in timers.ToArray())
			{
				if (t.dead || t.frame == frame || EngineLoop.time + 1e-4 < t.at) continue;
				if (t.owner.destroyed) { t.dead = true; continue; }
				if (t.rate > 0) t.at += t.rate; else { t.at = EngineLoop.time; t.dead = t.rate < 0; }
				MethodInfo m = Lifecycle.FindMethod(t.owner.GetType(), t.method, Type.EmptyTypes);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called."); t.dead = true; continue; }
				Lifecycle.Call(m, t.owner, null);
			}
			timers.RemoveAll(t => t.dead);
		}

		internal static void Clear() { running.Clear(); timers.Clear(); }
	}
}
