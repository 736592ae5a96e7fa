/*
 * Static helpers for the A* grid and object hierarchies. SaveBuildingsAssociationsForChars
 * records, for each character with an AStarAI, a building reachable in the same graph area.
 * CheckPositionsForChars later moves any character standing on an unwalkable node into that area,
 * so the save call must come first or the shared map is null. SwitchWalkable rescans the grid
 * around a collider and can stamp an area number on the result. The remaining methods collect
 * child transforms or renderers and merge renderer bounds.
 */
using System;
using Pathfinding;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Pathfinding.RVO;


public class Utils {

    private static Dictionary<BaseCharacter, BaseBuilding> charsBuildings;

    public delegate void SwitchNodesEventHandler();
    public static event SwitchNodesEventHandler SwitchCompleteEvent;

    public static void SaveBuildingsAssociationsForChars()
    {
        charsBuildings = new Dictionary<BaseCharacter, BaseBuilding>();

        // Iterating over a copy lets destroyed characters, which Unity compares as null, be
        // removed from the live list inside the loop.
        foreach (BaseCharacter character in SystemVars.Instance.CharacterList.ToList())
        {
            if (character != null)
            {
                AStarAI aStarAI = character.GetComponent<AStarAI>();
                if (aStarAI != null)
                {
                    AstarPath pathfinder = GameObjectsDictionaryLinks.Links.PathfindingSystem;
                    // The character's own node is found without constraints, so its area is that
                    // of whatever node it stands on, walkable or not.
                    Node charNode = pathfinder.GetNearest(character.transform.position).node;

                    int charArea = charNode.area;
                    NNConstraint nnc = new NNConstraint();
                    nnc.constrainWalkability = true;
                    nnc.walkable = true;
                    nnc.constrainDistance = false;
                    nnc.constrainTags = false;
                    nnc.constrainTags = false;


                    foreach (var building in SystemVars.Instance.BuildingList)
                    {
                        if (building != null)
                        {
                            Node buildNode = pathfinder.GetNearest(building.transform.position, nnc).node;
                            // The first building whose nearest walkable node shares the
                            // character's area wins; a character with no such building gets no
                            // entry.
                            if (buildNode.area == charArea)
                            {
                                charsBuildings.Add(character, building);
                                break;
                            }
                        }

                    }
                }
            }
            else
            {
                SystemVars.Instance.CharacterList.Remove(character);
            }
        }
    }

    public static void CheckPositionsForChars()
    {

        // This loop walks the live list, so nothing in it may add or remove characters.
        foreach (BaseCharacter character in SystemVars.Instance.CharacterList)
        {
            AStarAI aStarAI = character.GetComponent<AStarAI>();
            if (aStarAI != null)
            {
                AstarPath pathfinder = GameObjectsDictionaryLinks.Links.PathfindingSystem;
                Node node =pathfinder.GetNearest(character.transform.position).node;

                // Characters left on a blocked node are reset upright and moved to a walkable
                // node.
                if(!node.walkable) {
                    //это какой-то билдинг
                    character.transform.rotation = Quaternion.identity;
                    character.transform.position = GetNearestNodePosition(character.transform.position,character);
                }

                if (aStarAI.path != null && aStarAI.isMoving) {
                    if (aStarAI.currentWaypoint >= aStarAI.path.vectorPath.Count)//ошибка бывает когда автомат становится на (0,0,0), в этом случае сохраняем активность цели
                        continue;
                    

                    aStarAI.Start();
                }
            }
        }
    }

    static Vector3 GetNearestNodePosition(Vector3 position, BaseCharacter character)
    {
        NNConstraint nnc = new NNConstraint();
        nnc.walkable = true;
        nnc.constrainWalkability = true;
        nnc.constrainDistance = false;
        nnc.constrainTags = false;
        nnc.constrainArea = false;

        BaseBuilding building =null;
        charsBuildings.TryGetValue(character,out building);

        AstarPath pathfinder = GameObjectsDictionaryLinks.Links.PathfindingSystem;
        // When a building is recorded, the search is limited to that building's area, so the
        // character lands where it can still reach it; otherwise any walkable node will do.
        if (building != null)
        {
            NNConstraint buildingConstraint = new NNConstraint();
            buildingConstraint.constrainWalkability = true;
            buildingConstraint.walkable = true;
            buildingConstraint.constrainDistance = false;
            buildingConstraint.constrainTags = false;
            buildingConstraint.constrainArea = false;

            Node buildNode =pathfinder.GetNearest(building.transform.position,buildingConstraint).node;
            nnc.area = buildNode.area;
            nnc.constrainArea = true;
        }

        Node node =pathfinder.GetNearest(position, nnc).node;
        
        if (node != null)
        {
            return node.position;
        }

        // Falls back to the original position when no node matches.
        return position;

    }

