/*
 * Sends the character fleeing to a randomly picked house at five times its speed with the fear
 * animation, releasing the building it worked at. On arrival it stops the follower and moves the
 * character and its direct children to layer 11.
 */
using Pathfinding;
using System;
using UnityEngine;

public class Panic : ABehaviour
{
  public Panic(GameObject gameObj) : base(gameObj) 
  {
    _aStarAI = gameObj.GetComponent<AStarAI>();
  }
  AStarAI _aStarAI;
  float _curRemainingDistance;

  /// <summary>
  /// Stops listening when another behaviour becomes current, otherwise waits for a complete path
  /// and zero remaining distance. It never calls NextState, so the character stays in Panic after
  /// arriving.
  /// </summary>
  public void Update(object sender, EventArgs e)
  {
    if (_character.CurrentState.BehavioutType != GetType())
    {
      GameObjectsDictionaryLinks.Links.UpdateEvent -= Update;
      return;
    }
    if (_aStarAI == null || !_aStarAI.enabled)
    {
      return;
    }
    if (_character.CurrentState.BehavioutType != typeof(Panic))
    {
      return;
    }
    if (_aStarAI.path.CompleteState != PathCompleteState.Complete)
    {
      return;
    }

    _curRemainingDistance = _aStarAI.CalcRemainingDistance(_character.transform.position, _aStarAI.currentWaypoint);
    if (_curRemainingDistance <= 0.0f)
    {
      _aStarAI.Stop();
      _character.gameObject.layer = 11;
      for (int i = 0; i < _character.gameObject.transform.GetChildCount(); i++)
      {
        _character.gameObject.transform.GetChild(i).gameObject.layer = 11;
      }
      GameObjectsDictionaryLinks.Links.UpdateEvent -= Update;
    }
  }

  /// <summary>
  /// Only a Work state's building is told the worker left. HouseList must be non-empty; a null
  /// entry leaves the destination at world origin.
  /// </summary>
  public override bool DoAction(GameObject target, object args)
  {
    if (_aStarAI != null)
    {
      BaseBuilding workBuilding = null;

      if (_character.CurrentState.Target != null)
      {
        workBuilding = _character.CurrentState.Target.GetComponent<BaseBuilding>();
        if (typeof(Work) == _character.CurrentState.BehavioutType)
        {
          if (workBuilding != null)
          {
            workBuilding.WorkedLeaved((BaseCharacter)_character);
          }
        }
      }
      var destination = Vector3.zero;
      var random = new System.Random();
      var house = SystemVars.Instance.HouseList[random.Next(0, SystemVars.Instance.HouseList.Count)];
      if (house != null)
      {
        destination = house.transform.position;
      }

      // Scales the current value rather than a stored base, so a second entry scales again: 2000
      // becomes 10000, then 50000.
      _aStarAI.speed *= 5.0f;
      if (_baseCharacter != null)
      {
        _baseCharacter.CrossfadeAnimation(CharacterVars.Animations.fear);
      }
      else
      {
        _character.CrossfadeAnimation(CharacterVars.Animations.fear.ToString());
      }
      _aStarAI.targetPosition = destination;

      _aStarAI.Start();
      GameObjectsDictionaryLinks.Links.UpdateEvent += Update;
      return true;
    }
    return false;
  }
}
