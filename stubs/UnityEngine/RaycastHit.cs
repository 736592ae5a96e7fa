// Stand-in for the Unity engine: RaycastHit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		Collider m_Collider;
		Vector3 m_Point;

		internal RaycastHit(Collider collider, Vector3 point)
		{
			m_Collider = collider;
			m_Point = point;
		}

		public Collider collider
		{
			get { return m_Collider; }
		}

		public Vector3 point
		{
			get { return m_Point; }
		}

		/// <summary>
		/// Unity prefers the rigidbody's; this takes the collider's.
		/// </summary>
		public Transform transform
		{
			get { return m_Collider != null ? m_Collider.transform : null; }
		}
	}
}
