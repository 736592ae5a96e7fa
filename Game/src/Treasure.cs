/*
 * Loot site that, when sending a character back, gives it Work states toward the base, followed by
 * a return to the treasure if loot remains or a walk to the town center. It then releases the
 * character from the site. Once loot is empty it counts a found treasure and destroys itself, even
 * when character is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Treasure : LootBuilding {
    public override void SendCharacterToBase(BaseCharacter character, GameObject _base) {
        List<ICharacter.BehaviourState> _states = new List<ICharacter.BehaviourState>();
        _states.Add(new ICharacter.BehaviourState(typeof (Work), _base));

        if (character != null) {
            _states.Add(new ICharacter.BehaviourState(typeof (Work), _base));
            if (loot.Count > 0) {
                _states.Add(new ICharacter.BehaviourState(typeof (Work), gameObject));
            } else {
                _states.Add(new ICharacter.BehaviourState(typeof (Walk), GameObjectsDictionaryLinks.Links.TownCenter));
            }

            WorkedLeaved(character);

            character.SetStateList(_states);
        }

        if (loot.Count == 0) {
            GameVars.Instance.treasureFinded++;
            Other.AddDestroy(transform);
            Destroy();
        }
    }
}
