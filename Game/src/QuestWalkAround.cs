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
    _aStarAI.speed = 10.0f;
    if (args is Vector3)
    {
      var Vector3Arg = (Vector3)args;
      Vector3Arg.x += UnityEngine.Random.Range(-_radius, _radius);
      Vector3Arg.z += UnityEngine.Random.Range(-_radius, _radius);

      var old = _character.StateBehaviours;
      old.Insert(0, new ICharacter.BehaviourState(typeof(Walk), null, Vector3Arg));
      _character.SetStateList(new System.Collections.Generic.List<ICharacter.BehaviourState>
      {
        new ICharacter.BehaviourState(typeof(Walk), null, Vector3Arg), 
        new ICharacter.BehaviourState(typeof(QuestWalkAround), null, args)
      });
    }
    
    return true;
  }
}
