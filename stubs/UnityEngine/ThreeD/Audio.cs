// Plain stand-in for Unity, written here: AudioSource (play state and time, which runs out with the clip) and AudioClip.
// Nothing is heard.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip { samples = lengthSamples, channels = channels, frequency = frequency };
			c.name = name;
			return c;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing, m_Paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float time { get; set; }
		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		// From the start of the clip; nothing plays without one.
		public void Play() { if (clip == null) return; m_Playing = true; m_Paused = false; time = 0f; }
		public void Stop() { m_Playing = false; m_Paused = false; time = 0f; }
		public void Pause() { if (m_Playing) m_Paused = true; }
		public void UnPause() { m_Paused = false; }

		// The player loop's step: the clip's end stops the source unless it loops.
		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			if (clip == null) { Stop(); return; }
			time += dt;
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}

		internal override void CopyFrom(Component src)
		{
			AudioSource a = (AudioSource)src;
			clip = a.clip; volume = a.volume; loop = a.loop; mute = a.mute;
		}
	}
}
