/*
 * Gives subclasses overridable building blocks for moving an avatar: on first use it picks the
 * agent's collider, then each tick copies the avatar's transform into the agent's kinematic state,
 * advances that state, and writes position, rotation and animation speed back. The controller type
 * decides whether position, orientation or both flow in each direction; with CustomController
 * neither does. Animation requests arrive through the handler methods, and only a movement
 * override is remembered for speed matching.
 */
using UnityEngine;
using RAIN.Core;
using RAIN.Animation;

// *******************************************************************************
// This is a custom controller to make it easier to override and provide custom
// funtionality when necessary.
// *******************************************************************************

namespace RAIN.Motion
{
	[AddComponentMenu("")]
	public class AICustomController : AvatarController, IAnimationRequestHandler
	{
		/// <summary>
		/// False until Init runs; a subclass that overrides Init must set it, or UpdateFromAvatar
		/// calls Init again every tick.
		/// </summary>
		protected bool initialized = false;
		
		protected AnimationParams currentAnimationState = null;
	
		public virtual void Init(Agent agent, float deltaTime)
		{
			InitAgentColliders(agent);
			initialized = true;
		}
		
		/// <summary>
		/// If the avatar has no non-trigger collider, agent.Collider keeps whatever value it had.
		/// </summary>
		protected void InitAgentColliders(Agent agent)
		{
			// Use the first non-trigger collider on the avatar
			Collider[] colliders = agent.Avatar.GetComponents<Collider>();
			if (colliders != null)
			{
				for (int i = 0; i < colliders.Length; i++)
				{
					if (colliders[i] != null && colliders[i].isTrigger == false)
					{
						agent.Collider = colliders[i];
						return;
					}
				}
			}
		}
		
		public override void UpdateFromAvatar(Agent agent, float deltaTime)
		{
			if (!initialized)
			{
				Init(agent, deltaTime);
			}
			
			if (agent.Avatar == null)
			{
				return;
			}

			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.MoveController )
				agent.Kinematic.Position = agent.Avatar.transform.position;
			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.LookController )
				agent.Kinematic.Orientation = agent.Avatar.transform.rotation.eulerAngles;
		}
		
		public override void CalculatePhysics(Agent agent, float deltaTime)
		{
	        agent.Kinematic.Update(deltaTime);
		}
		
		public override void ApplyPhysicsToAvatar(Agent agent, float deltaTime)
		{
			if (agent.Avatar == null)
			{
				return;
			}
			ApplyMoveLook(agent, deltaTime);
			ApplyAnimation(agent, deltaTime);
		}
		
		protected void ApplyMoveLook(Agent agent, float deltaTime)
		{
			// Kinematic state is written straight into the transform, so the avatar is placed
			// without any collision step.
			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.MoveController )
				agent.Avatar.transform.position = agent.Kinematic.Position;
			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.LookController )
				agent.Avatar.transform.rotation = Quaternion.Euler(agent.Kinematic.Orientation);
		}
	
		protected void ApplyAnimation(Agent agent, float deltaTime)
		{
			// Skipped when no override clip is stored, when its base speed is zero or less, or
			// when the object has no Animation component.
			if(currentAnimationState != null && currentAnimationState.animationBaseSpeed > 0 && animation != null)
			{
				animation[currentAnimationState.animationState].normalizedSpeed = agent.Kinematic.Speed / currentAnimationState.animationBaseSpeed;
			}
		}
		
		public virtual void HandleAIAnimationStateTransition(AnimationParams animparams)
		{
			AnimationRequestHandler.AIAnimationStateTransition(gameObject, animparams);
		}
		
		public virtual void AIRequest_StopAnimation()
		{
			if (animation == null)
			{
				return;
			}
			animation.Stop();
		}
		
		public virtual void HandleAIAnimationStateMovementOverride(AnimationParams animparams)
		{
			currentAnimationState = AnimationRequestHandler.AIAnimationStateTransition(gameObject, animparams);
		}
	}
}
