/*
 * Holds a character in place for the number of seconds given as float or int args, then advances
 * its state queue. Zero, negative or other args go straight to the next state without subscribing.
 */
using UnityEngine;
using System;

public class WaitTime : ABehaviour
{
    public float _timer;

    public WaitTime(GameObject gameObj)
        : base(gameObj)
    {
    }

    void Update(object sender, System.EventArgs eventArgs)
    {
        // Another state took over, so the handler unhooks without advancing.
        if (_character.CurrentState.BehavioutType != GetType())
        {
            GameObjectsDictionaryLinks.Links.UpdateEvent -= new GameObjectsDictionary.UpdateEventHandler(Update);
            return;
        }

        // The state advances on the frame after the timer reaches zero or below. For example, with
        // 0.01 s left and a 0.016 s frame the timer becomes -0.006, and the next frame calls
        // NextState.
        if (_timer > 0)
            _timer -= Time.deltaTime;
        else
        {        
            GameObjectsDictionaryLinks.Links.UpdateEvent -= new GameObjectsDictionary.UpdateEventHandler(Update);
            _character.NextState();
        }
    }

    public override bool DoAction(GameObject target, object args)
    {
        _timer = 0f;
        if (args is float)
            _timer = (float)args;
        else if (args is int)
            _timer = (int)args;

        if (_timer > 0)
        {
            // Characters other than BaseCharacter get the idle animation through its name string.
            if (_baseCharacter != null)
                _baseCharacter.CrossfadeAnimation(CharacterVars.Animations.idle);
            else
                _character.CrossfadeAnimation(CharacterVars.Animations.idle.ToString());
            GameObjectsDictionaryLinks.Links.UpdateEvent += new GameObjectsDictionary.UpdateEventHandler(Update);
        }
        else
            _character.NextState();

        return true;
    }
}
