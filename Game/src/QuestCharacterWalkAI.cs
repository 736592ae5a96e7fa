/*
 * Makes a character wander between random A* nodes. Start snaps it to the nearest walkable,
 * tag-matched node, picks a target from possibleNodes and asks the Seeker for a path.
 * OnPathComplete stores the path and sets the character moving. FixedUpdate steers the
 * CharacterController through vectorPath, and at the end idles for a random delay before calling
 * Start again. possibleNodes must be filled before Start runs, and movement and the countdown
 * advance only while WinAPI.isFocus is true.
 */
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;

public class QuestCharacterWalkAI : MonoBehaviour
{
    private Seeker seeker;
    private CharacterController controller;

    public Path path;

    public float speed = 1000;

    public float nextWaypointDistance = 10;

    public List<Vector3> pathPoints;

    public float wholePathLenght;

    //The waypoint we are currently moving towards
    public int currentWaypoint;

    /// <summary>
    /// _isMoving and _orderedPath together gate FixedUpdate: not moving with a path pending means
    /// wait, and not moving with no request pending means count down to the next walk.
    /// </summary>
    private bool _isMoving = true;

    public bool isMoving
    {
        get { return _isMoving; }
    }

    public bool isPathComplete;

    public float minNextMovementTimer = 5f;
    public float maxNextMovementTimer = 10f;

    public List<Node> possibleNodes;

    public float nextMovementTimer;

    private bool _orderedPath;

    public GameObject animationObject;

    public void Start()
    {
        isPathComplete = false;
        //Get a reference to the Seeker component we added earlier
        if (seeker == null)
        {
            seeker = GetComponent<Seeker>();
        }

        if (controller == null)
        {
            controller = GetComponent<CharacterController>();
        }
        AstarPath aStarPath = AstarPath.active;
        NNConstraint constraint = new NNConstraint();
        constraint.constrainArea = false;
        constraint.constrainWalkability = true;
        constraint.walkable = true;
        constraint.constrainDistance = false;
        constraint.constrainTags = true;
        constraint.tags = 2;
        Node node = aStarPath.GetNearest(transform.position, constraint).node;
        if (node != null)
        {
            transform.position = (Vector3)node.position;
        }
        else
        {
            Debug.LogError("couldn't found nearest node");
        }

        // Random.Range with int arguments gives an index from 0 to Count - 1, so an empty list
        // leaves no valid index.
        Node nextStep = possibleNodes[Random.Range(0, possibleNodes.Count)];

        //Start a new path to the targetPosition, call the the OnPathComplete function
        //when the path has been calculated (which may take a few frames depending on the complexity)
        seeker.StartPath(transform.position, (Vector3)nextStep.position, OnPathComplete);

        // These flags are set after StartPath, so FixedUpdate neither moves nor counts down until
        // OnPathComplete reports the path.
        currentWaypoint = 0;
        _isMoving = false;
        _orderedPath = true;
    }

    public void OnPathComplete(Path p)
    { 
        if (!p.error)
        {
            path = p;

            wholePathLenght = CalcPathDistance(path);

            if (path.path.Count > 1)
            {
                transform.position = new Vector3(((Vector3)p.path[0].position).x, transform.position.y, ((Vector3)p.path[0].position).z);
                transform.LookAt(new Vector3(((Vector3)p.path[1].position).x, transform.position.y, ((Vector3)p.path[1].position).z));
            }
            _isMoving = true;
            _orderedPath = false;

            transform.rotation = Quaternion.identity;
        }
        else
        {
            Debug.Log(p.errorLog);
        }

        // This is set even on error; in that case _isMoving stays false and _orderedPath stays
        // true, so FixedUpdate keeps returning early.
        isPathComplete = true;
    }

    public float CalcPathDistance(Path p)
    {
        return p.GetTotalLength();
    }

    public float CalcRemainingDistance(Vector3 currentPosition, int currentWaypoint)
    {
        return CalcRemainingDistance(currentPosition, path, currentWaypoint);
    }

    public float CalcRemainingDistance(Vector3 currentPosition, Path p)
    {
        return CalcRemainingDistance(currentPosition, p, 0);
    }

    /// <summary>
    /// Example: at (0,0,0) with waypoints (3,0,4) and (3,0,10) from index 0, the result is 5 + 6 =
    /// 11. A null, incomplete or empty path gives infinity, and an index past the end gives 0.
    /// </summary>
    private float CalcRemainingDistance(Vector3 currentPosition, Path p, int currentWaypoint)
    {
        float distance = float.PositiveInfinity;

        if (p != null)
        {
            if (currentWaypoint >= p.vectorPath.Count)
            {
                distance = 0;
            }
            else if (p.vectorPath.Count > 0 && p.CompleteState == PathCompleteState.Complete)
            {
                distance = Vector3.Distance(currentPosition, p.vectorPath[currentWaypoint]);
                for (int i = currentWaypoint; i < p.vectorPath.Count - 1; i++)
                {
                    distance += Vector3.Distance(p.vectorPath[i], p.vectorPath[i + 1]);
                }
            }
        }

        return distance;
    }

    public void Stop()
    {
        _isMoving = false;
    }

    public void FixedUpdate()
    {
        if (path == null)
            return;

        //move to randomajzed pos

        if (!_isMoving)
        {
            // The countdown runs only once a path has arrived and a delay is pending; reaching
            // zero calls Start to request the next path.
            if (!_orderedPath && nextMovementTimer > 0)
            {
                if (WinAPI.isFocus)
                    nextMovementTimer -= Time.fixedDeltaTime;
                if(!animationObject.animation.IsPlaying("idle"))
               animationObject.animation.CrossFade("idle");
                if (nextMovementTimer <= 0)
                {
                    Start();
                }
            }
            return;
        }

        if (currentWaypoint >= path.vectorPath.Count)
        {
            Stop();
            // Random.Range with float arguments includes both ends, so with the defaults the pause
            // lasts 5 to 10 seconds.
            nextMovementTimer = Random.Range(minNextMovementTimer, maxNextMovementTimer);

            animationObject.animation.CrossFade("idle");

            return;
        }

        var dir = path.vectorPath[currentWaypoint] - transform.position;
        var normal = dir.normalized;

        // With the default speed and a 0.02 s fixed step, for example, the vector has length 1000
        // × 0.02 = 20 before SimpleMove, which also applies gravity.
        if (WinAPI.isFocus)
            normal *= speed * Time.fixedDeltaTime;

        Debug.DrawRay(transform.position, normal, Color.red);

        controller.SimpleMove(normal);

        //Поворачивает к точке назначения
        Vector3 newRotation = new Vector3(path.vectorPath[currentWaypoint].x, transform.position.y, path.vectorPath[currentWaypoint].z);
        // The target point uses the character's own height, so LookAt turns it only around the
        // vertical axis.
        transform.LookAt(newRotation);

        if (!animationObject.animation.IsPlaying("walk"))
        {
           animationObject.animation.CrossFade("walk");
        }

        //Check if we are close enough to the next waypoint
        //If we are, proceed to follow the next waypoint
        if (Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
        {
            // The index advances after this step's move, so the next FixedUpdate heads for the
            // following point. Past the last point, the end-of-path branch stops the character and
            // idles it.
            currentWaypoint++;
            return;
        }
    }
}
