/*
 * Holds a countdown in seconds: Cast sets it, Update subtracts frame time while it is positive,
 * and isHappy stays true until it reaches zero.
 */
using UnityEngine;


using System;
using Random = UnityEngine.Random;

[System.Serializable]
public class Happiness {
	
	private float _lifetime;

	public Happiness() {
		
	}
	

	
	public float happy {
		get{
			return _lifetime;
		}
	}
	public bool isHappy {
		get{
			return _lifetime > 0f;
		}
	}
	public void Cast(float lifetime) {
		_lifetime = lifetime;
	}

	public void Update ()
    {
		if (isHappy)
			_lifetime -= Time.deltaTime;
	}
}
