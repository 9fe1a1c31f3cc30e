using RAIN.Action;
using RAIN.Core;

using UnityEngine;

namespace RAIN.Path
{
	/// <summary>
	/// Puts in the action context ("__pathMoveTarget") the first waypoint of the path ("__pathToTarget") that the
	/// agent has not reached yet, or the agent's move target itself after the last waypoint.
	/// </summary>
	public class WaypointPathChooseMoveTarget : RAIN.Action.Action
	{
		public const string ACTION_NAME = "WaypointPathChooseMoveTarget";

		public int nextIndex;

		private PathBase pathToTarget;

		public WaypointPathChooseMoveTarget()
		{
			this.actionName = ACTION_NAME;
		}

		public override ActionResult Start(Agent agent, float deltaTime)
		{
			this.pathToTarget = this.actionContext == null ? null : this.actionContext.GetContextItem<PathBase>(PathConstants.PATHTOTARGET);
			this.nextIndex = 0;
			return ActionResult.SUCCESS;
		}

		public override ActionResult Execute(Agent agent, float deltaTime)
		{
			if (this.actionContext == null)
			{
				return ActionResult.FAILURE;
			}
			PathBase path = this.actionContext.GetContextItem<PathBase>(PathConstants.PATHTOTARGET);
			if (path != this.pathToTarget)
			{
				this.pathToTarget = path;
				this.nextIndex = 0;
			}
			if (path == null || !path.IsValid())
			{
				return ActionResult.FAILURE;
			}
			float closeEnoughDistance = this.actionContext.GetContextItem<float>(PathConstants.CLOSEENOUGHDISTANCE);
			Vector3 agentPosition = agent.Kinematic.Position;
			int count = path.GetWaypointCount();
			while (this.nextIndex < count)
			{
				Vector3 waypoint = path.GetWaypointPosition(this.nextIndex);
				waypoint.y = agentPosition.y;
				if ((waypoint - agentPosition).magnitude > closeEnoughDistance)
				{
					break;
				}
				this.nextIndex++;
			}
			Kinematic pointToMoveTo = new Kinematic();
			if (this.nextIndex < count)
			{
				pointToMoveTo.Position = path.GetWaypointPosition(this.nextIndex);
			}
			else
			{
				MoveLookTarget target = this.actionContext.GetContextItem<MoveLookTarget>(PathConstants.AGENTMOVETARGET);
				Kinematic targetKinematic = target == null ? null : target.GetMoveTarget(deltaTime);
				pointToMoveTo.Position = targetKinematic == null ? path.GetWaypointPosition(count - 1) : targetKinematic.Position;
			}
			this.actionContext.SetContextItem<Kinematic>(PathConstants.PATHMOVETARGET, pointToMoveTo);
			return ActionResult.SUCCESS;
		}
	}
}
