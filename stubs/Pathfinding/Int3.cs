// Stand-in for the A* pathfinding library: Int3, a node position in whole millimetres.
using System;
using UnityEngine;

namespace Pathfinding
{
	public struct Int3
	{
		internal const float Precision = 1000f;

		internal readonly int x;
		internal readonly int y;
		internal readonly int z;

		internal Int3(Vector3 v)
		{
			x = (int)Math.Round(v.x * Precision);
			y = (int)Math.Round(v.y * Precision);
			z = (int)Math.Round(v.z * Precision);
		}

		public static implicit operator Vector3(Int3 ob)
		{
			return new Vector3(ob.x / Precision, ob.y / Precision, ob.z / Precision);
		}
	}
}
