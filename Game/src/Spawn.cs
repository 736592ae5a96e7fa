/*
 * Waits for the spawn animation to finish, then advances the state queue and calls AfterSpawn.
 * DoAction hooks Update onto the shared per-frame event. Update unhooks itself as soon as the
 * character leaves the Spawn state or the animation ends.
 */
using UnityEngine;

public class Spawn : ABehaviour
{
    public Spawn(GameObject gameObj) : base(gameObj) { }

    void Update(object sender, System.EventArgs eventArgs)
    {
        if (_character.CurrentState.BehavioutType != GetType())
        {
            // Removing a freshly built delegate works because delegates compare equal when their
            // target and method match.
            GameObjectsDictionaryLinks.Links.UpdateEvent -= new GameObjectsDictionary.UpdateEventHandler(Update);
            return;
        }

        if (_character.CurrentState.BehavioutType != typeof(Spawn))
            return;

        if (_character.AnimationIsPlaying("spawn"))
            return;

        GameObjectsDictionaryLinks.Links.UpdateEvent -= new GameObjectsDictionary.UpdateEventHandler(Update);
        _character.NextState();
        _character.AfterSpawn();
    }

    public override bool DoAction(GameObject target, object args)
    {
        GameObjectsDictionaryLinks.Links.UpdateEvent += new GameObjectsDictionary.UpdateEventHandler(Update);
        return true;
    }
}
