// Stand-in for Unity's UnityEngine.Object: names, "destroyed == null" equality, Instantiate, Destroy, FindObjectsOfType.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objName = "";
		internal bool destroyed;

		public virtual string name { get => objName; set => objName = value ?? ""; }

		public int GetInstanceID() => id;

		internal static bool Alive(Object o) => !(o is null) && !o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
		public override int GetHashCode() => id;
		public override string ToString() => Alive(this) ? name + " (" + GetType().FullName + ")" : "null";

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static Object Instantiate(Object original)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return Cloner.Clone(go);
			if (original is Component c)
			{
				Cloner.Clone(c.gameObject, out var map);
				return map[c];
			}
			var o = (Object)original.MemberwiseClone();
			o.id = ++nextId;
			o.name = original.name + "(Clone)";
			return o;
		}

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			Lifecycle.ScheduleDestroy(obj, t);
		}

		/// <summary>
		/// The body is empty: Unity keeps the target alive across scene loads, while this stub does
		/// nothing with it.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (GameObject root in EngineLoop.Roots)
				Walk(root, list);
			return list.ToArray();
		}
		static void Walk<T>(GameObject go, List<T> list) where T : Object
		{
			if (!go.activeSelf) return;
			if (go is T g) list.Add(g);
			foreach (Component c in go.components.ToArray())
				if (c is T t && Alive(c)) list.Add(t);
			foreach (Transform ch in go.transform.children.ToArray())
				Walk(ch.gameObject, list);
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
	}
}
