// Plain stand-in for Unity, written here: UnityEngine.Events (UnityAction, UnityEvent with 0 to 4 arguments, and the
// persistent calls a view sets, which Instantiate copies as Unity's serializer does).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	// A call that a view sets (Unity's inspector-made listener): a public method of the target by name, given the
	// event's own arguments when it takes them, the fixed argument when one is set, else nothing.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName = "";
		public string argument;
		public bool hasArgument;

		/// <summary>
		/// A method is picked by name and parameter count only, taking the first public instance
		/// method that fits. A fixed argument is parsed from its string with the invariant culture.
		/// Unity instead keeps the call's exact method signature and an argument stored under its
		/// own type.
		/// </summary>
		internal void Invoke(object[] args)
		{
			if (target == null) return;
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				if (m.Name != methodName) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (hasArgument && ps.Length == 1)
					m.Invoke(target, new[] { ps[0].ParameterType.IsEnum ? Enum.Parse(ps[0].ParameterType, argument) : Convert.ChangeType(argument, ps[0].ParameterType, CultureInfo.InvariantCulture) });
				else if (!hasArgument && ps.Length == args.Length && ps.Length > 0)
					m.Invoke(target, args);
				else if (!hasArgument && ps.Length == 0)
					m.Invoke(target, null);
				else continue;
				return;
			}
			Debug.LogError("No method " + methodName + " on " + target.GetType().Name + " for a persistent call");
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();
		[SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		internal void InvokePersistent(params object[] args) { foreach (PersistentCall c in m_PersistentCalls.ToArray()) c.Invoke(args); }

		internal void Add(Delegate d) { if (d != null) listeners.Add(d); }
		internal void Remove(Delegate d) { listeners.RemoveAll(x => x.Equals(d)); }
		// Listeners added or removed while the event runs take effect from the next Invoke, as in Unity.
		internal Delegate[] Snapshot() { return listeners.ToArray(); }

		public void RemoveAllListeners() { listeners.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { InvokePersistent(); foreach (UnityAction a in Snapshot()) a(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokePersistent(arg0, arg1); foreach (UnityAction<T0, T1> a in Snapshot()) a(arg0, arg1); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokePersistent(arg0, arg1, arg2); foreach (UnityAction<T0, T1, T2> a in Snapshot()) a(arg0, arg1, arg2); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1, T2, T3> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2, T3> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { InvokePersistent(arg0, arg1, arg2, arg3); foreach (UnityAction<T0, T1, T2, T3> a in Snapshot()) a(arg0, arg1, arg2, arg3); }
	}
}
