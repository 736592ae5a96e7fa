/*
 * Turns a static golem into a wandering character. Play gathers walkable, tag-matched grid nodes
 * inside the collider bounds, and Revive plays the "standup" clip. Once that clip ends, Update
 * replaces click and collider handling with a CharacterController plus a QuestCharacterWalkAI fed
 * with those nodes, then disables itself so this runs once.
 */
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;

public class GolemReviving : MonoBehaviour
{
    public GameObject animationObject;

    public bool _isRepaired;

    public List<Node> possibleNodes;

    public GameObject obj;

    void Start()
    {
    }

    public void Update()
    {
        if (_isRepaired && !animationObject.animation.isPlaying)
        {
            Debug.Log("golem repaired");

            ClickableObject clickableObject = GetComponent<ClickableObject>();
            clickableObject.enabled = false;
            collider.enabled = false;
            gameObject.AddComponent<CharacterController>();
            CharacterController controller = gameObject.GetComponent<CharacterController>();
            controller.center = Vector3.up * 50;
            controller.radius = 40;
            controller.height = 100;
            // The fields are set right after AddComponent. Unity calls Start later, before the
            // component's first update, so QuestCharacterWalkAI.Start already sees possibleNodes.
            gameObject.AddComponent<QuestCharacterWalkAI>();
            QuestCharacterWalkAI walkAI = GetComponent<QuestCharacterWalkAI>();
            walkAI.possibleNodes = possibleNodes;
            walkAI.animationObject = animationObject;
            enabled = false;
        }
    }

    public void Revive()
    {
        animationObject.animation.Play("standup");
        _isRepaired = true;
    }

    public void Play()
    {
        GridGraph grid = (AstarPath.active.graphs[0] as GridGraph);
        List<Node> result = new List<Node>();
        if (grid != null)
        {
            // Nodes failing the walkable-and-tag constraint are removed in place. Stepping i back
            // makes the element that shifted into slot i get checked too.
            result = grid.GetNodesInArea(collider.bounds);

            var constraint = NNConstraint.None;
            constraint.constrainWalkability = true;
            constraint.walkable = true;
            constraint.constrainTags = true;
            constraint.tags = 2;

            for (int i = 0; i < result.Count; i++)
            {
                if (!constraint.Suitable(result[i]))
                {
                    result.RemoveAt(i);
                    i--;
                }
            }
            result.TrimExcess();
        }

        // With no suitable node, possibleNodes keeps whatever it held before, such as a value set
        // in the inspector.
        if (result.Count > 0)
        {
            possibleNodes = result;
        }

        Revive();
    }
}
