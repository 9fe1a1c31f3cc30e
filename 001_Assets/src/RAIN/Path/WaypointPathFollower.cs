using RAIN.Action;
using RAIN.Core;
using RAIN.Motion.Instantaneous;
using UnityEngine;

namespace RAIN.Path
{
	/// <summary>
	/// Each frame lets its choose action pick the next point of the path ("__pathMoveTarget" in the action
	/// context) and moves the agent straight toward it, with the close-enough and facing settings the path
	/// manager put in the context. SUCCESS once the agent's move target is reached.
	/// </summary>
	public class WaypointPathFollower : RAIN.Action.Action
	{
		public const string ACTION_NAME = "WaypointPathFollower";

		/// <summary>The action that chooses the next point to move to.</summary>
		public RAIN.Action.Action chooseMoveTargetAction;

		public WaypointPathFollower()
		{
			this.actionName = ACTION_NAME;
		}

		public override void SetActionContext(ActionContext context)
		{
			this.actionContext = context;
			if (this.chooseMoveTargetAction != null)
			{
				this.chooseMoveTargetAction.SetActionContext(context);
			}
		}

		public override ActionResult Start(Agent agent, float deltaTime)
		{
			if (this.chooseMoveTargetAction == null)
			{
				return ActionResult.FAILURE;
			}
			return this.chooseMoveTargetAction.Start(agent, deltaTime);
		}

		public override ActionResult Execute(Agent agent, float deltaTime)
		{
			if (this.actionContext == null || this.chooseMoveTargetAction == null)
			{
				return ActionResult.FAILURE;
			}
			ActionResult chosen = this.chooseMoveTargetAction.Execute(agent, deltaTime);
			if (chosen != ActionResult.SUCCESS)
			{
				return chosen;
			}
			Kinematic pathMoveTarget = this.actionContext.GetContextItem<Kinematic>(PathConstants.PATHMOVETARGET);
			if (pathMoveTarget == null)
			{
				return ActionResult.FAILURE;
			}
			float closeEnoughDistance = this.actionContext.GetContextItem<float>(PathConstants.CLOSEENOUGHDISTANCE);
			float closeEnoughAngle = this.actionContext.GetContextItem<float>(PathConstants.CLOSEENOUGHANGLE);
			float faceBeforeMoveAngle = this.actionContext.GetContextItem<float>(PathConstants.FACEBEFOREMOVEANGLE);
			bool allow3DMovement = this.actionContext.GetContextItem<bool>(PathConstants.ALLOW3DMOVEMENT);
			bool allow3DRotation = this.actionContext.GetContextItem<bool>(PathConstants.ALLOW3DROTATION);
			bool arrived = SimpleSteering.DoDirectMovement(agent, pathMoveTarget, closeEnoughDistance, closeEnoughAngle, faceBeforeMoveAngle, allow3DMovement, allow3DRotation, deltaTime);
			return arrived ? ActionResult.SUCCESS : ActionResult.RUNNING;
		}

		public override ActionResult Stop(Agent agent, float deltaTime)
		{
			if (this.chooseMoveTargetAction != null)
			{
				return this.chooseMoveTargetAction.Stop(agent, deltaTime);
			}
			return ActionResult.SUCCESS;
		}
	}
}
