// Plain stand-in for Unity, written here: Animator (parameters, the current state of each layer with a normalized time
// advancing each frame). No controller graph: states play only through Play; their lengths come from the scene's side
// (SetStateLength/SetStateClip, stand-in API), 1 second if never given.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int m_ShortName, m_FullPath;
		internal float m_NormalizedTime, m_Length, m_Speed;

		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_ShortName || h == m_FullPath; }
		public int shortNameHash { get { return m_ShortName; } }
		public int fullPathHash { get { return m_FullPath; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip m_Clip;
		internal float m_Weight;

		public AnimationClip clip { get { return m_Clip; } }
		public float weight { get { return m_Weight; } }
	}

	public class Animator : Behaviour
	{
		class Layer { public int state; public float normalizedTime; }

		static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

		Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
		Dictionary<int, Layer> m_Layers = new Dictionary<int, Layer>();
		Dictionary<int, float> m_Lengths = new Dictionary<int, float>();
		Dictionary<int, AnimationClip> m_Clips = new Dictionary<int, AnimationClip>();
		Dictionary<int, int> m_StateLayers = new Dictionary<int, int>();

		public float speed { get; set; } = 1f;

		// Unity's hash of a name (CRC-32 of its UTF-8 bytes).
		public static int StringToHash(string name)
		{
			byte[] b = Encoding.UTF8.GetBytes(name ?? "");
			int h = (int)Crc32.Compute(b, 0, b.Length);
			s_Names[h] = name ?? "";
			return h;
		}

		// ---- stand-in API: what the controller would say about a state ----
		public void SetStateLength(string stateName, float seconds, int layer = 0)
		{
			int h = StringToHash(stateName);
			m_Lengths[h] = seconds;
			m_StateLayers[h] = layer;
		}

		public void SetStateClip(string stateName, AnimationClip clip, int layer = 0)
		{
			SetStateLength(stateName, clip.length, layer);
			m_Clips[StringToHash(stateName)] = clip;
		}

		// ---- stand-in API: the controller's bool parameters whose default is true (a view: Animator(defaultTrueBools=[Showing])) ----
		public string[] defaultTrueBools { set { foreach (string name in value) SetBool(name, true); } }

		// ---- parameters ----
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { m_Parameters[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { object v; return m_Parameters.TryGetValue(id, out v) && v is bool && (bool)v; }

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { m_Parameters[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { object v; return m_Parameters.TryGetValue(id, out v) && v is float ? (float)v : 0f; }

		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { m_Parameters[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { object v; return m_Parameters.TryGetValue(id, out v) && v is int ? (int)v : 0; }

		// A trigger is a flag that stays set until reset (no transition consumes it here).
		public void SetTrigger(string name) { SetBool(name, true); }
		public void SetTrigger(int id) { SetBool(id, true); }
		public void ResetTrigger(string name) { SetBool(name, false); }
		public void ResetTrigger(int id) { SetBool(id, false); }

		// ---- states ----
		public int layerCount
		{
			get
			{
				int n = 1;
				foreach (int l in m_Layers.Keys) if (l + 1 > n) n = l + 1;
				foreach (int l in m_StateLayers.Values) if (l + 1 > n) n = l + 1;
				return n;
			}
		}

		Layer GetLayer(int layer)
		{
			Layer l;
			if (!m_Layers.TryGetValue(layer, out l)) m_Layers[layer] = l = new Layer();
			return l;
		}

		float LengthOf(int state) { float s; return m_Lengths.TryGetValue(state, out s) && s > 0f ? s : 1f; }

		public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

		// Without a normalizedTime a new state starts at 0 and the current one goes on.
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			int known;
			if (layer < 0) layer = m_StateLayers.TryGetValue(stateNameHash, out known) ? known : 0;
			Layer l = GetLayer(layer);
			if (!float.IsNegativeInfinity(normalizedTime)) l.normalizedTime = normalizedTime;
			else if (l.state != stateNameHash) l.normalizedTime = 0f;
			l.state = stateNameHash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Layer l = GetLayer(layerIndex);
			string name;
			s_Names.TryGetValue(l.state, out name);
			string layerName = layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex;
			return new AnimatorStateInfo
			{
				m_ShortName = l.state,
				m_FullPath = name != null ? StringToHash(layerName + "." + name) : l.state,
				m_NormalizedTime = l.normalizedTime,
				m_Length = LengthOf(l.state),
				m_Speed = 1f
			};
		}

		// The clip given for the current state (SetStateClip), else none.
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			AnimationClip c;
			if (!m_Clips.TryGetValue(GetLayer(layerIndex).state, out c)) return new AnimatorClipInfo[0];
			return new[] { new AnimatorClipInfo { m_Clip = c, m_Weight = 1f } };
		}

		// Moves each layer's state on by deltaTime * speed (the player loop calls this each frame for enabled animators).
		public void Update(float deltaTime)
		{
			GetLayer(0);
			foreach (Layer l in m_Layers.Values) l.normalizedTime += deltaTime * speed / LengthOf(l.state);
		}

		internal override void CopyFrom(Component src)
		{
			Animator a = (Animator)src;
			speed = a.speed;
			m_Parameters = new Dictionary<int, object>(a.m_Parameters);
			m_Lengths = new Dictionary<int, float>(a.m_Lengths);
			m_Clips = new Dictionary<int, AnimationClip>(a.m_Clips);
			m_StateLayers = new Dictionary<int, int>(a.m_StateLayers);
			m_Layers = new Dictionary<int, Layer>();
			foreach (var kv in a.m_Layers) m_Layers[kv.Key] = new Layer { state = kv.Value.state, normalizedTime = kv.Value.normalizedTime };
		}
	}
}
