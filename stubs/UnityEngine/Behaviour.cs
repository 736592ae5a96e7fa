// Stand-in for the Unity engine: a component that can be enabled and disabled.
namespace UnityEngine
{
	public partial class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null || mb.m_Destroyed || !mb.m_Awoken || m_GameObject == null || !m_GameObject.IsActiveInHierarchy) return;
				mb.SendMessageByName(value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
