// Stand-in for Unity's Instantiate internals: a deep copy of a GameObject tree, its components and their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static GameObject Clone(GameObject original) => Clone(original, out _);

		internal static GameObject Clone(GameObject original, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = original.transform.position;
			copy.transform.localRotation = original.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			Lifecycle.RefreshTree(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, src.transform is RectTransform, parent);
			dst.self = src.self;
			dst.fromView = src.fromView;
			dst.transform.CopyFrom(src.transform);
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = dst.CreateComponent(c.GetType());
			foreach (Transform ch in src.transform.children)
				if (!ch.destroyed) CopyTree(ch.owner, dst.transform, map);
			return dst;
		}

		static bool EngineBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component)
			|| t == typeof(Behaviour) || t == typeof(MonoBehaviour);

		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && !EngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		// Copies field values; references into the copied tree point into the copy.
		internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb && dst is Behaviour db) db.isEnabled = sb.isEnabled;
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = f.GetValue(src);
				if (Map(v, map, out object mapped)) f.SetValue(dst, mapped);
			}
		}

		// false: leave the copy's own (constructor-made) value, as Unity does for what it doesn't serialize.
		static bool Map(object v, Dictionary<Object, Object> map, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { result = map.TryGetValue(o, out Object m) ? m : o; return true; }
			Type t = v.GetType();
			if (IsEvent(t)) { result = Activator.CreateInstance(t, true); return true; }
			if (v is Array a)
			{
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { Map(a.GetValue(i), map, out object e); copy.SetValue(e, i); }
				result = copy;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) { Map(item, map, out object e); copy.Add(e); }
				result = copy;
				return true;
			}
			if (v is IEnumerable || v is Delegate) return false;   // run-time collections: not serialized in Unity
			// Here a plain class object (not a list, array, event or Unity Object) is shared by
			// the original and the copy, unlike Unity, which gives a Serializable class field of
			// the clone its own copy of the object.
			return true;                                            // other references are shared
		}

		static bool IsEvent(Type t)
		{
			for (; t != null; t = t.BaseType)
				if (t.Namespace == "UnityEngine.Events") return true;
			return false;
		}
	}
}
