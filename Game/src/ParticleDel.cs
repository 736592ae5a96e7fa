/*
 * Destroys its object on the first frame its particle system is no longer playing.
 */
using UnityEngine;

public class ParticleDel : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        
        if(!particleSystem.isPlaying)
        {
            Destroy(gameObject);
        }
	}
}
