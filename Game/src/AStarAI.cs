/*
 * Moves the agent along a route from the pathfinder. Start snaps the agent to the nearest walkable
 * node and requests a path to targetPosition. The pathfinder later calls OnPathComplete, which
 * stores the path, records its length and allows movement. After that, FixedUpdate steers the
 * CharacterController toward the current waypoint each physics step and advances the index when
 * the agent is close enough. Stop only clears the moving flag, and the distance helpers read the
 * same stored path and waypoint index.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

// Note this line, if it is left out, the script won't know that the class 'Path' is the 'Path' class
// Path is a class used by the seeker class and is what is returned when a path has completed.
// It contains all the vectors for the path and various methods for getting the nearest point on the path, etc.
using Path = Pathfinding.Path;

public class AStarAI : MonoBehaviour {
	
	//The point to move to
	public Vector3 targetPosition;
	
	/// <summary>
	/// Both components are fetched in Start, so FixedUpdate and path requests depend on Start
	/// having run first.
	/// </summary>
	private Seeker seeker;
	private CharacterController controller;
	
	//The calculated path
	public Path path;
	
    public List<Vector3> pathPoints; 

    /// <summary>
    /// Filled from GetTotalLength each time a path arrives without error.
    /// </summary>
    public float wholePathLenght;
	
	//The AI's speed per second
	public float speed = 100;
	
	//The max distance from the AI to a waypoint for it to continue to the next waypoint
	public float nextWaypointDistance = 3;
	
	//The waypoint we are currently moving towards
	public int currentWaypoint = 0;

    public delegate void OnPathCompleteAdditional();

    public OnPathCompleteAdditional onPathCompleteAdditional;

    /// <summary>
    /// Start sets this false until a path arrives, OnPathComplete sets it true, and Stop clears it
    /// again.
    /// </summary>
    private bool _isMoving = true;

    public bool isMoving {
        get { return _isMoving; }
    }

    /// <summary>
    /// Set true whenever the callback runs, even on a path error, so it marks a finished request
    /// rather than a usable route.
    /// </summary>
    public bool isPathComplete;

	public void Start () {
        isPathComplete = false;

        seeker = GetComponent<Seeker>();
        controller = GetComponent<CharacterController>();

        AstarPath astar = GameObjectsDictionaryLinks.Links.PathfindingSystem;
        // Only walkability is constrained, so the nearest walkable node is chosen regardless of
        // area, tags or distance.
        NNConstraint nnconstraint = new NNConstraint();
        nnconstraint.constrainArea = false;
        nnconstraint.constrainWalkability = true;
        nnconstraint.walkable = true;
        nnconstraint.constrainDistance = false;
        nnconstraint.constrainTags = false;
        Node node = astar.GetNearest(transform.position, nnconstraint).node;
        if (node != null)
        transform.position = (Vector3)node.position;
        else
        {
            Debug.LogError("couldn't found nearest node");
        }
        // The request is asynchronous and starts from the snapped node, so movement waits until
        // OnPathComplete stores the result.
        seeker.StartPath(transform.position, targetPosition, OnPathComplete);
        currentWaypoint = 0;
        _isMoving = false;

	}
	
	public void OnPathComplete (Path p) {
	    
        if (!p.error)
        {
			path = p;
			wholePathLenght = CalcPathDistance(path);

            // A second node is needed to face along the first segment.
            if (path.path.Count > 1)
            {
                transform.position = new Vector3(((Vector3)p.path[0].position).x, transform.position.y, ((Vector3)p.path[0].position).z);
                transform.LookAt(new Vector3(((Vector3)p.path[1].position).x, transform.position.y, ((Vector3)p.path[1].position).z));
            }
            // Listeners are notified only after the path and its length are stored, so they can
            // read both.
            _isMoving = true;

            transform.rotation = Quaternion.identity;
            // triggers additional callback from external sources
            if (onPathCompleteAdditional != null)
                onPathCompleteAdditional();
		}
		else {
		    Debug.Log(p.errorLog);
		}

		isPathComplete = true;
	}

    public float CalcPathDistance(Path p) {
        return p.GetTotalLength();
    }

    public float CalcRemainingDistance(Vector3 currentPosition, int currentWaypoint) {
        return CalcRemainingDistance(currentPosition, path, currentWaypoint);
    }

    /// <summary>
    /// Measures from the first waypoint of the given path.
    /// </summary>
    public float CalcRemainingDistance(Vector3 currentPosition, Path p) {
        return CalcRemainingDistance(currentPosition, p, 0);
    }

    /// <summary>
    /// Returns infinity when there is no path, the path is empty or it is not complete, and zero
    /// once the index is past the end. For a position (0,0,0), index 1 and waypoints
    /// (0,0,0),(3,0,0),(3,4,0), the result is 3 to the waypoint plus 4 along the rest, which is 7.
    /// </summary>
    private float CalcRemainingDistance(Vector3 currentPosition, Path p, int currentWaypoint) {
        float resultDist = float.PositiveInfinity;
        if (p != null)
        {
            if (currentWaypoint >= p.vectorPath.Count)
            {
                resultDist = 0.0f;
            }
            else {

                if (p.vectorPath.Count > 0 && p.CompleteState == PathCompleteState.Complete)
                {
                    resultDist = Vector3.Distance(currentPosition, p.vectorPath[currentWaypoint]);
                    for (int i = currentWaypoint; i < p.vectorPath.Count - 1; i++)
                    {
                        resultDist += Vector3.Distance(p.vectorPath[i], p.vectorPath[i + 1]);
                    }
                }
            }
        }
        return resultDist;
    }

    public void Stop() {
        _isMoving = false;
    }

    public void FixedUpdate () {
		
		if (path == null) {
			//We have no path to move after yet
			return;
		}
		
        if (!_isMoving) {
            return;
        }

            // Movement halts after the last waypoint, but isMoving stays true.
            if (currentWaypoint >= path.vectorPath.Count) return;


            // Direction to the next waypoint
            // Normalize it so that it has a length of 1 world unit
            Vector3 dir = (path.vectorPath[currentWaypoint] - transform.position).normalized;
            // Multiply the direction by our desired speed to get a velocity
            dir *= speed * Time.fixedDeltaTime;
            // Move the agent
            Debug.DrawRay(transform.position, dir, Color.red);

            controller.SimpleMove(dir);

            // The waypoint is flattened to the agent's height so it only turns around the vertical
            // axis.
            Vector3 horizontalPath = new Vector3(path.vectorPath[currentWaypoint].x, transform.position.y, path.vectorPath[currentWaypoint].z);
            transform.LookAt(horizontalPath);

            // Check if the distance to the target is smaller than the nextWaypointDistance
            // If so, the target has been reached. Increase the currentWaypoint counter
            if (Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
            {
                // At most one waypoint is advanced per step, so closely spaced points each take a
                // physics step.
                currentWaypoint++;
            }
	}
}
