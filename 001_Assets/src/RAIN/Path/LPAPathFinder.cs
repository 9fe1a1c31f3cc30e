using System.Collections.Generic;

namespace RAIN.Path
{
	/// <summary>
	/// Finds the cheapest path between two nodes of a PathGraph, a limited number of node expansions per call,
	/// as Lifelong Planning A* does on its first pass (A* with the graph's heuristic).
	/// </summary>
	public class LPAPathFinder
	{
		private readonly PathGraph graph;
		private readonly Dictionary<int, float> g = new Dictionary<int, float>();
		private readonly Dictionary<int, int> parent = new Dictionary<int, int>();
		private readonly HashSet<int> closed = new HashSet<int>();
		private readonly SortedSet<(float f, float h, int node)> open = new SortedSet<(float f, float h, int node)>();
		private int source = -1;
		private int target = -1;

		public LPAPathFinder(PathGraph graph)
		{
			this.graph = graph;
		}

		/// <summary>
		/// Searches from source to target, restarting when asked, for at most maxIterations expansions. complete
		/// tells whether the search is over; the nodes from source to target are returned when a path was found
		/// (totalCost its cost), null otherwise.
		/// </summary>
		public List<int> ConstructPath(int source, int target, int maxIterations, bool restart, out float totalCost, out bool complete)
		{
			totalCost = 0f;
			complete = true;
			if (this.graph == null || source < 0 || target < 0)
			{
				return null;
			}
			if (restart || source != this.source || target != this.target)
			{
				Restart(source, target);
			}
			int iterations = 0;
			while (this.open.Count > 0)
			{
				if (maxIterations > 0 && iterations >= maxIterations)
				{
					complete = false;
					return null;
				}
				iterations++;
				var top = this.open.Min;
				this.open.Remove(top);
				int current = top.node;
				if (this.closed.Contains(current))
				{
					continue;
				}
				if (current == this.target)
				{
					totalCost = this.g[current];
					return BuildPath();
				}
				this.closed.Add(current);
				PathNode node = this.graph.Node(current);
				if (node == null)
				{
					continue;
				}
				float gCurrent = this.g[current];
				List<PathEdge> edges = new List<PathEdge>(node.EdgesOut);
				foreach (PathEdge edge in edges)
				{
					int next = edge.ToNode;
					if (next < 0 || this.closed.Contains(next))
					{
						continue;
					}
					float tentative = gCurrent + edge.Cost;
					float old;
					if (!this.g.TryGetValue(next, out old) || tentative < old)
					{
						this.g[next] = tentative;
						this.parent[next] = current;
						float h = this.graph.HeuristicCost(next, this.target);
						this.open.Add((tentative + h, h, next));
					}
				}
			}
			return null;
		}

		private void Restart(int source, int target)
		{
			this.source = source;
			this.target = target;
			this.g.Clear();
			this.parent.Clear();
			this.closed.Clear();
			this.open.Clear();
			this.g[source] = 0f;
			float h = this.graph.HeuristicCost(source, target);
			this.open.Add((h, h, source));
		}

		private List<int> BuildPath()
		{
			List<int> path = new List<int>();
			int node = this.target;
			path.Add(node);
			while (node != this.source)
			{
				node = this.parent[node];
				path.Add(node);
			}
			path.Reverse();
			return path;
		}
	}
}
