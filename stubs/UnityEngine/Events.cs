// Stand-in for UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction): the calls that the scene set up
// (scene data: "onValueChanged": {"calls": [{"target": "@Object", "method": "Name"}]}), then the listeners added, in order.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A call set up in the scene: the public method of that name on the target's object (a no-argument
	/// method, or one whose argument takes the event's value, as Unity's dynamic calls do).</summary>
	[System.Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method = "";

		internal void Invoke(object[] arg)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			foreach (Object o in go != null ? go.GetComponents<Component>() : new[] { target })
			{
				MethodInfo m = o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				try { m.Invoke(o, ps.Length == 0 ? null : new[] { arg.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg[0]) ? arg[0] : ps[0].DefaultValue }); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				return;
			}
		}
	}

	public abstract class UnityEventBase
	{
		public List<PersistentCall> calls = new List<PersistentCall>();
		protected void InvokePersistent(params object[] arg) { foreach (PersistentCall call in calls.ToArray()) call.Invoke(arg); }
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { InvokePersistent(); foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}
