// Stand-in for the Unity engine: BoxCollider.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		Vector3 m_Center = Vector3.zero;
		Vector3 m_Size = new Vector3(1f, 1f, 1f);

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		public override Bounds bounds
		{
			get { return WorldBox(transform, m_Center, m_Size); }
		}
	}
}
