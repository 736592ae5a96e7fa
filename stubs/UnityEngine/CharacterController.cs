// Stand-in for the Unity engine: CharacterController (an upright capsule moved without collisions).
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		public float height { get; set; } = 2f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
				float h = Mathf.Max(height * Mathf.Abs(s.y), r * 2f);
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
	}
}
