// Stand-in for the Unity engine: ParticleSystem (no particles; playing lasts its duration unless it loops).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_Loop = true;
		float m_Duration = 5f;
		bool m_PlayOnAwake = true;
		bool m_Started;
		bool m_Playing;
		float m_StartTime;

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public float duration
		{
			get { return m_Duration; }
			set { m_Duration = value; }
		}

		// Without Play or Stop, a system set to play on awake starts when it is first looked at on an active object.
		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public bool isPlaying
		{
			get
			{
				if (!m_Started && m_PlayOnAwake && gameObject.IsActiveInHierarchy)
					Play();
				if (m_Playing && !m_Loop && Time.time - m_StartTime >= m_Duration)
					m_Playing = false;
				return m_Playing;
			}
		}

		public void Play()
		{
			m_Started = true;
			m_Playing = true;
			m_StartTime = Time.time;
		}

		public void Stop()
		{
			m_Started = true;
			m_Playing = false;
		}
	}
}
