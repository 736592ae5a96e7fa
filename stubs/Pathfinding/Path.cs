// Stand-in for the A* pathfinding library: Path, the result of a path request, with its state and callback type.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		// Positions of the nodes in path, from start to end.
		public List<Vector3> vectorPath = new List<Vector3>();
		public List<Node> path = new List<Node>();

		public PathCompleteState CompleteState { get; internal set; }

		public bool error
		{
			get { return CompleteState == PathCompleteState.Error; }
		}

		public string errorLog { get; internal set; }

		internal readonly Vector3 startPoint;
		internal readonly Vector3 endPoint;
		internal readonly OnPathDelegate callback;
		internal int requestFrame;
		internal Seeker seeker;

		internal Path(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			startPoint = start;
			endPoint = end;
			this.callback = callback;
			errorLog = "";
		}

		public float GetTotalLength()
		{
			float length = 0f;
			for (int i = 0; i < vectorPath.Count - 1; i++)
				length += Vector3.Distance(vectorPath[i], vectorPath[i + 1]);
			return length;
		}
	}
}

public enum PathCompleteState
{
	NotCalculated,
	Error,
	Complete
}

public delegate void OnPathDelegate(Pathfinding.Path p);
