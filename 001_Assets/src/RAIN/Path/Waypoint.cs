using System.Collections.Generic;
using RAIN.Core;
using UnityEngine;

namespace RAIN.Path
{
	[AddComponentMenu("RAIN/Path/Waypoint")]
	public class Waypoint : RAINComponent
	{
		/// <summary>The waypoints this one leads to.</summary>
		public List<GameObject> neighbors = new List<GameObject>();
	}

	[AddComponentMenu("RAIN/Path/WaypointGizmo")]
	public class WaypointGizmo : RAINComponent
	{
		/// <summary>The waypoints this one leads to.</summary>
		public List<GameObject> neighbors = new List<GameObject>();
	}
}