    /// <summary>
    /// Returns a depth-first list with each parent before its children, starting with the root; for
    /// example, a root with child A that holds B gives root, A, B.
    /// </summary>
    public static List<Transform> GetChildrenRecursively(Transform obj)
    {
        List<Transform> children = new List<Transform>();
        _GetChildren(obj, children);
        return children;
    }

    private static void _GetChildren(Transform obj, List<Transform> list)
    {
        list.Add(obj);
        foreach (Transform child in obj)
        {
            if (child == null)
                continue;
            _GetChildren(child, list);
        }
    }


    public static List<Renderer> GetRenderersRecursively(GameObject root)
    {
        List<Renderer> renderersList = new List<Renderer>();
        return GetRenderersRecursively(root, renderersList);
    }
    private static List<Renderer> GetRenderersRecursively(GameObject root, List<Renderer> renderersList)
    {

        // The root's own renderer comes first, then the descendants' renderers depth-first into
        // the same list.
        if (root.renderer != null)
            renderersList.Add(root.renderer);

        foreach (Transform obj in root.transform)
        {
            GetRenderersRecursively(obj.gameObject, renderersList);
        }

        return renderersList;
    }

    public static Bounds GetUnitedBounds(List<Renderer> renderersList)
    {
        // The box starts as the first non-particle renderer's bounds, and the flag marks that start
        // so it isn't merged again; particle renderers are left out of the merge.
        bool isFirstTimeThrough = false;

        if (renderersList.Count > 0)
        {
            Bounds bounds = renderersList[0].bounds;

            foreach (Renderer renderer in renderersList)
            {
                if(renderer is ParticleSystemRenderer || renderer is ParticleRenderer)
                    continue;

                if (!isFirstTimeThrough)
                {
                    isFirstTimeThrough = true;
                    bounds = renderer.bounds;
                    continue;
                }
                bounds.Encapsulate(renderer.bounds);
            }
            return bounds;
        }
        else
        {
           // An empty list gives a zero-size box at the origin.
           return new Bounds(Vector3.zero, Vector3.zero);
        }
    }

    public static Bounds GetUnitedBounds(GameObject root)
    {
        List<Renderer> renderersList = new List< Renderer>();

        return GetUnitedBounds(GetRenderersRecursively(root, renderersList));
    }


    public static void SwitchWalkable(GameObject go)
    {
        SwitchWalkable(go.collider, -1);
    }

    //переключает узел и ставит области на нем в зависимости от аргумента (если не -1)
    public static void SwitchWalkable(GameObject go, int areaNumber)
    {
        SwitchWalkable(go.collider, areaNumber);
    }

    /// <summary>
    /// Uses the given node's area as the area number.
    /// </summary>
    public static void SwitchWalkable(GameObject go, Node node)
    {
        SwitchWalkable(go.collider,node.area);
    }

    /// <summary>
    /// Only the first graph is changed, and only when it is a GridGraph; other graph types are left
    /// as they are.
    /// </summary>
    public static void SwitchWalkable(Collider col, int areaNumber = -1)
    {
        AstarPath pathfinder = GameObjectsDictionaryLinks.Links.PathfindingSystem;
        NavGraph navGraph = pathfinder.graphs[0];
        GridGraph gridGraph = navGraph as GridGraph;

        if (gridGraph != null)
        {
            float diameter = gridGraph.collision.diameter;
            float nodeSize = gridGraph.nodeSize;

            // The box is widened on x and z by diameter × nodeSize on each side, so nodes whose
            // collision check can reach the collider are rescanned too; for example, a 4×4
            // collider with diameter 1 and nodeSize 1 gives a 6×6 area.
            Bounds bounds = new Bounds(col.bounds.center, (new Vector3(col.bounds.size.x + diameter * nodeSize * 2, col.bounds.size.y, col.bounds.size.z + diameter * nodeSize * 2)));
            GraphUpdateObject guo = new GraphUpdateObject(bounds);
            gridGraph.UpdateArea(guo);

            if (areaNumber != -1)
            {
                // Every walkable node in the widened box gets the given area number, joining it to
                // that region; unwalkable nodes keep their own.
                List<Node> nodes = gridGraph.GetNodesInArea(bounds);

                foreach (Node n in nodes)
                {
                    if (n.walkable)
                        n.area = areaNumber;
                }
            }

        }
        if (SwitchCompleteEvent != null)
            SwitchCompleteEvent();
    }
}
