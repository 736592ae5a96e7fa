/*
 * Plays idle and, after more than 5 seconds of UpdateEvent ticks in this state, replaces the whole
 * state list with an IdleWalk to the town center work point.
 */
using System;
using UnityEngine;

public class Idle : ABehaviour
{
  public Idle(GameObject gameObj) : base(gameObj) { }

  float _idleTime = 5.0f;
  float _idleTimeElapsed = 0.0f;
  /// <summary>
  /// Leaves the event as soon as another behaviour type is current, so a stale subscription cannot
  /// rewrite the list.
  /// </summary>
  private void Update(object sender, EventArgs e)
  {
    if (_character.CurrentState.BehavioutType != GetType())
    {
      GameObjectsDictionaryLinks.Links.UpdateEvent -= Update;
      return;
    }
    _idleTimeElapsed += Time.deltaTime;
    if (_idleTimeElapsed > _idleTime)
    {
      GameObjectsDictionaryLinks.Links.UpdateEvent -= Update;
      _idleTimeElapsed = 0.0f;
      var townCenter = TownCenterBuilding.WorkPointPos;
      _character.SetStateList(new System.Collections.Generic.List<ICharacter.BehaviourState> { new ICharacter.BehaviourState(typeof(IdleWalk), null, townCenter) });
    }
  }

  public override bool DoAction(GameObject target, object args)
  {
    // The timer restarts each time the state is entered.
    _idleTimeElapsed = 0.0f;
    if (_baseCharacter != null)
    {
      _baseCharacter.CrossfadeAnimation(CharacterVars.Animations.idle);
    }
    else
    {
      _character.CrossfadeAnimation(CharacterVars.Animations.idle.ToString());
    }
    GameObjectsDictionaryLinks.Links.UpdateEvent += Update;
    return true;
  }
}
