/*
 * A contract for an action done on a target object with untyped arguments, returning a bool.
 */
using UnityEngine;

public interface IBehaviour
{
    bool DoAction(GameObject target, object args);
}
