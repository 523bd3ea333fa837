// Stand-in for A* Pathfinding, the asset-store navigation package: the active pathfinder's graphs,
// each a set of nodes, and the nearest-node query.
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	public NavGraph[] graphs;

	void Awake()
	{
		active = this;
	}
}

namespace Pathfinding
{
	public class GraphNode
	{
		public Vector3 position;
		public bool Walkable = true;
	}

	public struct NNInfo
	{
		public GraphNode node;
		public Vector3 clampedPosition;
	}

	public class NNConstraint
	{
		public static readonly NNConstraint Default = new NNConstraint();
	}

	public class NavGraph
	{
		public List<GraphNode> nodes = new List<GraphNode>();

		public NNInfo GetNearest(Vector3 position, NNConstraint constraint)
		{
			GraphNode nearest = null;
			foreach(GraphNode node in nodes)
				if(nearest == null || Vector3.Distance(node.position, position) < Vector3.Distance(nearest.position, position))
					nearest = node;
			return nearest == null ? new NNInfo() : new NNInfo { node = nearest, clampedPosition = nearest.position };
		}
	}
}
