/*
 * Walks the character to a target object or position through AStarAI, choosing walk animation and
 * speed from hunger and carried product. It polls each UpdateEvent tick and finishes when the goal
 * is reached or progress stalls. Path-complete callbacks set the remaining-distance baseline used
 * by the stall check.
 */
using Pathfinding;
using System;
using UnityEngine;

public class IdleWalk : ABehaviour
{
  public IdleWalk(GameObject gameObj) : base(gameObj)
  {
    _aStarAI = gameObj.GetComponent<AStarAI>();
    // Speed at creation is the base for hunger and carry changes, so they do not compound across
    // entries.
    _normalSpeed = _aStarAI.speed;
  }

  float _stuckCheckTime = 5.0f;
  float _stuckCheckTime_elapsed;
  AStarAI _aStarAI;
  float _normalSpeed;
  float _prewRemainingDistance;
  float _curAbsRemainingDistance;
  float _curRemainingDistance;

  /// <summary>
  /// A target object wins over a Vector3 argument; with neither, the walk heads to world origin. A
  /// float argument sets the speed, but UpdateSpeed replaces it for non-quest BaseCharacters.
  /// </summary>
  public override bool DoAction(GameObject target, object args)
  {
    Vector3 targetPosition = Vector3.zero;
    if (target != null)
    {
      targetPosition = target.transform.position;
    }
    else if (args is Vector3)
    {
      targetPosition = (Vector3)args;
    }
    if (_aStarAI != null)
    {
      if (args is float)
      {
        _aStarAI.speed = (float)args;
      }

      var newAnimation = CharacterVars.Animations.walk;
      if (_character is BaseCharacter && !_character.isQuest)
      {
        var humanChar = (BaseCharacter)_character;
        var speed = _normalSpeed;
        // Hunger at or below 1 halves speed, and carrying subtracts 800 and picks carry over
        // walkhunger. Example from 3000, hungry and carrying: 1500, then 700, which UpdateSpeed
        // clamps to 1000.
        if (humanChar.hunger.hunger <= 1)
        {
          newAnimation = CharacterVars.Animations.walkhunger;
          speed /= 2.0f;
        }
        if (humanChar.Product.Amount > 0)
        {
          newAnimation = CharacterVars.Animations.carry;
          speed -= 800.0f;
        }
        humanChar.UpdateSpeed(speed);
      }
      if (_baseCharacter != null)
      {
        _baseCharacter.CrossfadeAnimation(newAnimation);
      }
      else
      {
        _character.CrossfadeAnimation(newAnimation.ToString());
      }
      _aStarAI.targetPosition = targetPosition;
      // Removing before adding keeps exactly one subscription when the state is entered
      // repeatedly.
      _aStarAI.onPathCompleteAdditional -= GetPathLength;
      _aStarAI.onPathCompleteAdditional += GetPathLength;
      _aStarAI.Start();
      _stuckCheckTime_elapsed = 0.0f;
      GameObjectsDictionaryLinks.Links.UpdateEvent -= Update;
      GameObjectsDictionaryLinks.Links.UpdateEvent += Update;
      return true;
    }
    return false;
  }

  /// <summary>
  /// On a complete path, the stall-check baseline becomes the whole path length.
  /// </summary>
  public void GetPathLength()
  {
    if (_aStarAI.path != null && _aStarAI.path.CompleteState == PathCompleteState.Complete)
    {
      _prewRemainingDistance = _aStarAI.wholePathLenght;
    }
  }

  public float GetDistance(Vector3 vector)
  {
    return CalcDistance.Vectors(_character.transform.position, vector);
  }

  public float GetDistance(GameObject target)
  {
    return GetDistance(target.transform.position);
  }

  /// <summary>
  /// The walk ends when both remaining path distance and straight-line distance are within
  /// nextWaypointDistance, or when stall time exceeds 5 seconds; either way it stops and advances.
  /// </summary>
  private void Update(object sender, EventArgs e)
  {
    if (_aStarAI == null || !_aStarAI.enabled)
    {
      return;
    }
    if (_character.CurrentState.BehavioutType != typeof(IdleWalk))
    {
      return;
    }
    if (_aStarAI.path != null && _aStarAI.path.CompleteState != PathCompleteState.Complete)
    {
      return;
    }
    _curRemainingDistance = _aStarAI.CalcRemainingDistance(_character.transform.position, _aStarAI.currentWaypoint);
    _curAbsRemainingDistance = Vector3.Distance(_aStarAI.targetPosition, _character.transform.position);

    if ((_curRemainingDistance <= _aStarAI.nextWaypointDistance && _curAbsRemainingDistance <= _aStarAI.nextWaypointDistance) || _stuckCheckTime_elapsed > _stuckCheckTime)
    {
      _aStarAI.Stop();
      _stuckCheckTime_elapsed = 0.0f;
      GameObjectsDictionaryLinks.Links.UpdateEvent -= Update;
      _character.NextState();
    }
    else
    {
      // Less than 1 unit of progress since the last tick adds a fixed timestep to the stall timer;
      // more progress resets it.
      if (_prewRemainingDistance - _curRemainingDistance < 1f)
      {
        _stuckCheckTime_elapsed += Time.fixedDeltaTime;
      }
      else
      {
        _stuckCheckTime_elapsed = 0.0f;
      }
      _prewRemainingDistance =_curRemainingDistance;
    }
  }
}
