/*
 * Keeps an agent and its avatar in step by direct transform copies: each tick the avatar's
 * position and rotation are read into the agent's kinematic state, the state is advanced, and the
 * result is written straight back to the transform. On the first tick with an avatar, the agent's
 * collider is chosen from the avatar's components. A stored movement-override animation has its
 * playback rate scaled to the agent's speed.
 */
using UnityEngine;
using RAIN.Core;
using RAIN.Animation;

// *******************************************************************************
// This controller pulls and pushes the agent between controlling and being controlled
// by the associated avatar.  As such, it is important to make sure that the colliders
// of the avatar match its size and shape - otherwise weird things can happen from
// time to time.
// *******************************************************************************

namespace RAIN.Motion
{
	[AddComponentMenu("RAIN/Controllers/AIKinematicController")]
	public class AIKinematicController : AvatarController, IAnimationRequestHandler
	{
		private AnimationParams currentAnimationState;
		
		/// <summary>
		/// True until the first UpdateFromAvatar with an avatar, which clears it and calls Init, so
		/// the collider search runs once.
		/// </summary>
		private bool initialized = true;
		
		public AIKinematicController()
		{
		}
		
		public void Init(Agent agent, float deltaTime)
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
						// Only the first non-trigger collider is used; if there is none,
						// agent.Collider is left as it was.
						break;
					}
				}
			}
		}
		
		public override void UpdateFromAvatar(Agent agent, float deltaTime)
		{
			if (agent.Avatar == null)
			{
				return;
			}

			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.MoveController )
				agent.Kinematic.Position = agent.Avatar.transform.position;
			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.LookController )
				agent.Kinematic.Orientation = agent.Avatar.transform.rotation.eulerAngles;
			// Init runs after the first pull from the transform and only once the avatar is known
			// to exist, because it reads the avatar's colliders.
			if (initialized)
			{
				initialized = false;
				Init(agent, deltaTime);
			}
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
			
			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.MoveController )
				agent.Avatar.transform.position = agent.Kinematic.Position;
			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.LookController )
				agent.Avatar.transform.rotation = Quaternion.Euler(agent.Kinematic.Orientation);

			if(currentAnimationState != null && currentAnimationState.animationBaseSpeed > 0)
			{
				// Example: Speed 4 over animationBaseSpeed 2 gives normalized speed 2, so the clip
				// plays twice as fast.
				animation[currentAnimationState.animationState].normalizedSpeed = agent.Kinematic.Speed / currentAnimationState.animationBaseSpeed;
			}
		}
		
		public virtual void HandleAIAnimationStateTransition(AnimationParams animparams)
		{
			AnimationRequestHandler.AIAnimationStateTransition(gameObject, animparams);
		}
		
		public virtual void AIRequest_StopAnimation()
		{
			gameObject.animation.Stop();
		}
		
		public virtual void HandleAIAnimationStateMovementOverride(AnimationParams animparams)
		{
			currentAnimationState = AnimationRequestHandler.AIAnimationStateTransition(gameObject, animparams);
		}
	}
}
