// Plain stand-in for Unity, written here: ParticleSystem (play state and start values kept; particles only counted: emitted
// at emissionRate while playing, each living startLifetime; none drawn or moved).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		// A new system plays at once, as playOnAwake (on by default) makes it.
		bool m_Playing = true, m_Paused;
		// The time left to each live particle, and the part of a particle due to be emitted.
		readonly System.Collections.Generic.List<float> m_Lives = new System.Collections.Generic.List<float>();
		float m_EmitDue;

		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing && !m_Paused; } }
		public int particleCount { get { return m_Lives.Count; } }

		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startRotation { get; set; }
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;

		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.m_Playing = true; p.m_Paused = false; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) if (p.m_Playing) p.m_Paused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Lives.Clear(); }

		// One frame of a system on an active object: paused, nothing changes; stopped, the live particles still age and die.
		internal void Advance(float dt)
		{
			if (m_Paused) return;
			for (int i = m_Lives.Count - 1; i >= 0; i--)
				if ((m_Lives[i] -= dt) <= 0f) m_Lives.RemoveAt(i);
			if (!m_Playing || !enableEmission) return;
			for (m_EmitDue += emissionRate * dt; m_EmitDue >= 1f; m_EmitDue--) m_Lives.Add(startLifetime);
		}

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		internal override void CopyFrom(Component src)
		{
			ParticleSystem p = (ParticleSystem)src;
			m_Playing = p.m_Playing; m_Paused = p.m_Paused; playOnAwake = p.playOnAwake;
			startColor = p.startColor; startSize = p.startSize; startSpeed = p.startSpeed; startLifetime = p.startLifetime;
			startRotation = p.startRotation; emissionRate = p.emissionRate; enableEmission = p.enableEmission;
		}
	}
}
