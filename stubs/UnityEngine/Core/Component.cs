// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component model, coroutines
// (run by StandIn.Engine's player loop) and Invoke/InvokeRepeating/CancelInvoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Component : Object
	{
		GameObject owner;
		internal void Attach(GameObject go) { owner = go; }

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public string tag { get => owner.tag; set => owner.tag = value; }

		/// <summary>Called by the player loop every frame for each component of an active object.</summary>
		internal virtual void EngineFrame() { }

		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
	}

	/// <summary>
	/// Unity's Behaviour also has isActiveAndEnabled, which this stub lacks; only enabled is kept
	/// here.
	/// </summary>
	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get => enabledValue;
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				StandIn.Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<StandIn.Invocation> invocations = new List<StandIn.Invocation>();
		internal bool awoken, started;



		public Coroutine StartCoroutine(IEnumerator routine) => StartRoutine(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = StandIn.Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return StartRoutine((IEnumerator)m.Invoke(this, args), methodName);
		}

		Coroutine StartRoutine(IEnumerator routine, string methodName)
		{
			// A null routine returns null without a word here, whereas Unity throws a
			// NullReferenceException ("routine is null").
			if (routine == null) return null;
			var co = new Coroutine(this, routine, methodName);
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				// Unity logs this error and returns null; this stub returns a Coroutine that never
				// runs and whose done flag stays false, so a coroutine that yields on it waits
				// forever.
				return co;
			}
			coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(string methodName) { foreach (var c in coroutines.Where(c => c.methodName == methodName).ToList()) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.Where(c => c.Routine == routine).ToList()) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopAllCoroutines() { foreach (var c in coroutines.ToList()) c.Stop(); }

		public void Invoke(string methodName, float time) => invocations.Add(new StandIn.Invocation(methodName, Time.time + time, -1f));
		public void InvokeRepeating(string methodName, float time, float repeatRate) => invocations.Add(new StandIn.Invocation(methodName, Time.time + time, repeatRate));
		public void CancelInvoke() => invocations.Clear();
		public void CancelInvoke(string methodName) => invocations.RemoveAll(i => i.method == methodName);
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	/// <summary>A running coroutine: a stack of nested IEnumerators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly string methodName;
		internal bool done;
		object waitingFor;
		float resumeAt;
		int steppedFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
			Routine = routine;
		}

		internal IEnumerator Routine { get; }

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		/// <summary>Whether the coroutine may go on at this point of the frame.</summary>
		internal bool Ready(StandIn.LoopPhase phase)
		{
			if (phase == StandIn.LoopPhase.Update && steppedFrame == Time.frameCount) return false;
			switch (waitingFor)
			{
				case null: return phase == StandIn.LoopPhase.Update;
				case WaitForSeconds _: return phase == StandIn.LoopPhase.Update && Time.time >= resumeAt;
				case WaitForEndOfFrame _: return phase == StandIn.LoopPhase.EndOfFrame;
				case WaitForFixedUpdate _: return phase == StandIn.LoopPhase.FixedUpdate;
				case Coroutine c: return phase == StandIn.LoopPhase.Update && c.done;
				case AsyncOperation op: return phase == StandIn.LoopPhase.Update && op.isDone;
				default: return phase == StandIn.LoopPhase.Update;
			}
		}

		/// <summary>Runs the coroutine up to its next yield.</summary>
		internal void Step()
		{
			steppedFrame = Time.frameCount;
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				waitingFor = y;
				if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
				return;
			}
			Stop();
		}
	}
}
