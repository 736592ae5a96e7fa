// Stand-in for the A* pathfinding library: Seeker, the component that takes path requests and answers them on a later frame.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
	// Requests in the order made; every one is answered, none is dropped.
	List<Path> pending = new List<Path>();

	public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
	{
		Path p = new Path(start, end, callback);
		p.requestFrame = Time.frameCount;
		p.seeker = this;
		pending.Add(p);
		return p;
	}

	void Update()
	{
		// Requests made by a callback below wait for a later frame.
		int frame = Time.frameCount;
		while (pending.Count > 0 && pending[0].requestFrame < frame)
		{
			Path p = pending[0];
			pending.RemoveAt(0);
			// A copy made by Instantiate holds the original's requests: the original answers them.
			if (p.seeker != this)
				continue;
			Compute(p);
			if (p.callback != null)
				p.callback(p);
		}
	}

	// Start and end go to the nearest walkable nodes, the end one in the start one's area, then A* joins them.
	static void Compute(Path p)
	{
		AstarPath astar = AstarPath.active;
		NNConstraint constraint = new NNConstraint();
		constraint.constrainTags = false;
		constraint.constrainDistance = false;
		Node start = astar == null ? null : astar.NearestSuitable(p.startPoint, constraint);
		if (start == null)
		{
			p.CompleteState = PathCompleteState.Error;
			p.errorLog = "Path failed: no walkable node near the start point " + p.startPoint;
			return;
		}
		constraint.constrainArea = true;
		constraint.area = start.area;
		Node end = astar.NearestSuitable(p.endPoint, constraint);
		List<Node> nodes = start.graph.FindPath(start, end);
		if (nodes == null)
		{
			p.CompleteState = PathCompleteState.Error;
			p.errorLog = "Path failed: the end point " + p.endPoint + " cannot be reached from " + p.startPoint;
			return;
		}
		p.path = nodes;
		foreach (Node node in nodes)
			p.vectorPath.Add(node.position);
		// As the library's default start-end modifier (ClosestOnNode) does: the first and last points
		// are the start and end points clamped onto their nodes.
		p.vectorPath[0] = ClosestOnNode(start, p.startPoint);
		p.vectorPath[p.vectorPath.Count - 1] = ClosestOnNode(end, p.endPoint);
		p.CompleteState = PathCompleteState.Complete;
	}

	static Vector3 ClosestOnNode(Node node, Vector3 point)
	{
		Vector3 c = node.position;
		float half = node.graph.nodeSize * 0.5f;
		return new Vector3(Mathf.Clamp(point.x, c.x - half, c.x + half), c.y, Mathf.Clamp(point.z, c.z - half, c.z + half));
	}
}
