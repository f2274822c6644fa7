// Stand-in for Unity's MonoBehaviour: coroutines and Invoke timers on the frame clock (run by UnityStandIn.Lifecycle).
using System.Collections;
using UnityStandIn;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner == null || !owner.activeInHierarchy)
			{
				// Unity reports this case with an error, while this stub logs only a warning; both
				// return null.
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}
		public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine, null);
		public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, null, routine);
		public void StopAllCoroutines() => Coroutines.StopAll(this);

		public void Invoke(string methodName, float time) => Coroutines.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Coroutines.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Coroutines.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Coroutines.CancelInvoke(this, methodName);
		public bool IsInvoking() => Coroutines.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Coroutines.IsInvoking(this, methodName);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object wait;          // null: next frame; WaitForSeconds; WaitForEndOfFrame; Coroutine
		internal double resumeAt;
		internal bool done;
		internal int frame;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
