/*
 * Keeps one arrow object per target named by the controller's visible, unfinished events that want
 * an arrow, and rebuilds that match every frame. Update collects the targets, spawns a prefab
 * arrow for each new non-null one, and then destroys arrows whose targets have left the list. The
 * target-to-arrow dictionary is the only state kept between frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class QuestArrowsManager : MonoBehaviour {

	private GameEventController eventController;

	private List<GameObject> _objectsToPoint;
	
	public GameObject arrowPrefab;

	Dictionary<GameObject, QuestObjectArrow> pairsToDelete;

	/// <summary>
	/// Maps each target object to the arrow spawned for it, so a target that stays in the list
	/// keeps a single arrow.
	/// </summary>
	private readonly Dictionary<GameObject, QuestObjectArrow> _pointedArrows = new Dictionary<GameObject, QuestObjectArrow>();

	void Start () {
		eventController = GameObjectsDictionaryLinks.Links.gameEventController;
		pairsToDelete = new Dictionary<GameObject, QuestObjectArrow>();
    	}
    	
    	void Update () {
    		_objectsToPoint = new List<GameObject>();
    		foreach (var item in eventController.activeGameEvents) {
			if (item.isOn && item.showArrow && !item.isPreComplete && item.showInGUI)
				_objectsToPoint.AddRange(item.arrowPointGameObject);
    		}
    		
    		for (int i =0; i < _objectsToPoint.Count; i++) {
    			GameObject item = _objectsToPoint[i];
    			if ((item != null) && !_pointedArrows.ContainsKey(item)) {
    				GameObject go = Instantiate(arrowPrefab, transform.position, Quaternion.identity) as GameObject;
                	QuestObjectArrow arrow = go.GetComponent<QuestObjectArrow>();
                	arrow.target = item;
                	_pointedArrows.Add(item, arrow);
                	
    			} else if (item == null) {
    				_objectsToPoint.Remove(item);
    				// Stepping the index back makes sure the element that shifts into slot i is
    				// still checked.
    				i--;
    			}
    		}
		if (pairsToDelete.Count > 0)
			pairsToDelete = new Dictionary<GameObject, QuestObjectArrow>();
		pairsToDelete = new Dictionary<GameObject, QuestObjectArrow>();
    		// Deletions are gathered first because removing entries from the dictionary while
    		// enumerating it would throw.
    		foreach (var item in _pointedArrows) {
    			if (!_objectsToPoint.Contains(item.Key)) {
    				pairsToDelete.Add(item.Key, item.Value);
    			}
    		}
    		
    		if (pairsToDelete.Count > 0) {
    			foreach (var item in pairsToDelete) {
    				_pointedArrows.Remove(item.Key);
    				QuestObjectArrow arrow = item.Value;
    				Destroy(arrow.gameObject);
    			}
    			pairsToDelete = new Dictionary<GameObject, QuestObjectArrow>();
    		}
    	}
}
