// Stand-in for Unity's Component and Behaviour: the owning GameObject, its Transform, the GetComponent family, enabled.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		// lifecycle state (see Lifecycle)
		internal bool awoken, enabledCalled, started, listed;

		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }

		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set { if (isEnabled == value) return; isEnabled = value; UnityStandIn.Lifecycle.Refresh(this); }
		}
		public bool isActiveAndEnabled => isEnabled && owner != null && owner.activeInHierarchy;
	}
}
