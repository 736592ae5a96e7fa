/*
 * Revives a golem on the first call. It collects grid nodes from graph 0 that lie within the
 * collider bounds of event object 2 and keeps only those passing a walkability and tag constraint.
 * It hands them to the GolemReviving component on object 1 and calls Revive. It then plays comic
 * 4, registers objects 0 and 2 with Other.AddDestroy, destroys them and returns true. Three flags
 * are saved and restored in a fixed order.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

[Quest(QuestsId.RepairGolem)]
public partial class QuestEvent_RepairGolem : IQuestEvent
{
    private List<object> args;

    //-------------------------------

    private bool _dialog = false;
    private bool _clicked = false;
    private bool _founded = false;

    public List<object> ArgsEvent()
    {
        this.args = new List<object>();

        // Order: index 0 is _dialog, 1 is _clicked and 2 is _founded. startArgsEvent reads the
        // same positions.
        this.args.Add(this._dialog);
        this.args.Add(this._clicked);
        this.args.Add(this._founded);

        return this.args;
    }

    public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
    {
        // A null input leaves every flag at its default, so the revive runs on the next call.
        if (inputArgs != null)
        {
            this._dialog = (bool)inputArgs[0];
            this._clicked = (bool)inputArgs[1];
            this._founded = (bool)inputArgs[2];
        }
    }

    public bool StartEvent(GameEvent eGameEvent)
    {
        List<GameObject> eventObjects = eGameEvent.objectsForEvent;
        if (!this._clicked)
        {
            // When graph 0 is not a GridGraph, the list stays empty and the component keeps its
            // own possibleNodes.
            GridGraph gridGraph = AstarPath.active.graphs[0] as GridGraph;
            List<Node> possibleNodeForGolem = new List<Node>();
            if (gridGraph != null)
            {
                // Reads the bounds of object 2 here, before that object is destroyed further down.
                possibleNodeForGolem = gridGraph.GetNodesInArea(eventObjects[2].collider.bounds);
                NNConstraint constraint = NNConstraint.None;
                constraint.constrainWalkability = true;
                constraint.walkable = true;
                constraint.constrainTags = true;
                constraint.tags = 2;
                // After RemoveAt, the next node shifts into index i, so i-- makes the loop test it
                // instead of skipping it.
                for (int i = 0; i < possibleNodeForGolem.Count; i++)
                {
                    if (!constraint.Suitable(possibleNodeForGolem[i]))
                    {
                        possibleNodeForGolem.RemoveAt(i);
                        i--;    
                    }
                }

                // Shrinks the list's capacity to the surviving nodes before handing it over.
                possibleNodeForGolem.TrimExcess();
            }

            GolemReviving golemReviving = eventObjects[1].GetComponent<GolemReviving>();
            if (golemReviving != null)
            {
                // An empty result is not passed on, so the component keeps whatever nodes it
                // already had.
                if (possibleNodeForGolem.Count > 0)
                {
                    golemReviving.possibleNodes = possibleNodeForGolem;
                }

                golemReviving.Revive();
            }
            else
            {
                Debug.LogError("cannot find golemReviving component on golem. Please attach...");
            }

            //Появляется вторая часть
            Comics.Play(4);
            // Each object is registered with Other.AddDestroy before Object.Destroy, which Unity
            // carries out at the end of the frame.
            Other.AddDestroy(eventObjects[0].transform);
            Other.AddDestroy(eventObjects[2].transform);
            Object.Destroy(eventObjects[0]);
            Object.Destroy(eventObjects[2]);
            this._clicked = true;
            return true;
        }

        return false;
    }
}
