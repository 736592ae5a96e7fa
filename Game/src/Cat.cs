/*
 * Removes the cat once its A* agent reports no distance left to its current waypoint, checking
 * every frame.
 */
using UnityEngine;

public class Cat : MonoBehaviour {

	void Start() 
    {
        _aStarAI = this.GetComponent<AStarAI>();
	}
	
	void Update () 
    {
        remainingDistance = _aStarAI.CalcRemainingDistance(transform.position, _aStarAI.currentWaypoint);
        if(remainingDistance <= 0)
        {
            Destroy(this.gameObject);
        }
	}

    private AStarAI _aStarAI;
    private float remainingDistance;
}
