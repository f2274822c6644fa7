// Stand-in for Unity's GameObject: components, active state, the GetComponent family, AddComponent and Find.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true;
		internal bool fromView;     // built from a view: Find/GetComponent make blank engine parts on demand
		internal bool inScene;      // meaningful on roots: false for Resources templates

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, null) { }

		internal GameObject(string name, bool rect, Transform parent)
		{
			this.name = name;
			Transform t = rect ? new RectTransform() : new Transform();
			t.owner = this;
			components.Add(t);
			transform = t;
			if (parent != null)
			{
				fromView = parent.gameObject.fromView;
				t.AttachTo(parent);
			}
			else
			{
				inScene = true;
				EngineLoop.AddRoot(this);
			}
		}

		public Transform transform { get; internal set; }
		public GameObject gameObject => this;
		public bool activeSelf => self;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentT)
					if (!t.owner.self) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (self == value || destroyed) return;
			self = value;
			Lifecycle.RefreshTree(this);
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && Alive(c)) return c;
			// When the object was built from a view, asking for a missing concrete engine
			// component adds a new one and returns it, unlike Unity, whose GetComponent only
			// returns null when no such component is attached.
			if (fromView && !destroyed && typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(Object).Assembly
				&& !type.IsAbstract && !typeof(Transform).IsAssignableFrom(type) && type != typeof(Component)
				&& type != typeof(Behaviour) && type != typeof(MonoBehaviour))
				return AddComponent(type);
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t && Alive(c)) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.self) return;
			foreach (Component c in go.components)
				if (c is T t && Alive(c)) list.Add(t);
			foreach (Transform ch in go.transform.children)
				Collect(ch.owner, list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			if (!activeInHierarchy) return default;
			for (Transform t = transform; t != null; t = t.parentT)
				foreach (Component c in t.owner.components)
					if (c is T r && Alive(c)) return r;
			return default;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			if (type == typeof(RectTransform)) return transform as RectTransform ?? ToRectTransform();
			if (typeof(Transform).IsAssignableFrom(type) || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: can't add " + type.FullName);
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
				foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (r != null && GetComponentRaw(r) == null) AddComponent(r);
			Component c = CreateComponent(type);
			Lifecycle.Refresh(c);
			return c;
		}

		// Like Unity, adding a RectTransform replaces the plain Transform.
		RectTransform ToRectTransform()
		{
			Transform old = transform;
			var rt = new RectTransform { owner = this };
			rt.CopyFrom(old);
			rt.parentT = old.parentT;
			if (old.parentT is object) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			foreach (Transform ch in old.children) { ch.parentT = rt; rt.children.Add(ch); }
			old.children.Clear();
			old.parentT = null;
			components[components.IndexOf(old)] = rt;
			old.destroyed = true;
			transform = rt;
			return rt;
		}

		// Adds a component without lifecycle calls (used by the cloner and the view loader).
		internal Component CreateComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}

		internal Component GetComponentRaw(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && Alive(c)) return c;
			return null;
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject root in EngineLoop.Roots)
				{
					if (root.name != rootName || !root.self) continue;
					if (slash < 0) return root;
					Transform t = root.transform.FindExisting(path.Substring(slash + 1));
					if (t != null && t.owner.activeInHierarchy) return t.owner;
				}
				return null;
			}
			foreach (GameObject root in EngineLoop.Roots)
			{
				GameObject hit = FindByName(root, name);
				if (hit != null) return hit;
			}
			return null;
		}

		static GameObject FindByName(GameObject go, string name)
		{
			if (!go.self) return null;
			if (go.name == name) return go;
			foreach (Transform ch in go.transform.children)
			{
				GameObject hit = FindByName(ch.owner, name);
				if (hit != null) return hit;
			}
			return null;
		}
	}
}
