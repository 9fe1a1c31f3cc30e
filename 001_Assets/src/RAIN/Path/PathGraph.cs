using System.Collections.Generic;
using UnityEngine;

namespace RAIN.Path
{
	/// <summary>
	/// A graph of nodes numbered 0..Size-1, each standing at a world position (Localize), with a way from a
	/// world position to its node (Quantize), weighted edges (Node) and an estimate of the cost between nodes.
	/// </summary>
	public abstract class PathGraph
	{
		protected PathGraph()
		{
		}

		/// <summary>Prepares the graph before searching it.</summary>
		public abstract void InitGraph();

		public abstract int Size { get; }

		/// <summary>The node with its edges in and out, or null if there is no such node.</summary>
		public abstract PathNode Node(int index);

		/// <summary>The node at a world position, or -1 if there is none.</summary>
		public abstract int Quantize(Vector3 location);

		/// <summary>The world position of a node.</summary>
		public abstract Vector3 Localize(int nodeIndex);

		/// <summary>A path through the given nodes, or null if there are none.</summary>
		public abstract PathBase CreatePath(List<int> nodes, float cost);

		/// <summary>An estimate of the cost from one node to another, never more than the real cost.</summary>
		public abstract float HeuristicCost(int fromNodeIndex, int toNodeIndex);
	}

	/// <summary>A node of a PathGraph with the edges leaving and entering it.</summary>
	public class PathNode
	{
		private readonly int nodeIndex;
		private readonly List<PathEdge> edgesOut = new List<PathEdge>();
		private readonly List<PathEdge> edgesIn = new List<PathEdge>();

		public PathNode(int nodeIndex)
		{
			this.nodeIndex = nodeIndex;
		}

		public int NodeIndex
		{
			get { return this.nodeIndex; }
		}

		public List<PathEdge> EdgesOut
		{
			get { return this.edgesOut; }
		}

		public List<PathEdge> EdgesIn
		{
			get { return this.edgesIn; }
		}

		public void AddEdgeOut(PathEdge edge)
		{
			this.edgesOut.Add(edge);
		}

		public void AddEdgeIn(PathEdge edge)
		{
			this.edgesIn.Add(edge);
		}
	}

	/// <summary>A weighted edge from one node to another.</summary>
	public class PathEdge
	{
		private readonly int fromNode;
		private readonly int toNode;
		private readonly float cost;

		public PathEdge(int fromNode, int toNode, float cost)
		{
			this.fromNode = fromNode;
			this.toNode = toNode;
			this.cost = cost;
		}

		public int FromNode
		{
			get { return this.fromNode; }
		}

		public int ToNode
		{
			get { return this.toNode; }
		}

		public float Cost
		{
			get { return this.cost; }
		}
	}
}
