// Stand-in for Unity's prefab loading: builds a template GameObject tree from a view file (Resources/<path>.prefab.json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	internal static class ViewLoader
	{
		sealed class Pending { public Component comp; public JsonElement set; public GameObject root; public string view; }

		static readonly Dictionary<string, JsonElement?> docs = new Dictionary<string, JsonElement?>();
		static Dictionary<string, Type> fullNames, shortNames;
		static int indexedAssemblies;
		static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

		internal static void ClearCache() => docs.Clear();

		static JsonElement? Doc(string path)
		{
			if (docs.TryGetValue(path, out JsonElement? d)) return d;
			// Views are read from a JSON file at ResourcesPath/<path>.prefab.json, whereas Unity
			// loads a serialized prefab asset. A missing or unparsable file is cached as null, so
			// later loads of that path return null without reading the disk again.
			string file = Path.Combine(EngineLoop.ResourcesPath, path + ".prefab.json");
			d = null;
			if (File.Exists(file))
			{
				try { d = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }).RootElement; }
				catch (JsonException e) { Debug.LogError("View " + path + ": " + e.Message); }
			}
			return docs[path] = d;
		}

		// The template: a tree outside the scene (never in Roots, no lifecycle calls).
		internal static GameObject LoadTemplate(string path)
		{
			JsonElement? doc = Doc(path);
			if (doc == null) return null;
			var pending = new List<Pending>();
			GameObject go = Build(doc.Value, null, null, null, path, pending, new List<string> { path });
			foreach (Pending p in pending) ApplySet(p);
			return go;
		}

		static string Str(JsonElement node, string key) =>
			node.ValueKind == JsonValueKind.Object && node.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

		static GameObject Build(JsonElement node, GameObject parent, string name, GameObject viewRoot, string view, List<Pending> pending, List<string> stack)
		{
			name = name ?? Str(node, "name");
			GameObject go;
			string prefab = Str(node, "prefab");
			if (prefab != null)
			{
				JsonElement? sub = stack.Contains(prefab) ? null : Doc(prefab);
				if (sub == null)
				{
					Debug.LogWarning("View " + view + ": can't inline prefab " + prefab);
					go = NewObject(name ?? prefab, parent);
				}
				else
				{
					stack.Add(prefab);
					go = Build(sub.Value, parent, name, null, prefab, pending, stack);
					stack.RemoveAt(stack.Count - 1);
				}
			}
			else go = NewObject(name ?? "GameObject", parent);
			viewRoot = viewRoot ?? go;

			if (node.TryGetProperty("active", out JsonElement active) && (active.ValueKind == JsonValueKind.False || active.ValueKind == JsonValueKind.True))
				go.self = active.GetBoolean();

			if (node.TryGetProperty("scripts", out JsonElement scripts) && scripts.ValueKind == JsonValueKind.Array)
				foreach (JsonElement s in scripts.EnumerateArray())
				{
					string typeName = s.ValueKind == JsonValueKind.String ? s.GetString() : Str(s, "type");
					Type type = typeName == null ? null : FindType(typeName);
					if (type == null) { Debug.LogWarning("View " + view + ": no script type " + typeName); continue; }
					// If one node lists a script type twice, the component already there is reused
					// here. A Unity prefab can carry several components of the same type.
					Component c = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.GetComponentRaw(type) ?? go.AddComponent(type);
					if (c != null && s.ValueKind == JsonValueKind.Object && s.TryGetProperty("set", out JsonElement set) && set.ValueKind == JsonValueKind.Object)
						pending.Add(new Pending { comp = c, set = set, root = viewRoot, view = view });
				}

			if (node.TryGetProperty("children", out JsonElement children) && children.ValueKind == JsonValueKind.Array)
				foreach (JsonElement child in children.EnumerateArray())
				{
					int count = child.TryGetProperty("count", out JsonElement cnt) && cnt.ValueKind == JsonValueKind.Number ? cnt.GetInt32() : -1;
					string childName = Str(child, "name");
					for (int i = 0; i < Math.Max(count, 1); i++)
					{
						if (count == 0) break;
						string n = childName?.Replace("{i}", i.ToString(CultureInfo.InvariantCulture)).Replace("{n}", (i + 1).ToString(CultureInfo.InvariantCulture));
						Build(child, go, n, viewRoot, view, pending, stack);
					}
				}
			return go;
		}

		static GameObject NewObject(string name, GameObject parent)
		{
			GameObject go;
			if (parent == null)
			{
				go = new GameObject(name, true, null);
				go.inScene = false;
				EngineLoop.RemoveRoot(go);
			}
			else go = new GameObject(name, true, parent.transform);
			go.fromView = true;
			return go;
		}

		// --- script types, by full or short name, across the loaded assemblies
		static Type FindType(string name)
		{
			Index(false);
			if (fullNames.TryGetValue(name, out Type t) || shortNames.TryGetValue(name, out t)) return t;
			Index(true);
			return fullNames.TryGetValue(name, out t) || shortNames.TryGetValue(name, out t) ? t : null;
		}

		static void Index(bool loadMore)
		{
			if (loadMore)
			{
				var names = new List<AssemblyName> { new AssemblyName("Game") };
				if (Assembly.GetEntryAssembly() != null) names.AddRange(Assembly.GetEntryAssembly().GetReferencedAssemblies());
				foreach (AssemblyName n in names)
					try { Assembly.Load(n); } catch (Exception) { }
			}
			Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
			if (fullNames != null && all.Length == indexedAssemblies) return;
			indexedAssemblies = all.Length;
			fullNames = new Dictionary<string, Type>();
			shortNames = new Dictionary<string, Type>();
			Assembly engine = typeof(Object).Assembly;
			foreach (Assembly asm in all)
			{
				if (asm.IsDynamic) continue;
				if (asm != engine && !Array.Exists(asm.GetReferencedAssemblies(), n => n.Name == engine.GetName().Name)) continue;
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters) continue;
					fullNames[t.FullName.Replace('+', '.')] = t;
					if (!shortNames.ContainsKey(t.Name) || asm != engine) shortNames[t.Name] = t;
				}
			}
		}

		// --- "set" values
		static void ApplySet(Pending p)
		{
			foreach (JsonProperty prop in p.set.EnumerateObject())
			{
				try
				{
					if (!SetMember(p.comp, prop.Name, prop.Value, p.root))
						Debug.LogWarning("View " + p.view + ": " + p.comp.GetType().Name + " has no settable " + prop.Name);
				}
				catch (Exception e) { Debug.LogWarning("View " + p.view + ": can't set " + p.comp.GetType().Name + "." + prop.Name + ": " + e.Message); }
			}
		}

		static bool SetMember(Component c, string member, JsonElement value, GameObject root)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = c.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(member, flags);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
				{
					p.SetValue(c, Convert(value, p.PropertyType, root));
					return true;
				}
				FieldInfo f = t.GetField(member, flags);
				if (f != null && !f.IsInitOnly)
				{
					f.SetValue(c, Convert(value, f.FieldType, root));
					return true;
				}
			}
			return false;
		}

		static object Convert(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal))
			{
				double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
				return System.Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
			}
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color))
			{
				var f = new float[4];
				int i = 0;
				foreach (JsonElement e in v.EnumerateArray()) if (i < 4) f[i++] = e.GetSingle();
				if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
				if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
				if (t == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
				return new Color(f[0], f[1], f[2], i > 3 ? f[3] : 1f);
			}
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var items = new List<object>();
				if (v.ValueKind == JsonValueKind.Array) foreach (JsonElement e in v.EnumerateArray()) items.Add(Convert(e, et, root));
				else items.Add(Convert(v, et, root));
				if (t.IsArray)
				{
					Array a = Array.CreateInstance(et, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				var list = (IList)Activator.CreateInstance(t);
				foreach (object o in items) list.Add(o);
				return list;
			}
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return Reference(v.GetString(), t, root);
			if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String) return Resources.Load(v.GetString(), t);
			return JsonSerializer.Deserialize(v.GetRawText(), t, jsonOptions);
		}

		// A path inside the view ("." = its root); else a prefab view of that path (a prefab reference).
		static object Reference(string path, Type t, GameObject root)
		{
			path = (path ?? "").Trim();
			if (path.StartsWith("./")) path = path.Substring(2);
			GameObject target = path == "." || path == "" ? root : root.transform.FindExisting(path)?.gameObject;
			// A path that is not found inside the view is then tried as a view under Resources. If
			// that also fails it throws, and ApplySet turns the throw into a warning. Unity
			// prefabs store object references directly, not as paths.
			if (target is null) target = Resources.Load<GameObject>(path);
			if (target is null) throw new ArgumentException("no object at " + path);
			if (t == typeof(GameObject)) return target;
			if (typeof(Transform).IsAssignableFrom(t)) return t.IsInstanceOfType(target.transform) ? target.transform : null;
			return target.GetComponent(t);
		}
	}
}
