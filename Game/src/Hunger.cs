/*
 * Tracks a character's hunger from 100 down to zero and sends the character to the nearest food
 * table when it runs out while the character is idle. Refilling goes through AddHunger, which
 * takes one unit of the character's food product from stock. Hunger then rises by about a 1/parts
 * share of 100 before the next unit is taken.
 */
using UnityEngine;


using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

[System.Serializable]
public class Hunger {
	public BaseCharacter _character;
	
	public bool orderedToEat;
	public float hunger;

	private int _takeFoodParts;
	private bool _foodTaken;

	private float _addedFood;

	public Hunger(BaseCharacter character) {
		_character = character;
		hunger = 100f;
		_addedFood = 0f;
		_takeFoodParts = _character.hungerVars.fullHungerProductCount.Amount;
	}

	public Hunger(BaseCharacter character, float defaultHunger) {
		_character = character;
		hunger = defaultHunger;
		_addedFood = 0f;
		_takeFoodParts = _character.hungerVars.fullHungerProductCount.Amount;
	}
	
	public void Update ()
    {
		hunger = Mathf.Max(0f,hunger);

		if (hunger > 0f && _character.hungerVars.workHungerMultiply>0f)
        {
			// Full hunger drains in hungerFullTime / workHungerMultiply seconds; for example, 200
			// and 2 give 100 seconds, at one point per second.
			hunger -= Time.deltaTime * 100f / (_character.hungerVars.hungerFullTime/_character.hungerVars.workHungerMultiply);
			_addedFood = 0f;
		}
		
		if (hunger <= 0f && !orderedToEat)
        {
            // Only idle characters are sent to eat, and orderedToEat stops the order from
            // repeating every frame.
            if (_character.CurrentState.BehavioutType == typeof (Idle))
            {
                OrderToEat();
            }
		}
	}

    void OrderToEat()
    {
        // A character that has a target first releases every building its behaviour states point
        // at, so those buildings stop counting it as a worker.
        if (_character.CurrentState.Target != null)
        {
            List<ICharacter.BehaviourState> states = _character.StateBehaviours;

            foreach (ICharacter.BehaviourState state in states)
            {
                if (state.Target != null)
                {
                    BaseBuilding building = state.Target.GetComponent<BaseBuilding>();
                    if (building != null)
                        building.WorkedLeaved(_character);
                }
            }

            _character.CrossfadeAnimation(CharacterVars.Animations.walkhunger);
        }
        _character.GoToNearestFoodTable();
        orderedToEat = true;
    }

	public void AddHunger(float add)
	{
		if (EatFood()) {
			hunger += add;
			if (_addedFood < hunger)
				_foodTaken = false;
		}
	}

	public bool EatFood()
	{

		if (!_foodTaken) {
			_foodTaken = GameVars.Instance.products.RemoveProduct(new Products.ProductItem(_character.hungerVars.fullHungerProductCount.Type, 1), _character.transform.position);
			if (_foodTaken)
				_addedFood = hunger + 100f/_takeFoodParts;
		}

		return _foodTaken;

	}
}
