/*
 * Warehouse that registers itself once in the global warehouse list, stores each arriving worker's
 * product and then advances the worker's state list. A worker whose hunger is at or below 0.1
 * first gets a Work state toward the food table returned by CalcDistance.LeastPathToFoodTable. The
 * building level is copied into the shared products store on level-up.
 */
using UnityEngine;

public class WarehouseBuilding : BaseBuilding {
    private Vector3 _point;

    protected override void Start() {
        base.Start();
        Type = BuildingType.Warehouse;
        if (!SystemVars.Instance.WarehouseList.Contains(this)) {
            SystemVars.Instance.WarehouseList.Add(this);
        }

        // Position cached once at Start and passed with every stored product.
        _point = transform.position;
    }

    public override Vector3 GetAndAssignWorkPoint(ICharacter character) {
        return GetWorkPointPos();
    }

    public override Vector3 GetWorkPointPos() {
        bool free = false;
        return GetWorkPointPos(out free);
    }

    public Vector3 GetWorkPointPos(out bool isFree) {
        Transform t = transform;
        // Picks a random waypoint when any exist, otherwise the building's own position, and
        // always reports the point as free.
        if (workWaypoints != null && workWaypoints.Count > 0) {
            t = workWaypoints.Count > 0 ? workWaypoints[Random.Range(0, workWaypoints.Count)] : transform;
        }
        isFree = true;
        return t.position;
    }

    protected override void BuildingLevelUp() {
        GameVars.Instance.products.warehouseLvl = BuildingLevel;
    }

    public override bool WorkerArrived(BaseCharacter character) {
        GameVars.Instance.products.AddProduct(character.Product, _point);
        // Replaced with a new empty item so the same goods cannot be stored twice.
        character.Product = new Products.ProductItem();
        if (character.hunger.hunger <= 0.1f) {
            var foodTable = CalcDistance.LeastPathToFoodTable(character);
            var states = character.StateBehaviours;
            // Insert at index 1 puts the food trip right after the first entry, before NextState
            // runs; it needs at least one state in the list or Insert throws.
            states.Insert(1, new ICharacter.BehaviourState(typeof (Work), foodTable));
        }
        character.NextState();
        return true;
    }

    protected override void MouseClick() {
        BuildingsGUI.OpenMenu(BuildingsGUI.OpenMenuItems.Warehouse);
    }

    protected override void WorkingTimeElapsed(BaseCharacter bchar) {
    }

    public override void SendCharacterToBase(BaseCharacter character, GameObject _base) {
    }
}
