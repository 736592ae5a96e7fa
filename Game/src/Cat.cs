using UnityEngine;

public class Cat : MonoBehaviour {

	void Start() 
    {
        _aSatrAI = this.GetComponent<AStarAI>();
	}
	
	void Update () 
    {
        remainingDistance = _aSatrAI.CalcRemainingDistance(transform.position, _aSatrAI.currentWaypoint);
        if(remainingDistance <= 0)
        {
            Destroy(this.gameObject);
        }
	}

    private AStarAI _aSatrAI;
    private float remainingDistance;
}
