/*
 * Sends a character to a workplace's work point and hands it over once it is close enough. If the
 * point is farther than the agent's nextWaypointDistance, a Walk to it is put at the front of the
 * queue. Otherwise the building is notified through WorkerArrived.
 */
using UnityEngine;
using System.Collections.Generic; 

public class Work : ABehaviour 
{
    private float _stopDistance;
    private Walk _walk;
    IWorkable _building;

    public Work(GameObject gameObj) : base(gameObj)
    {
        AStarAI aStarAI = gameObj.GetComponent<AStarAI>();
        // Uses the same distance the agent uses to treat a waypoint as reached.
        _stopDistance = aStarAI.nextWaypointDistance;
        IBehaviour walk;
        if (_character.TryGetBehaviour(typeof(Walk), out walk))
            _walk = walk as Walk;
    }

    public override bool DoAction(GameObject target, object args)
    {   
        if (target == null)
        {
            // A missing target empties the whole queue.
            _character.SetStateList(new List<ICharacter.BehaviourState>());
            return false;
        }

        _building = target.GetComponent<IWorkable>();
        Vector3 stayPoint = _building.GetAndAssignWorkPoint(_character);

        _character.transform.LookAt(new Vector3(_building.transform.position.x, _character.transform.position.y, _building.transform.position.z));
        List<ICharacter.BehaviourState> states = _character.StateBehaviours;
        if (_walk.GetDistance(stayPoint) > _stopDistance)
        {
            states.Insert(0, new ICharacter.BehaviourState(typeof(Walk), null, stayPoint));
            _character.SetStateList(states);
        }
        else
        {
            // For a House or FoodTable, a state list passed as args replaces the queue with this
            // Work state at its front. It is assigned directly rather than through SetStateList.
            if(_building is House || _building is FoodTable)
            {
                if(args is List<ICharacter.BehaviourState>)
                {
                    states = (List<ICharacter.BehaviourState>)args;
                    states.Insert(0, new ICharacter.BehaviourState(typeof(Work), target));
                    _character.StateBehaviours = states;
                }
            }
            _building.WorkerArrived(_character as BaseCharacter);
        }
        return true;
    }
}
