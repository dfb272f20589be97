// Plain stand-in for Unity, written here: legacy Animation (states whose time advances each frame, events sent by name as
// time passes them), AnimationState, AnimationClip, AnimationEvent. Clips come from the scene's side; no curve is sampled.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; } = "";
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public string stringParameter { get; set; } = "";
		public Object objectReferenceParameter { get; set; }
		public SendMessageOptions messageOptions { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public AnimationClip() { }

		// Settable here (stand-in): Unity derives it from the clip's curves, which this stand-in does not keep.
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }

		public AnimationEvent[] events { get { return m_Events.ToArray(); } set { m_Events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); } }
		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }

		internal override Object CloneObject()
		{
			AnimationClip c = (AnimationClip)base.CloneObject();
			c.m_Events = new List<AnimationEvent>(m_Events);
			return c;
		}
	}

	public sealed class AnimationState
	{
		internal Animation m_Animation;
		internal bool m_Enabled;
		internal float m_Time;
		WrapMode m_WrapMode;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_Animation = owner;
			this.clip = clip;
			this.name = name;
			m_WrapMode = clip.wrapMode;
		}

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public float length { get { return clip.length; } }
		public float time { get { return m_Time; } set { m_Time = value; } }
		public float normalizedTime { get { return length > 0f ? m_Time / length : 0f; } set { m_Time = value * length; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

		// Once unless the state, its clip or the Animation says otherwise.
		internal WrapMode Mode
		{
			get
			{
				if (m_WrapMode != WrapMode.Default) return m_WrapMode;
				return m_Animation.wrapMode != WrapMode.Default ? m_Animation.wrapMode : WrapMode.Once;
			}
		}

		internal void Stop() { m_Enabled = false; m_Time = 0f; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		bool m_AutoPlayDone;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }

		public bool isPlaying { get { return m_States.Exists(s => s.m_Enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.m_Enabled; }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s != null) { s.clip = clip; return; }
			m_States.Add(new AnimationState(this, clip, newName));
			if (this.clip == null) this.clip = clip;
		}

		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

		public bool Play()
		{
			if (clip == null) return false;
			AnimationState s = m_States.Find(x => x.clip == clip);
			return s != null && Play(s.name);
		}

		// Stops the other states of the layer; a state already playing goes on from where it is.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) { Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in m_States) if (o != s && o.layer == s.layer && o.m_Enabled) o.Stop();
			s.m_Enabled = true;
			s.weight = 1f;
			return true;
		}

		// The fade is not blended here: the new state takes over at once.
		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = this[animation];
			if (s == null) return;
			s.m_Enabled = true;
			s.weight = targetWeight;
		}

		public void Stop() { foreach (AnimationState s in m_States) s.Stop(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.Stop(); }
		public void Rewind() { foreach (AnimationState s in m_States) s.m_Time = 0f; }
		public void Sample() { }

		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

		// Moves every playing state on by dt * speed, ends those that run out, then sends the events passed.
		internal void Advance(float dt)
		{
			if (!m_AutoPlayDone) { m_AutoPlayDone = true; if (playAutomatically && clip != null) Play(); }
			var due = new List<KeyValuePair<float, AnimationEvent>>();
			bool forward = true;
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.m_Enabled || s.speed == 0f || dt == 0f) continue;
				float step = dt * s.speed, from = s.m_Time, to = from + step, len = s.length;
				forward = step > 0f;
				WrapMode mode = s.Mode;
				bool ends = (mode == WrapMode.Once) && (forward ? to >= len : to <= 0f);
				if (ends) to = forward ? len : 0f;
				foreach (AnimationEvent e in s.clip.events) Passed(e, mode, len, from, to, due);
				if (ends) s.Stop(); else s.m_Time = to;
			}
			due.Sort((a, b) => forward ? a.Key.CompareTo(b.Key) : b.Key.CompareTo(a.Key));
			foreach (var d in due) Fire(d.Value);
		}

		// Each time the event's moment falls in (from, to] (or [to, from) going back), counting loop and ping-pong cycles.
		static void Passed(AnimationEvent e, WrapMode mode, float len, float from, float to, List<KeyValuePair<float, AnimationEvent>> due)
		{
			float lo = Math.Min(from, to), hi = Math.Max(from, to);
			bool forward = to > from;
			Action<float> at = t =>
			{
				if (forward ? (t > lo && t <= hi) : (t >= lo && t < hi)) due.Add(new KeyValuePair<float, AnimationEvent>(t, e));
			};
			if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f)
			{
				float period = mode == WrapMode.Loop ? len : 2f * len;
				for (float k = (float)Math.Floor(lo / period) - 1f; k * period <= hi; k++)
				{
					at(k * period + e.time);
					if (mode == WrapMode.PingPong && e.time < len) at(k * period + 2f * len - e.time);
				}
			}
			else at(e.time);
		}

		void Fire(AnimationEvent e)
		{
			if (this == null || !gameObject.activeInHierarchy) return;
			if (!string.IsNullOrEmpty(e.stringParameter)) gameObject.SendMessage(e.functionName, e.stringParameter, e.messageOptions);
			else if (e.objectReferenceParameter != null) gameObject.SendMessage(e.functionName, e.objectReferenceParameter, e.messageOptions);
			else if (e.floatParameter != 0f) gameObject.SendMessage(e.functionName, e.floatParameter, e.messageOptions);
			else if (e.intParameter != 0) gameObject.SendMessage(e.functionName, e.intParameter, e.messageOptions);
			else gameObject.SendMessage(e.functionName, e.messageOptions);
		}

		internal override void CopyFrom(Component src)
		{
			Animation a = (Animation)src;
			clip = a.clip;
			playAutomatically = a.playAutomatically;
			wrapMode = a.wrapMode;
			m_States = new List<AnimationState>();
			foreach (AnimationState s in a.m_States)
				m_States.Add(new AnimationState(this, s.clip, s.name) { wrapMode = s.wrapMode, speed = s.speed, layer = s.layer, weight = s.weight, m_Enabled = s.m_Enabled, m_Time = s.m_Time });
		}
	}
}
