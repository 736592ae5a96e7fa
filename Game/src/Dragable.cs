/*
 * Shows the drag animation and returns true without advancing, so the character stays in this
 * state until something else changes its list.
 */
using UnityEngine;

public class Dragable : ABehaviour
{
  public Dragable(GameObject gameObj) : base(gameObj) { }

  public override bool DoAction(GameObject target, object args)
  {
    if (_baseCharacter != null)
    {
      _baseCharacter.CrossfadeAnimation(CharacterVars.Animations.drag);
    }
    else
    {
      _character.CrossfadeAnimation(CharacterVars.Animations.drag.ToString());
    }
    return true;
  }
}
