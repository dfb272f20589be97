// Plain stand-in for Unity, written here: ParticleSystem (play state and start values kept; no particles simulated).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		// A new system plays at once, as playOnAwake (on by default) makes it.
		bool m_Playing = true, m_Paused;

		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing && !m_Paused; } }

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
		public void Clear() { }
		public void Clear(bool withChildren) { }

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
