// Stand-in for the Unity engine: AudioSource, AudioClip, AudioListener, AudioLowPassFilter (no sound; playing lasts the clip's length).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.length = (float)lengthSamples / frequency;
			return c;
		}
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_StartTime;

		public AudioClip clip { get; set; }

		public float volume { get; set; }

		public bool loop { get; set; }

		public float dopplerLevel { get; set; }

		public bool playOnAwake { get; set; }

		public float maxDistance { get; set; }

		public float minDistance { get; set; }

		// From Play until Stop, or until the clip's length has passed unless it loops.
		public bool isPlaying
		{
			get
			{
				if (!m_Playing || clip == null)
					return false;
				if (!loop && Time.time - m_StartTime >= clip.length)
					m_Playing = false;
				return m_Playing;
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.time;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; }

		public static bool pause { get; set; }
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency { get; set; }
	}
}
