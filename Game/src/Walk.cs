/*
 * Moves a character along an A* path to a target object or point, and advances its state once it
 * arrives or has been stuck too long. DoAction picks the target, walk animation and speed, starts
 * the agent and subscribes Update to the shared frame event. The agent's path-complete callback
 * sets the progress baseline. Update compares each frame's remaining distance with the previous
 * one to time how long progress stalls.
 */
using UnityEngine;
using System;

public class Walk : ABehaviour
{
    /// <summary>
    /// Seconds of stalled progress after which the walk ends anyway.
    /// </summary>
    private float _stuckCheckTime = 5f;
    private float _stuckCheckTime_elapsed = 0f;

    private AStarAI _aStarAI;
    private float _normalSpeed;

    public Walk(GameObject gameObj)
        : base(gameObj)
    {
        _aStarAI = gameObj.GetComponent<AStarAI>();
        // Speed read once at construction. Hunger and carrying adjustments always start from this
        // value.
        _normalSpeed = _aStarAI.speed;
    }

    Vector3 _targetPoint;
    public override bool DoAction(GameObject target, object args)
    {
        Vector3 targetPos = Vector3.zero;

        // A target object takes priority over Vector3 args. With neither, the agent heads for the
        // origin.
        if (target != null)
            targetPos = target.transform.position;
        else if (args is Vector3)
        {
            targetPos = (Vector3)args;
            _targetPoint = new Vector3(targetPos.x,targetPos.y,targetPos.z);
        }

        if (_aStarAI != null)
        {
            if (args is float)
                _aStarAI.speed = (float)args;
            CharacterVars.Animations walkAnim = CharacterVars.Animations.walk;
            if(_character is BaseCharacter && !_character.isQuest)
            {
                BaseCharacter character = (BaseCharacter)_character;
                float speed = _normalSpeed;

                // Hunger at or below 1 halves the speed. Carrying then subtracts 800, and the
                // carry animation replaces the hungry one. For example, 2000 becomes 1000 and then
                // 200.
                if(character.hunger.hunger <= 1f)
                {
                    walkAnim = CharacterVars.Animations.walkhunger;
                    speed /= 2f;
                }

                if(character.Product.Amount > 0)
                {
                    walkAnim = CharacterVars.Animations.carry;
                    speed -= 800f;
                }
                character.UpdateSpeed(speed);
            }

            if (_baseCharacter != null)
                _baseCharacter.CrossfadeAnimation(walkAnim);
            else
                _character.CrossfadeAnimation(walkAnim.ToString());

            _aStarAI.targetPosition = targetPos;
            // Unsubscribing first keeps a single subscription when DoAction runs again on the same
            // instance.
            _aStarAI.onPathCompleteAdditional -= new AStarAI.OnPathCompleteAdditional(GetPathLength);
            _aStarAI.onPathCompleteAdditional += new AStarAI.OnPathCompleteAdditional(GetPathLength);
            _aStarAI.Start();

            _stuckCheckTime_elapsed = 0f;
            // The same remove-then-add keeps Update subscribed only once.
            GameObjectsDictionaryLinks.Links.UpdateEvent -= new GameObjectsDictionary.UpdateEventHandler(Update);
            GameObjectsDictionaryLinks.Links.UpdateEvent += new GameObjectsDictionary.UpdateEventHandler(Update);
            return true;
        }
        return false;
    }

    public void GetPathLength()
    {
        // Sets the baseline to the full path length, so the first stall check measures progress
        // from the start of the path.
        if (_aStarAI.path != null && _aStarAI.path.CompleteState == PathCompleteState.Complete)
            _prewRemainingDistance = _aStarAI.wholePathLenght;
    }

    public float GetDistance(Vector3 vector)
    {
        return CalcDistance.Vectors(_character.transform.position, vector);
    }

    public float GetDistance(GameObject target)
    {
        return GetDistance(target.transform.position);
    }

    float _prewRemainingDistance;
    float _curAbsRemainingDistance;
    float _curRemainingDistance;
    private void Update(object sender, System.EventArgs e)
    {
        if (_aStarAI == null || !_aStarAI.enabled)
            return;
        if (_character.CurrentState.BehavioutType != typeof(Walk))
            return;

        // Waits while a path is still being computed.
        if (_aStarAI.path != null && _aStarAI.path.CompleteState != PathCompleteState.Complete)
            return;

        _curRemainingDistance = _aStarAI.CalcRemainingDistance(_character.transform.position, _aStarAI.currentWaypoint);
        _curAbsRemainingDistance = Vector3.Distance(_aStarAI.targetPosition, _character.transform.position);

        // Arrival needs both the remaining path distance and the straight-line distance to the
        // target within nextWaypointDistance. A stall longer than _stuckCheckTime also ends the
        // walk.
        if ((_curRemainingDistance <= _aStarAI.nextWaypointDistance && (_curAbsRemainingDistance <= _aStarAI.nextWaypointDistance)) || _stuckCheckTime_elapsed > _stuckCheckTime)
        {
            _aStarAI.Stop();
            _stuckCheckTime_elapsed = 0f;
            _character.NextState();
        }
        else
        {            
            // Less than one unit of progress since the previous frame counts as stalled, and any
            // larger step resets the stall timer.
            if (_prewRemainingDistance - _curRemainingDistance < 1f)
                _stuckCheckTime_elapsed += Time.deltaTime;
            else
                _stuckCheckTime_elapsed = 0f;
            _prewRemainingDistance = _curRemainingDistance;
        }
    }
}
