/*
 * Runs a System.Action passed as the state argument and advances the character; any other argument
 * returns false and leaves the state in place.
 */
using System;
using UnityEngine;

public class CustomAction : ABehaviour
{
  public CustomAction(GameObject gameObj) : base(gameObj) { }

  public override bool DoAction(GameObject target, object args)
  {
    if (args is System.Action)
    {
      (args as System.Action).Invoke();
      _character.NextState();
      return true;
    }
    return false;
  }
}
