// Stand-in for the Unity engine: Rigidbody (velocity, drag and forces, no gravity or collisions).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 m_Force = Vector3.zero;

		public Vector3 velocity { get; set; }

		public float drag { get; set; }

		public bool freezeRotation { get; set; }

		public void AddForce(Vector3 force)
		{
			m_Force = m_Force + force;
		}

		// A mass of 1.
		internal void Step(float dt)
		{
			velocity = velocity + m_Force * dt;
			m_Force = Vector3.zero;
			velocity = velocity * Mathf.Clamp01(1f - drag * dt);
			transform.position = transform.position + velocity * dt;
		}
	}
}
