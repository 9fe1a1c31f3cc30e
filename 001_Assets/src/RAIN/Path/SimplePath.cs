using UnityEngine;

namespace RAIN.Path
{
	public class SimplePath : PathBase
	{
		private readonly PathGraph graph;
		private readonly int[] nodes;
		private readonly Vector3[] positions;
		private readonly float[] distances;
		private float totalCost;

		public SimplePath(PathGraph graph, int[] nodes, float cost)
		{
			this.graph = graph;
			this.nodes = nodes ?? new int[0];
			this.totalCost = cost;
			this.positions = new Vector3[this.nodes.Length];
			this.distances = new float[this.nodes.Length];
			for (int i = 0; i < this.nodes.Length; i++)
			{
				this.positions[i] = graph == null ? Vector3.zero : graph.Localize(this.nodes[i]);
				this.distances[i] = i == 0 ? 0f : this.distances[i - 1] + (this.positions[i] - this.positions[i - 1]).magnitude;
			}
		}

		public PathGraph Graph
		{
			get { return this.graph; }
		}

		public float GetLength()
		{
			return this.distances.Length == 0 ? 0f : this.distances[this.distances.Length - 1];
		}

		public float GetDistanceFromStart(Vector3 position)
		{
			return GetDistanceFromStart(position, 0f);
		}

		/// <summary>The distance along the path of the point of the path nearest to the position, at or after startDistance.</summary>
		public float GetDistanceFromStart(Vector3 position, float startDistance)
		{
			if (this.positions.Length < 2)
			{
				return 0f;
			}
			float best = Mathf.Clamp(startDistance, 0f, GetLength());
			float bestSqr = (GetPositionOnPath(best) - position).sqrMagnitude;
			for (int i = 0; i + 1 < this.positions.Length; i++)
			{
				if (this.distances[i + 1] < startDistance)
				{
					continue;
				}
				Vector3 a = this.positions[i];
				Vector3 ab = this.positions[i + 1] - a;
				float len = ab.magnitude;
				float t = len > 0f ? Mathf.Clamp(Vector3.Dot(position - a, ab) / (len * len), 0f, 1f) : 0f;
				float d = this.distances[i] + t * len;
				if (d < startDistance)
				{
					d = startDistance;
				}
				float sqr = (GetPositionOnPath(d) - position).sqrMagnitude;
				if (sqr < bestSqr)
				{
					bestSqr = sqr;
					best = d;
				}
			}
			return best;
		}

		public bool IsValid()
		{
			return this.graph != null && this.nodes.Length > 0;
		}

		public Vector3 GetPositionOnPath(float distance)
		{
			if (this.positions.Length == 0)
			{
				return Vector3.zero;
			}
			if (distance <= 0f)
			{
				return this.positions[0];
			}
			for (int i = 0; i + 1 < this.positions.Length; i++)
			{
				if (distance <= this.distances[i + 1])
				{
					float len = this.distances[i + 1] - this.distances[i];
					float t = len > 0f ? (distance - this.distances[i]) / len : 1f;
					return Vector3.Lerp(this.positions[i], this.positions[i + 1], t);
				}
			}
			return this.positions[this.positions.Length - 1];
		}

		public int GetWaypointCount()
		{
			return this.nodes.Length;
		}

		public Vector3 GetWaypointPosition(int waypointIndex)
		{
			return this.positions[waypointIndex];
		}

		public int GetGraphNodeIndexOfWaypoint(int waypointIndex)
		{
			return this.nodes[waypointIndex];
		}

		public bool IsGraphNodeInPath(int graphNodeIndex)
		{
			return System.Array.IndexOf(this.nodes, graphNodeIndex) >= 0;
		}

		public int GetStartGraphNodeIndex()
		{
			return this.nodes.Length == 0 ? -1 : this.nodes[0];
		}

		public int GetEndGraphNodeIndex()
		{
			return this.nodes.Length == 0 ? -1 : this.nodes[this.nodes.Length - 1];
		}

		public float GetTotalCost()
		{
			return this.totalCost;
		}

		/// <summary>Sums again the costs of the graph's edges along the path.</summary>
		public float RecomputeTotalCost()
		{
			float cost = 0f;
			for (int i = 0; i + 1 < this.nodes.Length; i++)
			{
				PathNode node = this.graph.Node(this.nodes[i]);
				float edgeCost = (this.positions[i + 1] - this.positions[i]).magnitude;
				if (node != null)
				{
					foreach (PathEdge edge in node.EdgesOut)
					{
						if (edge.ToNode == this.nodes[i + 1])
						{
							edgeCost = edge.Cost;
							break;
						}
					}
				}
				cost += edgeCost;
			}
			this.totalCost = cost;
			return cost;
		}

		/// <summary>
		/// The waypoints before and after a distance along the path, and how far between them it lies; a waypoint
		/// within closeEnoughDistance ahead counts as passed.
		/// </summary>
		public void GetPathDetail(float distance, float closeEnoughDistance, out int startWaypoint, out int endWaypoint, out float fractionToNext)
		{
			startWaypoint = 0;
			endWaypoint = 0;
			fractionToNext = 0f;
			if (this.nodes.Length < 2)
			{
				return;
			}
			int i = 0;
			while (i + 2 < this.nodes.Length && distance >= this.distances[i + 1])
			{
				i++;
			}
			if (i + 2 < this.nodes.Length && this.distances[i + 1] - distance <= closeEnoughDistance)
			{
				i++;
			}
			startWaypoint = i;
			endWaypoint = i + 1;
			float len = this.distances[i + 1] - this.distances[i];
			fractionToNext = len > 0f ? Mathf.Clamp01((distance - this.distances[i]) / len) : 1f;
		}
	}
}
