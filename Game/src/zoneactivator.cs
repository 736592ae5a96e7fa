/*
 * Unlocks a zone once every blockage object has been destroyed. Each frame, destroyed entries are
 * pruned from Blockages. When none are left and the zone is not yet active, each child building,
 * decorative light or hidden bonus is activated (the first component found wins), both fog objects
 * are destroyed, and pathfinding is rescanned. The child list is collected in Start and cleared
 * afterwards, and zoneIsActive stops the unlock from repeating.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZoneActivator : MonoBehaviour {
    public bool zoneIsActive;
    public List<GameObject> Blockages;
    public GameObject fog;
    public GameObject fog2;
    List<Transform> _childrenList;
    public float timerStart = 1;

    void Start () {
        _childrenList = Utils.GetChildrenRecursively(transform);
    }

    void Update () {
        // timerStart keeps the sound off for zones that open within the first timerStart seconds,
        // e.g. zones whose blockages are already gone at load.
        if (timerStart > 0) {
            timerStart -= Time.deltaTime;
        }
        if (Blockages.Count > 0) {
            // A copy is iterated because removing from Blockages while enumerating it would throw.
            var newList = new List<GameObject>(Blockages);
            foreach (var item in newList) {
                if (item == null) {
                    Blockages.RemoveAt(Blockages.IndexOf(item));
                }
            }
        } else if (!zoneIsActive) {
            if (timerStart <= 0) {
                Audio.Play(Audio.Type.newLand);
            }
            zoneIsActive = true;
            foreach (var item in _childrenList) {
                if (item != null) {
                    BaseBuilding building = item.GetComponent<BaseBuilding>();
                    if (building != null) {
                        building.ActivateObject();
                    } else {
                        ActivateDecorLight decorLight = item.GetComponent<ActivateDecorLight>();
                        if (decorLight != null) {
                            decorLight.ActivateObject();
                        } else {
                            var hiddenBonus = item.GetComponent<HiddenBonus>();
                            if (hiddenBonus != null) {
                                hiddenBonus.ActivateObject();
                            }
                        }
                    }
                }
            }
            if (fog != null) {
                Destroy(fog);
            }
            if (fog2 != null) {
                Destroy(fog2);
            }
            _childrenList.Clear();
            GameObjectsDictionaryLinks.Links.PathfindingSystem.ScanWithGUI();
        }
    }
}
