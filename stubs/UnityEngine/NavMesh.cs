// Stand-in for the Unity engine: NavMeshAgent and NavMeshPath (plain holders; nothing navigates).
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		Vector3 m_Destination;

		public Vector3 destination
		{
			get { return m_Destination; }
		}

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			return true;
		}
	}

	public class NavMeshPath
	{
	}
}
