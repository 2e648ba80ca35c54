// Stand-in for UnityEngine.MonoBehaviour (coroutines, Invoke) and the yield instructions WaitForSeconds and Coroutine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only WaitForSeconds and Coroutine derive from this here; Unity's WaitForEndOfFrame and
	/// WaitForFixedUpdate have no counterpart.
	/// </summary>
	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int yieldFrame = int.MinValue;
		internal double until = double.NegativeInfinity;
		internal Coroutine waitFor;
		internal bool Ready { get { return !done && yieldFrame < Engine.frame && (waitFor != null ? waitFor.done : Engine.time + 1e-5 >= until); } }
	}

	internal sealed class Invocation
	{
		internal MonoBehaviour owner;
		internal string method;
		internal double due;
		internal float rate = -1f;
		internal bool cancelled;
	}

	/// <summary>
	/// This stub lacks StopAllCoroutines, which Unity's MonoBehaviour has.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, isOn, started, queued;
		internal override void ResetState() { awoken = isOn = started = queued = false; }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }
		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			object[] args;
			MethodInfo m = Engine.Pick(GetType(), methodName, value, hasValue, out args, true);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!go.live) return Engine.StartCoroutine(this, null, methodName);
			return Engine.StartCoroutine(this, Engine.Invoke(this, m, args) as IEnumerator, methodName);
		}

		public void StopCoroutine(string methodName) { foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.method == methodName) c.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.routine == routine) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Invocation { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { foreach (Invocation i in Engine.invokes) if (i.owner == this) i.cancelled = true; }
		public void CancelInvoke(string methodName) { foreach (Invocation i in Engine.invokes) if (i.owner == this && i.method == methodName) i.cancelled = true; }
		public bool IsInvoking() { return Engine.invokes.Any(i => i.owner == this && !i.cancelled); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && !i.cancelled && i.method == methodName); }
	}
}
