// Stand-in for the Unity engine: AudioSource, AudioClip, AudioListener, AudioLowPassFilter (no sound; playing lasts the clip's length).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		float m_Length;

		public float length
		{
			get { return m_Length; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.m_Length = (float)lengthSamples / frequency;
			return c;
		}
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		float m_Volume = 1f;
		bool m_Loop;
		float m_DopplerLevel = 1f;
		bool m_PlayOnAwake = true;
		float m_MaxDistance = 500f;
		float m_MinDistance = 1f;
		bool m_Playing;
		float m_StartTime;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = value; }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public float dopplerLevel
		{
			get { return m_DopplerLevel; }
			set { m_DopplerLevel = value; }
		}

		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public float maxDistance
		{
			get { return m_MaxDistance; }
			set { m_MaxDistance = value; }
		}

		public float minDistance
		{
			get { return m_MinDistance; }
			set { m_MinDistance = value; }
		}

		// From Play until Stop, or until the clip's length has passed unless it loops.
		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Clip == null)
					return false;
				if (!m_Loop && Time.time - m_StartTime >= m_Clip.length)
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
		static float s_Volume = 1f;
		static bool s_Pause;

		public static float volume
		{
			get { return s_Volume; }
			set { s_Volume = value; }
		}

		public static bool pause
		{
			get { return s_Pause; }
			set { s_Pause = value; }
		}
	}

	public class AudioLowPassFilter : Behaviour
	{
		float m_CutoffFrequency = 5000f;

		public float cutoffFrequency
		{
			get { return m_CutoffFrequency; }
			set { m_CutoffFrequency = value; }
		}
	}
}
