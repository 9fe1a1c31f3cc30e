using System;
using UnityEngine;

using RAIN.Core;
using RAIN.Action;

namespace RAIN.Path
{
	/// <summary>
	/// An action to follow the current navigational graph universally.
	/// </summary>
	public class FollowPath : RAIN.Action.Action
    {
        public const string ACTION_NAME = "FollowPath";
		
		/// <summary>
		/// A sub-action that chooses a target along the current path and sets the AI's look and move target appropriately.
		/// </summary>
		public RAIN.Action.Action chooseAction;
		
		/// <summary>
		/// A sub-action that moves the AI to its move target, and faces it towards the look target.
		/// </summary>
		public RAIN.Action.Action moveAction;

		/// <summary>
		/// Used for internal initialization.
		/// </summary>
		public FollowPath()
        {
        }

		/// <summary>
		/// Sets the action context for the action.
		/// </summary>
		/// <param name="context">
		/// The ActionContext to use during execution.
		/// </param>
		public override void SetActionContext(ActionContext context)
		{
			// The same context is passed down to both sub-actions. Sub-actions assigned after this
			// call do not receive it.
			actionContext = context;
			if (chooseAction != null)
			{
				chooseAction.SetActionContext(context);
			}
			if (moveAction != null)
			{
				moveAction.SetActionContext(context);
			}
		}
		
		/// <summary>
		/// Starts up the FollowPath action.
		/// </summary>
		/// <param name="agent">
		/// The agent using the FollowPath.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate.  In most cases, this will be zero.
		/// </param>
		/// <returns>
		/// An ActionResult.SUCCESS, if the required encapsulated actions encapsulate are not null.
		/// </returns>
		public override ActionResult Start(Agent agent, float deltaTime)
		{
			// If either sub-action is missing, Start fails before starting the other one.
			if ((chooseAction == null) || (moveAction == null))
			{
				return ActionResult.FAILURE;
			}
			// The results of the sub-actions' Start calls are ignored, and this Start still
			// returns SUCCESS.
			chooseAction.Start(agent, deltaTime);
			moveAction.Start(agent, deltaTime);
			return ActionResult.SUCCESS;
		}
		
		/// <summary>
		/// Chooses a target and moves toward it if every required element is present.
		/// </summary>
		/// <param name="agent">
		/// The agent using the FollowPath action.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate. 
		/// </param>
		/// <returns>
		/// The result of the move action if a target was chosen, otherwise the result of the choose action,
		/// or a RAIN.Action.Action.ActionResult.FAILURE if a required element is missing.
		/// </returns>
		public override ActionResult Execute(Agent agent, float deltaTime)
		{
			if (actionContext == null)
			{
				return ActionResult.FAILURE;
			}
			if ((chooseAction == null) || (moveAction == null))
			{
				return ActionResult.FAILURE;
			}
			ActionResult result = ActionResult.FAILURE;
			result = chooseAction.Execute(agent, deltaTime);
			// The move runs only on a frame where choosing succeeds. RUNNING or FAILURE from the
			// choose action is returned as-is, and the agent does not move that frame.
			if (result == ActionResult.SUCCESS)
			{
				result = moveAction.Execute(agent, deltaTime);
			}
			return result;
		}
		
		/// <summary>
		/// A required method for overloading, this does nothing for the FollowPath
		/// action.
		/// </summary>
		/// <param name="agent">
		/// The agent using the FollowPath action.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate. 
		/// </param>
		/// <returns>
		/// An ActionResult.SUCCESS.
		/// </returns>
		public override ActionResult Stop(Agent agent, float deltaTime)
		{
			// Neither sub-action is stopped here.
			return ActionResult.SUCCESS;
		}
    }
}
