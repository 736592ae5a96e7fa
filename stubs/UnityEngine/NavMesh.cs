// Stand-in for the Unity engine: NavMeshAgent and NavMeshPath (plain holders; nothing navigates).
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public bool SetDestination(Vector3 target)
		{
			return true;
		}
	}

	public class NavMeshPath
	{
	}
}
