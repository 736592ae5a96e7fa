/*
 * Each frame sends the agent to destination's current position, so it follows a moving target.
 * Nothing happens while destination is unset.
 */
using UnityEngine;

public class NaviTest : MonoBehaviour {

	public bool myNextTurn;
	UnityEngine.NavMeshAgent agent;
	public Transform destination;
	public NavMeshPath navMeshPath;
	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () {
		if (destination != null)
		{
			agent.SetDestination(destination.position);
		}
	}
}
