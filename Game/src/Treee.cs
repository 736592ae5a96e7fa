/*
 * Building that adds itself once to the global building list on Start, ignores clicks and accepts
 * every arriving worker. While product is still available, each worker's work animation is set to
 * play once instead of looping.
 */
using UnityEngine;

public class Treee : Building {
    public override bool WorkerArrived(BaseCharacter character) {
        base.WorkerArrived(character);
        return true;
    }

    protected override void Start() {
        base.Start();

        if (!SystemVars.Instance.BuildingList.Contains(this)) {
            SystemVars.Instance.BuildingList.Add(this);
        }
    }

    protected override void MouseClick() {
    }

    protected override void Update() {
        base.Update();
        if (ProductCountAvailable > 0) {
            foreach (var character in WorkersList) {
                character.AnimationObject.animation[workAnimation.ToString()].wrapMode = WrapMode.Once;
            }
        }
    }
}
