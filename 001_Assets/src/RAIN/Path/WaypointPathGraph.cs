using System.Collections.Generic;
using UnityEngine;

namespace RAIN.Path
{
	/// <summary>
	/// The waypoints (Waypoint or WaypointGizmo components) under a collection object as graph nodes, linked
	/// by their neighbour lists, an edge costing the distance between its waypoints.
	/// </summary>
	public class WaypointPathGraph : PathGraph
	{
		private readonly List<Vector3> positions = new List<Vector3>();
		private readonly List<List<int>> links = new List<List<int>>();

		public WaypointPathGraph()
		{
		}

		/// <summary>Builds the graph of the collection's waypoints; with connectBothWays every link also leads back.</summary>
		public static WaypointPathGraph Create(GameObject collection, bool connectBothWays)
		{
			WaypointPathGraph graph = new WaypointPathGraph();
			if (collection == null)
			{
				return graph;
			}
			Dictionary<GameObject, int> numbers = new Dictionary<GameObject, int>();
			List<List<GameObject>> neighbors = new List<List<GameObject>>();
			foreach (Transform t in collection.GetComponentsInChildren<Transform>(true))
			{
				Waypoint waypoint = t.GetComponent<Waypoint>();
				WaypointGizmo gizmo = t.GetComponent<WaypointGizmo>();
				if (waypoint == null && gizmo == null)
				{
					continue;
				}
				numbers[t.gameObject] = graph.positions.Count;
				graph.positions.Add(t.position);
				graph.links.Add(new List<int>());
				neighbors.Add(waypoint != null ? waypoint.neighbors : gizmo.neighbors);
			}
			for (int i = 0; i < neighbors.Count; i++)
			{
				if (neighbors[i] == null)
				{
					continue;
				}
				foreach (GameObject neighbor in neighbors[i])
				{
					int j;
					if (neighbor == null || !numbers.TryGetValue(neighbor, out j) || j == i)
					{
						continue;
					}
					graph.Link(i, j);
					if (connectBothWays)
					{
						graph.Link(j, i);
					}
				}
			}
			return graph;
		}

		private void Link(int from, int to)
		{
			if (!this.links[from].Contains(to))
			{
				this.links[from].Add(to);
			}
		}

		public override void InitGraph()
		{
		}

		public override int Size
		{
			get { return this.positions.Count; }
		}

		public override PathNode Node(int index)
		{
			if (index < 0 || index >= this.positions.Count)
			{
				return null;
			}
			PathNode node = new PathNode(index);
			foreach (int to in this.links[index])
			{
				node.AddEdgeOut(new PathEdge(index, to, (this.positions[to] - this.positions[index]).magnitude));
			}
			for (int from = 0; from < this.links.Count; from++)
			{
				if (this.links[from].Contains(index))
				{
					node.AddEdgeIn(new PathEdge(from, index, (this.positions[index] - this.positions[from]).magnitude));
				}
			}
			return node;
		}

		/// <summary>The waypoint nearest to the location, or -1 if there are none.</summary>
		public override int Quantize(Vector3 location)
		{
			int best = -1;
			float bestSqr = float.MaxValue;
			for (int i = 0; i < this.positions.Count; i++)
			{
				float sqr = (this.positions[i] - location).sqrMagnitude;
				if (sqr < bestSqr)
				{
					bestSqr = sqr;
					best = i;
				}
			}
			return best;
		}

		public override Vector3 Localize(int nodeIndex)
		{
			if (nodeIndex < 0 || nodeIndex >= this.positions.Count)
			{
				return Vector3.zero;
			}
			return this.positions[nodeIndex];
		}

		public override PathBase CreatePath(List<int> nodes, float cost)
		{
			if (nodes == null || nodes.Count == 0)
			{
				return null;
			}
			return new SimplePath(this, nodes.ToArray(), cost);
		}

		public override float HeuristicCost(int fromNodeIndex, int toNodeIndex)
		{
			return (Localize(fromNodeIndex) - Localize(toNodeIndex)).magnitude;
		}
	}
}
