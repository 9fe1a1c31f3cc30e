using RAIN.Core;

using UnityEngine;

namespace RAIN.Path
{
	public abstract class PathManager : RAINComponent
	{
		/// <summary>Where the agent is to move.</summary>
		[System.NonSerialized]
		public MoveLookTarget moveTarget = new MoveLookTarget();

		/// <summary>Where the agent is to look.</summary>
		[System.NonSerialized]
		public MoveLookTarget lookTarget = new MoveLookTarget();

		protected PathManager()
		{
		}

		/// <summary>Forgets the initialization so that the next move initializes again.</summary>
		public abstract void ReInit();

		public abstract void ReInit(Agent agent);

		/// <summary>Moves toward the position this frame; true once it is reached.</summary>
		public abstract bool MoveTo(Agent agent, float deltaTime, Vector3 position);

		/// <summary>Moves toward the move target this frame; true once it is reached.</summary>
		public abstract bool Move(Agent agent, float deltaTime);

		/// <summary>Turns toward the position this frame; true once the agent faces it.</summary>
		public abstract bool LookAt(Agent agent, float deltaTime, Vector3 position);

		/// <summary>Turns toward the look target this frame; true once the agent faces it.</summary>
		public abstract bool Look(Agent agent, float deltaTime);

		public abstract void ResetPathfindingSearch(Agent agent);

		/// <summary>Finds the path to the move target ahead of moving; true when the search is over.</summary>
		public abstract bool PrePath(Agent agent, float deltaTime, out PathBase path);

		/// <summary>Runs the path search to the move target; true when the search is over (path null if none).</summary>
		public abstract bool GetPathToMoveTarget(Agent agent, float deltaTime, bool setPathInActionContext, out PathBase path);
	}
}
