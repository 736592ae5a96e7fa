// Stand-in for the Unity engine: CharacterController (an upright capsule moved without collisions).
namespace UnityEngine
{
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class CharacterController : Collider
	{
		Vector3 m_Center = Vector3.zero;
		float m_Radius = 0.5f;
		float m_Height = 2f;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 c = transform.position + new Vector3(m_Center.x * s.x, m_Center.y * s.y, m_Center.z * s.z);
				float r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
				float h = Mathf.Max(m_Height * Mathf.Abs(s.y), r * 2f);
				return new Bounds(c, new Vector3(r * 2f, h, r * 2f));
			}
		}

		// Moves along x/z by speed per second; the height stays as it is (the ground is kept).
		public bool SimpleMove(Vector3 speed)
		{
			float dt = Time.deltaTime;
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + speed.x * dt, p.y, p.z + speed.z * dt);
			return true;
		}

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			return CollisionFlags.None;
		}
	}
}
