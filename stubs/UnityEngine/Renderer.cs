// Stand-in for the Unity engine: Renderer, MeshRenderer, ParticleRenderer, ParticleSystemRenderer (data holders).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Instanced;

		public bool enabled { get; set; } = true;

		// As in Unity, reading gives this renderer its own copies of the materials the first time.
		public Material material
		{
			get
			{
				Instance();
				return m_Materials.Length > 0 ? m_Materials[0] : null;
			}
			set
			{
				Material[] m = new Material[Mathf.Max(1, m_Materials.Length)];
				for (int i = 1; i < m.Length; i++)
					m[i] = m_Materials[i];
				m[0] = value;
				m_Materials = m;
			}
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])m_Materials.Clone();
			}
		}

		// There is no mesh: the renderer covers a unit cube at its transform.
		public Bounds bounds
		{
			get { return Collider.WorldBox(transform, Vector3.zero, new Vector3(1f, 1f, 1f)); }
		}

		void Instance()
		{
			if (m_Instanced)
				return;
			m_Instanced = true;
			Material[] copies = new Material[m_Materials.Length];
			for (int i = 0; i < copies.Length; i++)
			{
				if (m_Materials[i] != null)
				{
					copies[i] = new Material(m_Materials[i]);
					copies[i].name = m_Materials[i].name + " (Instance)";
				}
			}
			m_Materials = copies;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}
}
