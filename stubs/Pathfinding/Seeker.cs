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
		p.CompleteState = PathCompleteState.Complete;
	}
}
