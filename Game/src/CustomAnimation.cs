/*
 * Plays one animation as a queued state, then polls on each UpdateEvent tick until the clip stops
 * and advances the character's state.
 */
using UnityEngine;

public class CustomAnimation : ABehaviour
{
  public CustomAnimation(GameObject gameObj) : base(gameObj) { }
  string _animationName;

  /// <summary>
  /// Unsubscribes once another behaviour type is current; keeps waiting while the current string
  /// argument names a different animation or the clip still plays.
  /// </summary>
  private void Update(object sender, System.EventArgs eventArgs)
  {
    if (_character.CurrentState.BehavioutType != GetType())
    {
      GameObjectsDictionaryLinks.Links.UpdateEvent -= Update;

      return;
    }
    if (_character.CurrentState.Args is string)
    {
      if ((_character.CurrentState.Args as string).ToLower() != _animationName.ToLower())
      {
        return;
      }
    }
    if (_character.AnimationIsPlaying(_animationName))
    {
      return;
    }
    _character.NextState();
    GameObjectsDictionaryLinks.Links.UpdateEvent -= Update;
  }

  /// <summary>
  /// Enum arguments on a BaseCharacter use its enum crossfade, so tools, particles and face update;
  /// other arguments use the plain string crossfade. A failed crossfade skips straight to the next
  /// state.
  /// </summary>
  public override bool DoAction(GameObject target, object args)
  {
    if (args is string)
    {
      _animationName = (args as string).ToLower();
    }
    if (args is CharacterVars.Animations)
    {
      _animationName = ((CharacterVars.Animations)args).ToString().ToLower();
    }

    if (_baseCharacter != null && args is CharacterVars.Animations)
    {
      if (_baseCharacter.CrossfadeAnimation((CharacterVars.Animations)args))
      {
        GameObjectsDictionaryLinks.Links.UpdateEvent += Update;
      }
      else
      {
        _character.NextState();
      }
    }
    else if (_character.CrossfadeAnimation(_animationName))
    {
      GameObjectsDictionaryLinks.Links.UpdateEvent += Update;
    }
    else
    {
      _character.NextState();
    }
    return true;
  }
}
