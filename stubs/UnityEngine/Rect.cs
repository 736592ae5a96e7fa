// Stand-in for the Unity engine: the rectangle (GUI coordinates).
namespace UnityEngine
{
	public struct Rect
	{
		float m_x, m_y, m_w, m_h;

		public Rect(float left, float top, float width, float height) { m_x = left; m_y = top; m_w = width; m_h = height; }
		public Rect(Rect source) { m_x = source.m_x; m_y = source.m_y; m_w = source.m_w; m_h = source.m_h; }

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_w; } set { m_w = value; } }
		public float height { get { return m_h; } set { m_h = value; } }

		/// <summary>
		/// Read-only here; setting xMin in Unity moves the left edge, keeping xMax.
		/// </summary>
		public float xMin { get { return m_x; } }
		public float yMin { get { return m_y; } }
		public float xMax { get { return m_x + m_w; } }
		public float yMax { get { return m_y + m_h; } }

		public Vector2 center { get { return new Vector2(m_x + m_w / 2f, m_y + m_h / 2f); } }

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override bool Equals(object other)
		{
			if (!(other is Rect)) return false;
			Rect b = (Rect)other;
			return m_x == b.m_x && m_y == b.m_y && m_w == b.m_w && m_h == b.m_h;
		}

		public override int GetHashCode() { return m_x.GetHashCode() ^ (m_w.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_h.GetHashCode() >> 1); }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_w, m_h); }
	}
}
