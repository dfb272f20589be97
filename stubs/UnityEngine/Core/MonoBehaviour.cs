// Plain stand-in for Unity, written here: MonoBehaviour (messages, coroutines, Invoke) and the message lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Finds a message method by name: the most-derived class first, then up the base classes, private ones included.
	internal static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// Every method of that name, level by level (most-derived first); null entries separate the levels.
		static MethodInfo[] Candidates(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Cache.TryGetValue(type, out byName)) s_Cache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool any = false;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					list.Add(m);
					any = true;
				}
				if (any) list.Add(null);
			}
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		static bool Accepts(ParameterInfo p, object value)
		{
			Type t = p.ParameterType;
			if (value == null) return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
			return t.IsInstanceOfType(value);
		}

		// The receiver for a message: a one-parameter method taking the argument, else one without parameters.
		internal static MethodInfo Find(Type type, string name, object value, bool hasArg)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Candidates(type, name))
			{
				if (m == null)
				{
					if (hasArg && one != null) return one;
					if (none != null) return none;
					if (one != null) return one;
					continue;
				}
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (one == null && (hasArg ? Accepts(ps[0], value) : !ps[0].ParameterType.IsValueType)) one = m;
			}
			return null;
		}

		internal static bool Has(Type type, string name) { return Candidates(type, name).Length > 0; }

		// Calls the method; an exception from the script is logged and the loop goes on, as in Unity.
		internal static object Call(MonoBehaviour target, MethodInfo m, object value)
		{
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;

		/// <summary>
		/// Defaults to false in this stub, while in Unity useGUILayout starts out true.
		/// </summary>
		public bool useGUILayout { get; set; }

		public static void print(object message) { Debug.Log(message); }

		// A lifecycle message (Awake, Start, Update...) without argument; an IEnumerator result runs as a coroutine.
		internal void CallMessage(string name)
		{
			MethodInfo m = Messages.Find(GetType(), name, null, false);
			if (m == null || m.GetParameters().Length != 0) return;
			object r = Messages.Call(this, m, null);
			IEnumerator e = r as IEnumerator;
			// Here any argumentless message that returns an IEnumerator is started as a coroutine,
			// Awake and Update included; Unity does this for Start but rejects Awake and Update as
			// coroutines with an error.
			if (e != null && !m_Destroyed) StartCoroutine(e);
		}

		internal bool CallMessage(string name, object value, bool hasArg)
		{
			MethodInfo m = Messages.Find(GetType(), name, value, hasArg);
			if (m == null) return false;
			Messages.Call(this, m, value);
			return true;
		}

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			// This overload starts the routine even when the GameObject is inactive; Unity refuses
			// in that case, logging the inactive-object error and returning null, as the string
			// overload below does.
			return Coroutine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			IEnumerator e = (IEnumerator)Messages.Call(this, m, value);
			return e == null ? null : Coroutine.Start(this, e, methodName);
		}

		public void StopCoroutine(string methodName) { Coroutine.StopWhere(c => c.m_Owner == this && c.m_MethodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutine.StopWhere(c => c.m_Owner == this && c.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) Coroutine.StopWhere(c => c == routine); }
		public void StopAllCoroutines() { Coroutine.StopWhere(c => c.m_Owner == this); }

		// ---- Invoke ----

		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float time, repeatRate;
			internal bool cancelled;
		}

		public void Invoke(string methodName, float time) { AddInvoke(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { AddInvoke(methodName, time, repeatRate); }

		void AddInvoke(string methodName, float time, float repeatRate)
		{
			PlayerLoop.s_Invokes.Add(new Invocation { owner = this, method = methodName, time = Time.time + time, repeatRate = repeatRate });
		}

		public void CancelInvoke() { CancelWhere(null); }
		public void CancelInvoke(string methodName) { CancelWhere(methodName); }

		void CancelWhere(string methodName)
		{
			foreach (Invocation i in PlayerLoop.s_Invokes)
				if (i.owner == this && (methodName == null || i.method == methodName)) i.cancelled = true;
			PlayerLoop.s_Invokes.RemoveAll(i => i.cancelled);
		}

		public bool IsInvoking() { return PlayerLoop.s_Invokes.Exists(i => i.owner == this && !i.cancelled); }
		public bool IsInvoking(string methodName) { return PlayerLoop.s_Invokes.Exists(i => i.owner == this && !i.cancelled && i.method == methodName); }

		internal static void RunInvokes()
		{
			foreach (Invocation i in PlayerLoop.s_Invokes.ToArray())
			{
				if (i.cancelled || i.time > Time.time) continue;
				if (IsNull(i.owner)) { i.cancelled = true; continue; }
				if (i.repeatRate > 0f) i.time += i.repeatRate; else i.cancelled = true;
				MethodInfo m = Messages.Find(i.owner.GetType(), i.method, null, false);
				if (m == null || m.GetParameters().Length != 0) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Messages.Call(i.owner, m, null);
			}
			PlayerLoop.s_Invokes.RemoveAll(i => i.cancelled);
		}
	}
}
