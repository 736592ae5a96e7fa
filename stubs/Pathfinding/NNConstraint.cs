// Stand-in for the A* pathfinding library: NNConstraint and NNInfo, the nearest-node query.
namespace Pathfinding
{
	public class NNConstraint
	{
		public bool constrainArea = false;
		public int area = -1;
		public bool constrainWalkability = true;
		public bool walkable = true;
		public bool constrainTags = true;
		// Bit mask of the node tags allowed: 2 means tag 1 only.
		public int tags = -1;
		// Kept for the callers, which all turn it off; no distance limit is applied.
		public bool constrainDistance = true;

		public static NNConstraint None
		{
			get
			{
				NNConstraint c = new NNConstraint();
				c.constrainArea = false;
				c.constrainWalkability = false;
				c.constrainTags = false;
				c.constrainDistance = false;
				return c;
			}
		}

		public virtual bool Suitable(Node node)
		{
			if (constrainWalkability && node.walkable != walkable)
				return false;
			if (constrainArea && area >= 0 && node.area != area)
				return false;
			if (constrainTags && ((tags >> node.tags) & 1) == 0)
				return false;
			return true;
		}
	}

	public struct NNInfo
	{
		public Node node;

		internal NNInfo(Node node)
		{
			this.node = node;
		}
	}
}
