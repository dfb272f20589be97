// Plain stand-in for Unity, written here: coroutines and the yield instructions (WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Waits while keepWaiting is true (WWW and other owners' waits derive from it).
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	// Base of scene loads and web requests: their owners set it done with Finish() (or SetProgress while running).
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;
		Action<AsyncOperation> m_Completed;

		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_Progress; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }

		public event Action<AsyncOperation> completed
		{
			add { if (m_IsDone) value(this); else m_Completed += value; }
			remove { m_Completed -= value; }
		}

		internal void SetProgress(float p) { m_Progress = p; }

		internal void Finish()
		{
			if (m_IsDone) return;
			m_IsDone = true;
			m_Progress = 1f;
			Action<AsyncOperation> c = m_Completed;
			m_Completed = null;
			if (c != null) c(this);
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		enum Wait { Frame, Seconds, EndOfFrame, Custom, Routine, Async }

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		Wait m_Wait;
		int m_YieldFrame;
		float m_Until;
		object m_WaitOn;

		internal static readonly List<Coroutine> s_Running = new List<Coroutine>();

		Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			c.m_Stack.Push(routine);
			s_Running.Add(c);
			c.Step();
			return c;
		}

		internal static void StopWhere(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_Running) if (match(c)) c.m_Done = true;
			s_Running.RemoveAll(c => c.m_Done);
		}

		// Runs the routine until its next yield, then notes what it waits for.
		void Step()
		{
			while (!m_Done)
			{
				if (Object.IsNull(m_Owner)) { m_Done = true; return; }
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); m_Done = true; return; }
				if (m_Done) return;
				if (!moved)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0) { m_Done = true; return; }
					continue;
				}
				object y = top.Current;
				m_YieldFrame = Time.frameCount;
				m_WaitOn = y;
				if (y is WaitForSeconds) { m_Wait = Wait.Seconds; m_Until = Time.time + ((WaitForSeconds)y).m_Seconds; return; }
				if (y is WaitForEndOfFrame) { m_Wait = Wait.EndOfFrame; return; }
				if (y is CustomYieldInstruction) { if (!((CustomYieldInstruction)y).keepWaiting) continue; m_Wait = Wait.Custom; return; }
				if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine) { if (((Coroutine)y).m_Done) continue; m_Wait = Wait.Routine; return; }
				if (y is AsyncOperation) { m_Wait = Wait.Async; return; }
				m_Wait = Wait.Frame;
				return;
			}
		}

		bool Ready(bool endOfFrame)
		{
			if (endOfFrame != (m_Wait == Wait.EndOfFrame)) return false;
			switch (m_Wait)
			{
				case Wait.EndOfFrame: return true;
				case Wait.Frame: return Time.frameCount > m_YieldFrame;
				case Wait.Seconds: return Time.frameCount > m_YieldFrame && Time.time >= m_Until;
				case Wait.Custom: return !((CustomYieldInstruction)m_WaitOn).keepWaiting;
				case Wait.Routine: return ((Coroutine)m_WaitOn).m_Done;
				case Wait.Async: return ((AsyncOperation)m_WaitOn).isDone;
			}
			return false;
		}

		// Resumes the coroutines whose wait is over (after Update, or at the end of the frame).
		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in s_Running.ToArray())
				if (!c.m_Done && c.Ready(endOfFrame)) c.Step();
			// One waiting for a coroutine that has just ended goes on in the same frame.
			for (bool more = true; more; )
			{
				more = false;
				foreach (Coroutine c in s_Running.ToArray())
					if (!c.m_Done && c.m_Wait == Wait.Routine && ((Coroutine)c.m_WaitOn).m_Done) { c.Step(); more = true; }
			}
			s_Running.RemoveAll(c => c.m_Done);
		}
	}
}
