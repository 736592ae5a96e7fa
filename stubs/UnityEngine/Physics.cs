// Stand-in for the Unity engine: Physics (ray casts against collider boxes, the rigidbody step).
namespace UnityEngine
{
	public static class Physics
	{
		// The nearest enabled collider of an active object whose layer is in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			float best = float.PositiveInfinity;
			Collider[] all = (Collider[])Object.FindObjectsOfType(typeof(Collider));
			foreach (Collider c in all)
			{
				if (!c.enabled)
					continue;
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float t;
				if (RayHitsBox(ray, c.bounds, distance, out t) && t < best)
				{
					best = t;
					hitInfo = new RaycastHit(c, ray.origin + ray.direction.normalized * t);
					found = true;
				}
			}
			return found;
		}

		// Slab test; a ray starting inside the box does not hit it (as with Unity's colliders).
		internal static bool RayHitsBox(Ray ray, Bounds box, float maxDistance, out float t)
		{
			Vector3 o = ray.origin;
			Vector3 d = ray.direction.normalized;
			Vector3 min = box.center - box.size * 0.5f;
			Vector3 max = box.center + box.size * 0.5f;
			float tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			t = 0f;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
				float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (di == 0f)
				{
					if (oi < lo || oi > hi)
						return false;
					continue;
				}
				float t1 = (lo - oi) / di;
				float t2 = (hi - oi) / di;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax)
					return false;
			}
			if (tmin < 0f || tmin > maxDistance)
				return false;
			t = tmin;
			return true;
		}

		// One fixed step for every rigidbody of an active object (the host calls it after FixedUpdate).
		internal static void Simulate(float dt)
		{
			Rigidbody[] all = (Rigidbody[])Object.FindObjectsOfType(typeof(Rigidbody));
			foreach (Rigidbody rb in all)
				rb.Step(dt);
		}
	}
}
