/*
 * Plays its particle system whenever an animation event calls AnimEvent.
 */
using UnityEngine;

public class DarkCabParticle : MonoBehaviour
{
    public ParticleSystem _particle;

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    void AnimEvent()
    {
        _particle.Play();
    }
}
