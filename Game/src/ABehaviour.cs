/*
 * Base for behaviours bound to one GameObject. The constructor caches the object, its ICharacter
 * component, and that component cast as BaseCharacter, which is null for other ICharacter types.
 */
using UnityEngine;

public abstract class ABehaviour : IBehaviour
{
    protected ICharacter _character;
    protected BaseCharacter _baseCharacter;
    private readonly GameObject _gameObject;

    public ABehaviour(GameObject gameObj)
    {
        _gameObject = gameObj;
        _character = gameObj.GetComponent<ICharacter>();
        _baseCharacter = _character as BaseCharacter;
    }

    public GameObject gameObject
    {
        get { return _gameObject; }
    }

    public abstract bool DoAction(GameObject target, object args);
}
