/*
 * Abstract contract for targets that characters can work at and reach.
 */
using UnityEngine;

public abstract class IWorkable : MonoBehaviour {
    public abstract bool WorkerArrived(BaseCharacter character);

    public abstract Vector3 GetAndAssignWorkPoint(ICharacter character);
    public abstract Vector3 GetWorkPointPos();
}
