// Stand-in for the Unity engine: UnityEvent. Runtime listeners are added by code; persistent calls
// (what the inspector would wire) come from the prefab as {target, method, argument}.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	/// <summary>
	/// Persistent calls run first, then runtime listeners from a copy, so listeners may change the
	/// list during Invoke.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
		public string argument;

		internal void Invoke(object[] args)
		{
			if (target == null) return;
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			ParameterInfo[] ps = m.GetParameters();
			// A stored argument is converted to the first parameter's type, an enum by name;
			// otherwise the event's own arguments pass through.
			object[] callArgs = ps.Length == 0 ? null
				: argument != null ? new[] { ps[0].ParameterType.IsEnum ? Enum.Parse(ps[0].ParameterType, argument) : Convert.ChangeType(argument, ps[0].ParameterType) }
				: args;
			try { m.Invoke(target, callArgs); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		[NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

		protected void InvokeAll(object[] args, Action<Delegate> call)
		{
			foreach (PersistentCall p in m_PersistentCalls) p.Invoke(args);
			foreach (Delegate d in listeners.ToArray()) call(d);
		}

		public void RemoveAllListeners() { listeners.Clear(); }

		public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { InvokeAll(null, d => ((UnityAction)d)()); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0)); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { listeners.Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }, d => ((UnityAction<T0, T1>)d)(arg0, arg1)); }
	}
}
