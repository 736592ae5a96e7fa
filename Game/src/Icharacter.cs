/*
 * Base component for characters. Behaviours are stored one per type, and StateBehaviours is a
 * queue whose head DoCurrentState runs through the matching behaviour. NextState drops the head
 * and runs the next state, and an empty queue falls back to Idle. The static spawn helpers
 * instantiate a prefab under the characters parent on the Char layer, call Init to register
 * behaviours, then start the queue with a Spawn state or a given one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ICharacter : MonoBehaviour
{
    public GameObject AnimationObject;
    public GameObject Character;
    public bool Hidden = false;
    public bool isQuest = false;

    public int questId;

    /// <summary>
    /// There is one behaviour per exact runtime type, so a lookup by a base type does not find a
    /// registered subclass.
    /// </summary>
    private readonly Dictionary<Type, IBehaviour> _behaviours = new Dictionary<Type, IBehaviour>();

    public List<BehaviourState> StateBehaviours = new List<BehaviourState>();

    //inspector list
    public List<string> StateList;

    protected abstract void Init();

    public abstract void AfterSpawn();

    /// <summary>
    /// Returns true whenever a behaviour is registered for the type, whatever that behaviour's own
    /// DoAction reports.
    /// </summary>
    public virtual bool DoAction(Type type, GameObject target, object args)
    {
        if (_behaviours.ContainsKey(type))
        {
            _behaviours[type].DoAction(target, args);
            return true;
        }

        return false;
    }

    public bool TryGetBehaviour(Type type, out IBehaviour behaviour)
    {
        behaviour = null;
        if (_behaviours.ContainsKey(type))
        {
            behaviour = _behaviours[type];
            return true;
        }
        return false;
    }

    /// <summary>
    /// A second behaviour of an already registered type is ignored, so the first one added stays.
    /// </summary>
    public void AddBehaviour(IBehaviour behaviour)
    {
        Type type = behaviour.GetType();
        if (!_behaviours.ContainsKey(type))
        {
            _behaviours.Add(type, behaviour);
        }
    }

    /// <summary>
    /// Removes whatever is registered under this instance's type, even if that is a different
    /// instance.
    /// </summary>
    public void RemoveBehaviour(IBehaviour behaviour)
    {
        Type type = behaviour.GetType();
        if (_behaviours.ContainsKey(type))
        {
            _behaviours.Remove(type);
        }
    }

    public void RemoveBehaviour(Type type)
    {
        if (_behaviours.ContainsKey(type))
        {
            _behaviours.Remove(type);
        }
    }

    public BehaviourState CurrentState
    {
        // An empty queue yields a fresh state with a null type, so isNull is true; nothing is
        // added to the list.
        get { return StateBehaviours.Count > 0 ? StateBehaviours[0] : new BehaviourState(null); }
    }

    /// <summary>
    /// The inserted states run before the current one, which stays queued behind them; the first
    /// inserted state starts at once.
    /// </summary>
    public void InsertStateList(List<BehaviourState> behaviours)
    {
        StateBehaviours.InsertRange(0,behaviours);
        DoCurrentState();
    }

    public void SetStateList(List<BehaviourState> behaviours)
    {
        // The caller's list becomes the queue itself, so later changes to that list change the
        // queue.
        StateBehaviours = behaviours;
        DoCurrentState();
    }

    public virtual void DoCurrentState()
    {
        // StateList is rebuilt only so the queue can be viewed in the inspector.
        StateList = new List<string>();
        foreach (var state in StateBehaviours)
        {
            StateList.Add(state.ToString());
        }

        if (!CurrentState.isNull)
        {
            bool result = DoAction(CurrentState.BehavioutType, CurrentState.Target, CurrentState.Args);

            // A state whose type has no registered behaviour is dropped and the next one runs,
            // recursively, but Idle is kept even then. Example: queue [Walk, Idle] without a Walk
            // behaviour removes Walk and runs Idle.
            if (CurrentState.BehavioutType != typeof(Idle) && !result)
                NextState();
        }
        else
        {
            // An empty queue is refilled with a single Idle state aimed at this character, and the
            // nested DoCurrentState runs it.
            SetStateList(new List<BehaviourState> { new BehaviourState(typeof(Idle), gameObject) });
        }
    }

    public void NextState()
    {
        if (StateBehaviours.Count > 0)
        {
            StateBehaviours.RemoveAt(0);
        }
        DoCurrentState();
    }

    //if plays something
    public bool CrossfadeAnimation(string animationName)
    {
        if (AnimationObject != null && AnimationObject.animation[animationName] != null)
        {
            AnimationObject.animation.CrossFade(animationName);
            return true;
        }
        return false;
    }

    //check for current animation only
    public bool AnimationIsPlaying(string animationName)
    {
        if (AnimationObject != null && AnimationObject.animation.IsPlaying(animationName))
        {
            return true;
        }
        return false;
    }

    public static ICharacter SpawnEnemy(GameObject enemyToSpawn, Vector3 position)
    {
        return PSpawn(enemyToSpawn, position);
    }

    public static ICharacter SpawnQuest(GameObject characterToSpawn, Vector3 position)
    {
        return PSpawn(characterToSpawn, position);
    }

    public static ICharacter Spawn(GameObject characterToSpawn, Vector3 position)
    {
        // Example: with population 10 and 10 characters already listed, nothing is instantiated, a
        // message is shown and null is returned.
        if (SystemVars.Instance.CharacterList.Count < GameVars.Instance.population)
        {
            return PSpawn(characterToSpawn, position);
        }
        MessageSystem.AddMessage(LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_populationMaximum"));
        return null;
    }

    static public ICharacter PSpawn(GameObject characterToSpawn, Vector3 position)
    {
        // The prefab must carry an ICharacter subclass on its root for GetComponent to find.
        var go = Instantiate(characterToSpawn, position, Quaternion.identity) as GameObject;
        go.transform.parent = GameObjectsDictionaryLinks.Links.CharactersParent.transform;
        go.ChangeLayer(Layer.Char);
        var icharacter = go.GetComponent<ICharacter>();
        // Init has to register behaviours before the first state is set, because DoCurrentState
        // only runs registered types and would otherwise skip Spawn.
        icharacter.Init();
        icharacter.SetStateList(new List<BehaviourState> {new BehaviourState(typeof(Spawn), icharacter.gameObject)});

        return icharacter;
    }

    public static ICharacter SpawnQuest(GameObject characterToSpawn, Vector3 position, BehaviourState state)
    {
        return PSpawn(characterToSpawn, position, state);
    }

    static public ICharacter PSpawn(GameObject characterToSpawn, Vector3 position, BehaviourState state)
    {
        var go = Instantiate(characterToSpawn, position, Quaternion.identity) as GameObject;
        go.transform.parent = GameObjectsDictionaryLinks.Links.CharactersParent.transform;
        go.ChangeLayer(Layer.Char);
        var icharacter = go.GetComponent<ICharacter>();
        icharacter.Init();
        icharacter.SetStateList(new List<BehaviourState> { state });

        return icharacter;
    }

    //custom states
    [Serializable]
    public struct BehaviourState
    {
        public Type BehavioutType;
        public GameObject Target;
        public object Args;

        public BehaviourState(Type type, GameObject target, object args)
        {
            BehavioutType = type;
            Target = target;
            Args = args;
        }

        public BehaviourState(Type type, GameObject target)
        {
            BehavioutType = type;
            Target = target;
            Args = null;
        }

        public BehaviourState(Type type)
        {
            BehavioutType = type;
            Target = null;
            Args = null;
        }

        public string ToLocalizationString()
        {
            // Concatenating a Type uses its full name, so a global type Walk gives the key
            // ids_Walk.
            return LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_" + BehavioutType);
        }

        public override string ToString()
        {
            return BehavioutType + " to " + Target + "[" + Args + "]";
        }

        /// <summary>
        /// This is true for a default-constructed state.
        /// </summary>
        public bool isNull
        {
            get { return BehavioutType == null; }
        }

        /// <summary>
        /// Args is ignored, so two states with the same type and target compare equal whatever
        /// their arguments, and GetHashCode matches that.
        /// </summary>
        public bool Equals(BehaviourState other)
        {
            return Equals(BehavioutType, other.BehavioutType) && Equals(Target, other.Target);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is BehaviourState && Equals((BehaviourState)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the type hash times 397 with the target hash, counting null parts as 0.
                return ((BehavioutType != null ? BehavioutType.GetHashCode() : 0) * 397) ^ (Target != null ? Target.GetHashCode() : 0);
            }
        }

        public static bool operator ==(BehaviourState x, BehaviourState y)
        {
            return x.BehavioutType == y.BehavioutType && x.Target == y.Target;
        }

        public static bool operator !=(BehaviourState x, BehaviourState y)
        {
            return !(x == y);
        }
    }
}
