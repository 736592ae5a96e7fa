/*
 * Holds an inspector-editable list of GameEvent entries on a component.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestsPrefab : MonoBehaviour
{
	[SerializeField]
	public List<GameEvent> EventsList;
}
