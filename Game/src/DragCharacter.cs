/*
 * Lets the player pick up a character with one click and drop it with the next. Update toggles the
 * static holding flag. Catching pauses the character's A* agent, inserts a Dragable state and
 * starts the DragObject coroutine, which keeps the character floating above the point where the
 * mouse ray meets the walkable mesh. When the holding flag clears, the loop ends and
 * ReleaseCharacter decides the outcome: a drop on a building gives a Work state if its work point
 * is in the same navigation area, and a drop elsewhere moves the character back onto reachable
 * ground when needed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DragCharacter : MonoBehaviour
{
    /// <summary>
    /// Empty object that follows the mouse's floor hit during a drag. It is created once and
    /// reused.
    /// </summary>
    GameObject _anchor;
    /// <summary>
    /// Set by MakeAnchor after it disables the agent. ReleaseCharacter only restores the character
    /// when this is true.
    /// </summary>
    private bool navigationFound = false;

    private CharacterController characterController;
    private AStarAI aStarAI;
    private BaseCharacter baseCharacter;
    public GameObject walkableMesh;
    public LayerMask buildingsLayerMask;
    public LayerMask charactersLayerMask;

    Camera mainCamera;

    AstarPath astar;
    /// <summary>
    /// Graph node nearest the character when it was caught. Its area is the region a drop point
    /// must belong to.
    /// </summary>
    Pathfinding.Node lastStandNode;

    RaycastHit _characterHit;
    RaycastHit _hitToFloor;

    public bool isDraggingCharacter;
    /// <summary>
    /// Static, so shared by every instance. skipNextUpdate swallows exactly one frame of click
    /// handling.
    /// </summary>
    public static bool skipNextUpdate = false;
    public static bool isHoldingCharacter = false;
    public float posYCorrection = 30f;
    /// <summary>
    /// Character's height when caught, restored on release.
    /// </summary>
    private float _origPosY = 3125.985f;

    void Start()
    {
        mainCamera = Camera.main;
    }

    void Update()
    {
        // GUI rectangles use a top-left origin while Input.mousePosition counts from the bottom,
        // so y is flipped before the test. Clicks over these rectangles never reach characters.
        if (InGameGUI.NoActive.Any(rect => rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))))
            return;

        if (skipNextUpdate)
        {
            skipNextUpdate = false;
            return;
        }

        foreach (bool isMenuOpen in BuildingsGUI._openMenus)
            if (isMenuOpen)
                return;

        // The first click catches. The second click only clears isHoldingCharacter, which ends the
        // DragObject loop and leads to the release there.
        if (!GameVars.Instance.isGodHand && Input.GetMouseButtonDown(0) && !isHoldingCharacter)
        {
            isHoldingCharacter = true;
            CatchCharacter();
            if (baseCharacter != null)
            {
                baseCharacter.collider.enabled = false;
                if (baseCharacter.shadow != null)
                {
                    baseCharacter.shadow.enabled = false;
                }
            }
            else
            {
                // Nothing was caught, so the next click tries to catch again instead of releasing.
                isHoldingCharacter = false;
            }
        }            
        else if (Input.GetMouseButtonDown(0) && isHoldingCharacter)
        {
            if (baseCharacter != null)
            {
                // The collider and shadow switched off at the catch come back on here.
                baseCharacter.collider.enabled = true;
                if (baseCharacter.shadow != null)
                {
                    baseCharacter.shadow.enabled = true;
                }
            }
            SystemVars.Instance.cursorType = Cursor.CursorType.Normal;
            isHoldingCharacter = false;
        }
    }

    /// <summary>
    /// For callers that already know the character's node. A null node falls back to the nearest
    /// walkable node in any area. Unlike the hit-point overload, this one leaves the agent's path
    /// and coroutines as they are.
    /// </summary>
    public void CatchCharacter(BaseCharacter bc, Pathfinding.Node node, RaycastHit hitInfo)
    {
        baseCharacter = bc;
        if (_anchor == null)
            _anchor = new GameObject("anchor");
        _origPosY = bc.transform.position.y;
        _anchor.transform.position = hitInfo.point;

        aStarAI = bc.GetComponent<AStarAI>();
        aStarAI.Stop();

        astar = GameObjectsDictionaryLinks.Links.PathfindingSystem;

        if (node == null)
        {
            Pathfinding.NNConstraint nn = new Pathfinding.NNConstraint();
            nn.walkable = true;
            nn.constrainWalkability = true;
            nn.constrainArea = false;
            nn.constrainTags = false;
            nn.constrainDistance = false;
            lastStandNode = astar.GetNearest(baseCharacter.transform.position, nn).node;
        }
        else
            lastStandNode = node;

        MakeAnchor();
    }

    public void CatchCharacter(BaseCharacter bc, Vector3 hitPoint)
    {
        if (bc == null)
            return;

        baseCharacter = bc;

        if (_anchor == null)
            _anchor = new GameObject("anchor");

        _origPosY = bc.transform.position.y;

        _anchor.transform.position = hitPoint;

        aStarAI = baseCharacter.GetComponent<AStarAI>();
        aStarAI.Stop();
        // Besides stopping, the agent's path is dropped, marked complete and its coroutines
        // halted.
        aStarAI.path = null;
        aStarAI.isPathComplete = true;
        aStarAI.StopAllCoroutines();

        astar = GameObjectsDictionaryLinks.Links.PathfindingSystem;
        
        Pathfinding.NNConstraint nnn = new Pathfinding.NNConstraint();
        nnn.walkable = true;
        nnn.constrainWalkability = true;
        nnn.constrainArea = false;
        nnn.constrainTags = false;
        nnn.constrainDistance = false;
        // Any walkable node qualifies here. The node's area later decides whether a drop point is
        // reachable.
        lastStandNode = astar.GetNearest(baseCharacter.transform.position, nnn).node;

        MakeAnchor();
    }

    public void CatchCharacter()
    {
        // Only colliders on the character layers count. A hit without a Skeleton component passes
        // null, and the catch is skipped.
        if (!Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out _characterHit, Mathf.Infinity, charactersLayerMask))
            return;

        if (!_characterHit.collider)
            return;

        CatchCharacter(_characterHit.collider.GetComponent<Skeleton>(), _characterHit.transform.position);
    }

    void MakeAnchor()
    {
        // If either is missing, the character is left untouched but the drag coroutine still
        // starts.
        if(aStarAI != null && baseCharacter != null)
        {            
            GameVars.Instance.selectedBaseCharacter = baseCharacter;
            
            List<ICharacter.BehaviourState> states = baseCharacter.StateBehaviours;
            // Every building set as a target anywhere in the queue is told the character left, not
            // only the current one.
            foreach(ICharacter.BehaviourState state in states)
            {
                if(state.Target != null)
                {
                    BaseBuilding building = state.Target.GetComponent<BaseBuilding>();
                    if(building != null)
                    {
                        building.WorkedLeaved(baseCharacter);
                    }
                }
            }
            ICharacter.BehaviourState currentState = baseCharacter.CurrentState;

            // A character that was already waiting gets a 0.5 s wait after the Dragable state
            // instead of 2 s.
            if (currentState.BehavioutType == typeof(WaitTime))
            {
                baseCharacter.InsertStateList(
                    new List<ICharacter.BehaviourState>()
                        {
                            new ICharacter.BehaviourState(typeof(Dragable), baseCharacter.gameObject),
                            new ICharacter.BehaviourState(typeof(WaitTime), null, 0.5f)
                        }
                );
            }
            else
            {
                baseCharacter.InsertStateList(
                    new List<ICharacter.BehaviourState>()
                        {
                            new ICharacter.BehaviourState(typeof(Dragable), baseCharacter.gameObject),
                            new ICharacter.BehaviourState(typeof(WaitTime), null, 2.0f)
                        }
                );
            }

            baseCharacter.hunger.orderedToEat = false;
            baseCharacter.gameObject.transform.LookAt(Camera.main.transform);
            baseCharacter.rigidbody.freezeRotation = true;
            navigationFound = true;
            // The agent stays off for the whole drag, and Walk's update skips while it is
            // disabled.
            aStarAI.enabled = false;
        }

        isDraggingCharacter = true;
        // Started by name, so StopCoroutine("DragObject") can end it.
        StartCoroutine("DragObject");
    }

    IEnumerator DragObject()
    {
        Camera mainCamera = Camera.main;
        
        while (isHoldingCharacter && _anchor != null)
        {
            Ray camRay = mainCamera.ScreenPointToRay(Input.mousePosition);

            Vector3 p = _anchor.transform.position;

            RaycastHit hitToFloor;
            // If the ray misses the walkable mesh, the anchor keeps its last position and the
            // character stays where it was.
            if (walkableMesh.collider.Raycast(camRay, out hitToFloor, Mathf.Infinity))
                p = hitToFloor.point;

            _anchor.transform.position = p;
            Vector3 curAnchorPosition = p;

            // The character hangs 200 units above and 250 units toward negative z from the anchor,
            // in world axes.
            baseCharacter.transform.position = _anchor.transform.position + Vector3.up * 200 + Vector3.forward * (-250);
            #region check building
            if (baseCharacter != null)
            {
                baseCharacter.Comment = string.Empty;
                RaycastHit hit;
                if (Physics.Raycast(camRay, out hit, Mathf.Infinity, buildingsLayerMask))
                {
                    House house = hit.collider.GetComponent<House>();
                    TownCenterBuilding townCenter = hit.collider.GetComponent<TownCenterBuilding>();                    

                    // The cursor shows Work over any building that is neither a House nor a town
                    // center. Over those two it is left unchanged, and off buildings it returns to
                    // Normal.
                    if (house == null && townCenter == null)
                        SystemVars.Instance.cursorType = Cursor.CursorType.Work;
                }
                else
                {
                    SystemVars.Instance.cursorType = Cursor.CursorType.Normal;
                }
            }
            #endregion
            yield return null;
        }
        // Reached once isHoldingCharacter clears or the anchor is gone.
        ReleaseCharacter();
    }

    void ReleaseCharacter()
    {
        // Does nothing unless MakeAnchor ran fully. In that case baseCharacter and the selection
        // stay set.
        if (_anchor != null && baseCharacter != null && navigationFound)
        {
            Transform characterTransform = baseCharacter.transform;
            baseCharacter.transform.rotation = Quaternion.identity;
            // Undoes the lift in world space. For example, a character 200 above its caught height
            // moves 200 down and 200 toward positive z.
            characterTransform.Translate(Vector3.up * (_origPosY - characterTransform.position.y) + Vector3.forward * (characterTransform.position.y - _origPosY), Space.World);
            if (navigationFound)
            {
                if (baseCharacter != null)
                {                                    
                    baseCharacter.Comment = string.Empty;
                    baseCharacter.rigidbody.freezeRotation = false;
                }
                aStarAI.enabled = true;
                navigationFound = false;
            }

            Ray camRay = mainCamera.ScreenPointToRay(Input.mousePosition);

            if (baseCharacter != null)
            {                
                RaycastHit hit;
                // The same screen ray as in the drag loop decides the drop target.
                if (Physics.Raycast(camRay, out hit, Mathf.Infinity, buildingsLayerMask))
                {
                    List<ICharacter.BehaviourState> states = baseCharacter.StateBehaviours;
                    foreach (ICharacter.BehaviourState state in states)
                    {
                        if (state.Target != null)
                        {
                            BaseBuilding building = state.Target.GetComponent<BaseBuilding>();
                            if (building != null)
                            {
                                building.WorkedLeaved(baseCharacter);
                            }
                        }
                    }
                    BaseBuilding hitBaseBuilding = hit.collider.gameObject.GetComponent<BaseBuilding>();
                    TownCenterBuilding hitTownCenter = hit.collider.gameObject.GetComponent<TownCenterBuilding>();
                    Building hitBuilding = hit.collider.gameObject.GetComponent<Building>();
                    Vector3 stayPoint = Vector3.zero;
                    bool crops = false;

                    // When an object has both components, the BaseBuilding work point wins.
                    // Vector3.zero means no work point.
                    if (hitBuilding != null)
                        stayPoint = hitBuilding.GetWorkPointPos(out crops);
                    if (hitBaseBuilding != null)
                        stayPoint = hitBaseBuilding.GetWorkPointPos(out crops);

                                        
                    if (stayPoint != Vector3.zero)
                    {
                        // Accessible means the nearest node to the point is walkable and in the
                        // same area as the node where the character was caught.
                        if (PositionIsAccessable(stayPoint, lastStandNode))
                        {
                            if (hitTownCenter == null)
                            {
                                baseCharacter.transform.position = stayPoint;
                                // Rotation was reset to identity above, so this local translate is
                                // purely vertical and restores the caught height.
                                baseCharacter.transform.Translate(Vector3.up * (_origPosY - baseCharacter.transform.position.y));
                            }
                            // Drops the first two queued states, the same count MakeAnchor
                            // inserted, before putting Work on this building at the front.
                            if (states.Count > 1)
                                states.RemoveRange(0, 2);
                            states.Insert(0, new ICharacter.BehaviourState(typeof(Work), hit.collider.gameObject));
                            baseCharacter.SetStateList(states);
                        }
                        else
                        {
                            // The work point is unreachable, so the character goes to the nearest
                            // walkable node of its original area and moves on to its next state.
                            baseCharacter.transform.position = GetNearestNodePosition(lastStandNode, baseCharacter);
                            baseCharacter.NextState();
                        }
                    }

                    if (hitTownCenter != null)
                    {
                        if (!PositionIsAccessable(baseCharacter.transform.position, lastStandNode))
                        {
                            Debug.Log("ReleaseCharacter");
                            baseCharacter.transform.position = GetNearestNodePosition(lastStandNode, baseCharacter);
                        }
                        // A town-center drop empties the queue, even if a Work state was set just
                        // above.
                        baseCharacter.SetStateList(new List<ICharacter.BehaviourState>());
                    } //End of work state

                    // A character still carrying something heads for a warehouse whatever the
                    // building was.
                    if(baseCharacter.Product.Amount > 0)
                    {
                        baseCharacter.GetNearestWarehouse();
                    }
                }                
                else    //No building under mouse
                {
                    if (!PositionIsAccessable(baseCharacter.transform.position, lastStandNode))
                    {
                        Debug.Log("ReleaseCharacter");
                        baseCharacter.transform.position = GetNearestNodePosition(lastStandNode, baseCharacter);
                    }
                    List<ICharacter.BehaviourState> states = baseCharacter.StateBehaviours;
                    // List.Remove matches with Equals and removes only the first match, so these
                    // lines depend on how BehaviourState defines equality.
                    states.Remove(new ICharacter.BehaviourState(typeof(Dragable), baseCharacter.gameObject));
                    states.Remove(new ICharacter.BehaviourState(typeof(Spawn), baseCharacter.gameObject));
                    baseCharacter.SetStateList(states);
                }
            }

            baseCharacter = null;
            isDraggingCharacter = false;
            GameVars.Instance.selectedBaseCharacter = null;
        }
    }

    /// <summary>
    /// Searches only walkable nodes in lastStandNode's area, and returns Vector3.zero when none is
    /// found.
    /// </summary>
    private Vector3 GetNearestNodePosition(Pathfinding.Node lastStandNode, BaseCharacter character)
    {
        AstarPath astar = GameObjectsDictionaryLinks.Links.PathfindingSystem;
        
        Pathfinding.NNConstraint nn = new Pathfinding.NNConstraint();
        nn.area = lastStandNode.area;
        nn.constrainArea = true;
        nn.walkable = true;
        nn.constrainWalkability = true;
        nn.constrainDistance = false;
        nn.constrainTags = false;
        Pathfinding.Node checkPositionNode = astar.GetNearest(character.transform.position, nn).node;
        if (checkPositionNode != null)
        {
            return (Vector3)checkPositionNode.position;
        }
        else
            return Vector3.zero;
    }

    private bool PositionIsAccessable(Vector3 pos, Pathfinding.Node lastNode)
    {
        // Uses the astar field set while catching, with no constraint. The nearest node may be
        // unwalkable or in another area, and either case counts as unreachable.
        Pathfinding.Node nearestNode = astar.GetNearest(pos).node;
        if (!nearestNode.walkable || lastNode.area != nearestNode.area)
        {
            return false;
        }
        return true;
    }
}
