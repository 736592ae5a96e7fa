/*
 * Acts as a town-center target for workers. On arrival, a worker carrying nothing gets an empty
 * state list, and one carrying a product gets a single Work state toward the warehouse returned by
 * CalcDistance.LeastPathToWareHouse. Work points are scattered around a centre position cached
 * statically in Awake, so WorkPointPos is valid only after Awake has run.
 */
using UnityEngine;

public class TownCenterBuilding : IWorkable {
    public Transform Center;
    private static Vector3 PosCenter;

    public void Awake() {
        PosCenter = Center.position;
    }

    public override bool WorkerArrived(BaseCharacter character) {
        if (character.Product.Amount <= 0) {
            character.SetStateList(new System.Collections.Generic.List<ICharacter.BehaviourState>());
        } else {
            GameObject warehouse = CalcDistance.LeastPathToWareHouse(character);
            character.SetStateList(new System.Collections.Generic.List<ICharacter.BehaviourState> {
                new ICharacter.BehaviourState(typeof (Work), warehouse)
            });
        }

        return true;
    }

    public override Vector3 GetAndAssignWorkPoint(ICharacter character) {
        return Center.position;
    }

    public static Vector3 WorkPointPos {
        get {
            return new Vector3(PosCenter.x + random(), PosCenter.y, PosCenter.z + random());
        }
    }

    public override Vector3 GetWorkPointPos() {
        bool free = false;
        return GetWorkPointPos(out free);
    }

    public Vector3 GetWorkPointPos(out bool isFree) {
        // Always reports the point as not free.
        isFree = false;

        return WorkPointPos;
    }

    /// <summary>
    /// The int overload of Random.Range excludes the maximum, giving -200..199; values strictly
    /// between -100 and 100 become 100, so offsets fall in [-200, -100] or [100, 199].
    /// </summary>
    private static float random() {
        float offset = UnityEngine.Random.Range(-200, 200);
        if (offset > -100 && offset < 100) return 100;
        return offset;
    }
}
