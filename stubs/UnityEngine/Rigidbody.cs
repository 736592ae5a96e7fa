// Stand-in for the Unity engine: Rigidbody (velocity, drag and forces, no gravity or collisions).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 m_Velocity = Vector3.zero;
		Vector3 m_Force = Vector3.zero;
		float m_Drag;
		float m_Mass = 1f;
		bool m_FreezeRotation;

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public float drag
		{
			get { return m_Drag; }
			set { m_Drag = value; }
		}

		public float mass
		{
			get { return m_Mass; }
			set { m_Mass = value; }
		}

		public bool freezeRotation
		{
			get { return m_FreezeRotation; }
			set { m_FreezeRotation = value; }
		}

		public void AddForce(Vector3 force)
		{
			m_Force = m_Force + force;
		}

		internal void Step(float dt)
		{
			m_Velocity = m_Velocity + m_Force * (dt / m_Mass);
			m_Force = Vector3.zero;
			m_Velocity = m_Velocity * Mathf.Clamp01(1f - m_Drag * dt);
			transform.position = transform.position + m_Velocity * dt;
		}
	}
}
