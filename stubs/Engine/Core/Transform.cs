// Stand-in for Unity's Transform and RectTransform: the object tree, Find by path, siblings and TRS maths with Quaternions.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lpos = Vector3.zero, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;

		internal Transform() { }

		public Transform parent => parentT;
		public Transform root { get { Transform t = this; while (t.parentT is object) t = t.parentT; return t; } }
		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		public Transform Find(string n)
		{
			Transform t = FindExisting(n);
			// Unity's Find gives null when no child matches, but here only objects not built from
			// views do so.
			if (t is object || !owner.fromView || n == null) return t;
			// objects built from views: an unlisted path gives blank active children
			t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = t.Child(part);
				t = next ?? new GameObject(part, true, t).transform;
			}
			return t;
		}

		internal Transform FindExisting(string n)
		{
			if (n == null) return null;
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.Child(part);
				if (t is null) return null;
			}
			return t;
		}

		Transform Child(string n)
		{
			foreach (Transform c in children)
				if (c.owner.name == n && !c.destroyed) return c;
			return null;
		}

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (destroyed) return;
			if (!Alive(p)) p = null;
			for (Transform a = p; a is object; a = a.parentT)
				if (a == this) { Debug.LogError("SetParent: can't parent a transform under itself"); return; }
			if (ReferenceEquals(p, parentT)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool wasInScene = InScene;
			Detach();
			if (p is object) AttachTo(p);
			else { owner.inScene = wasInScene; if (wasInScene) EngineLoop.AddRoot(owner); }
			if (worldPositionStays)
			{
				rotation = wr;
				position = wp;
				Vector3 ps = parentT is object ? parentT.lossyScale : Vector3.one;
				lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Lifecycle.RefreshTree(owner);
		}

		internal void AttachTo(Transform p)
		{
			parentT = p;
			p.children.Add(this);
		}

		internal void Detach()
		{
			if (parentT is object) { parentT.children.Remove(this); parentT = null; }
			else EngineLoop.RemoveRoot(owner);
		}

		internal bool InScene => root.owner.inScene;

		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public int GetSiblingIndex() => parentT is object ? parentT.children.IndexOf(this) : 0;
		public void SetSiblingIndex(int index)
		{
			if (parentT is null) return;
			List<Transform> list = parentT.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		// --- TRS maths: world = parent.world * T(localPosition) * R(localRotation) * S(localScale)
		public Vector3 localPosition { get => lpos; set => lpos = value; }
		public Quaternion localRotation { get => lrot; set => lrot = value; }
		public Vector3 localScale { get => lscale; set => lscale = value; }

		public Vector3 position
		{
			get => parentT is object ? parentT.TransformPoint(lpos) : lpos;
			set => lpos = parentT is object ? parentT.InverseTransformPoint(value) : value;
		}

		public Quaternion rotation
		{
			get => parentT is object ? parentT.rotation * lrot : lrot;
			set => lrot = parentT is object ? Quaternion.Inverse(parentT.rotation) * value : value;
		}

		/// <summary>
		/// This multiplies scales per axis and ignores parent rotation, so under rotated,
		/// non-uniformly scaled parents it differs from Unity's value.
		/// </summary>
		public Vector3 lossyScale => parentT is object ? Vector3.Scale(parentT.lossyScale, lscale) : lscale;

		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lrot * Vector3.Scale(p, lscale) + lpos;
			return parentT is object ? parentT.TransformPoint(v) : v;
		}
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentT is object ? parentT.InverseTransformPoint(p) : p;
			v = Quaternion.Inverse(lrot) * (v - lpos);
			return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
		}

		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Rotate(Vector3 eulers) => lrot = lrot * Quaternion.Euler(eulers);

		static float Div(float a, float b) => Math.Abs(b) < 1e-12f ? 0f : a / b;

		internal virtual void CopyFrom(Transform o) { lpos = o.lpos; lrot = o.lrot; lscale = o.lscale; }
	}

	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }
		Vector2 size = new Vector2(100, 100);
		public Vector2 sizeDelta { get => size; set => size = value; }
		/// <summary>
		/// Unlike Unity, this is just the local x and y, without regard to anchors or pivot.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		/// <summary>
		/// The rect is centred on the origin and built from sizeDelta alone, while Unity also
		/// counts the pivot and stretched anchors.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
		internal override void CopyFrom(Transform o)
		{
			base.CopyFrom(o);
			if (o is RectTransform r) size = r.size;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
