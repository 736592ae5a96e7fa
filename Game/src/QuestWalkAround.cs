/*
 * Makes a quest character wander around a point. Each entry picks a random spot within 100 units
 * on x and z of the Vector3 argument, then sets the list to a Walk there followed by another
 * QuestWalkAround with the same centre, so it loops.
 */
using Pathfinding;
using System;
using UnityEngine;

public class QuestWalkAround : ABehaviour
{
  public QuestWalkAround(GameObject gameObj) : base(gameObj)
  {
    _aStarAI = gameObj.GetComponent<AStarAI>();
  }

  private AStarAI _aStarAI;
  private float _radius = 100.0f;

  public override bool DoAction(GameObject target, object args)
  {
    // Speed is fixed at 10 on every entry, without the villager clamp in UpdateSpeed.
    _aStarAI.speed = 10.0f;
    if (args is Vector3)
    {
      var point = (Vector3)args;
      point.x += UnityEngine.Random.Range(-_radius, _radius);
      point.z += UnityEngine.Random.Range(-_radius, _radius);

      var states = _character.StateBehaviours;
      states.Insert(0, new ICharacter.BehaviourState(typeof(Walk), null, point));
      // SetStateList replaces the whole list with just these two states.
      _character.SetStateList(new System.Collections.Generic.List<ICharacter.BehaviourState>
      {
        new ICharacter.BehaviourState(typeof(Walk), null, point), 
        new ICharacter.BehaviourState(typeof(QuestWalkAround), null, args)
      });
    }
    
    return true;
  }
}
