// Stand-in for the Unity engine: ParticleSystem (no particles; playing lasts its duration unless it loops).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_Started;
		bool m_Playing;
		float m_StartTime;

		public bool loop { get; set; } = true;

		public float duration { get; set; } = 5f;

		// Without Play or Stop, it starts (plays on awake) when it is first looked at on an active object.
		public bool isPlaying
		{
			get
			{
				if (!m_Started && gameObject.IsActiveInHierarchy)
					Play();
				if (m_Playing && !loop && Time.time - m_StartTime >= duration)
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
