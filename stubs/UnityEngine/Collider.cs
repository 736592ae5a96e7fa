// Stand-in for the Unity engine: Collider, the base of the box and character colliders.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// World-space axis-aligned box; each collider kind says how it is shaped.
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.IsActiveInHierarchy)
				return false;
			float t;
			if (!Physics.RayHitsBox(ray, bounds, distance, out t))
				return false;
			hitInfo = new RaycastHit(this, ray.origin + ray.direction.normalized * t);
			return true;
		}

		// The world AABB of a box given in the transform's local space (centre, size), rotation applied.
		internal static Bounds WorldBox(Transform t, Vector3 localCenter, Vector3 localSize)
		{
			Vector3 s = t.lossyScale;
			Quaternion r = t.rotation;
			Vector3 c = t.position + r * new Vector3(localCenter.x * s.x, localCenter.y * s.y, localCenter.z * s.z);
			Vector3 half = new Vector3(Mathf.Abs(localSize.x * s.x), Mathf.Abs(localSize.y * s.y), Mathf.Abs(localSize.z * s.z)) * 0.5f;
			Vector3 ax = r * new Vector3(half.x, 0f, 0f);
			Vector3 ay = r * new Vector3(0f, half.y, 0f);
			Vector3 az = r * new Vector3(0f, 0f, half.z);
			Vector3 ext = new Vector3(
				Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(c, ext * 2f);
		}
	}
}
