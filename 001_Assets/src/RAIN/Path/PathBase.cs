/*
 * Interface for a computed path: its length, the distances and positions along it, its waypoints
 * with their graph node indices, its start and end nodes, and its stored or recomputed total cost.
 */
using UnityEngine;

namespace RAIN.Path
{
	public interface PathBase
	{
		float	GetLength();
		float	GetDistanceFromStart(Vector3 position);
		float	GetDistanceFromStart(Vector3 position, float startDistance);
		bool	IsValid();
		Vector3	GetPositionOnPath(float distance);
		int		GetWaypointCount();
		Vector3	GetWaypointPosition(int waypointIndex);
		int		GetGraphNodeIndexOfWaypoint(int waypointIndex);
		bool	IsGraphNodeInPath(int graphNodeIndex);
		int		GetStartGraphNodeIndex();
		int		GetEndGraphNodeIndex();
		float	GetTotalCost();
		float	RecomputeTotalCost();
	}
}
