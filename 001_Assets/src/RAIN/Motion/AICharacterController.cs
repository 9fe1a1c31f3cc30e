/*
 * Moves an avatar through its Unity CharacterController: each tick the transform is copied into
 * the agent's kinematic state, that state is advanced, and the velocity is handed back to the
 * CharacterController so collisions shape the motion. Start must run before UpdateFromAvatar,
 * which reads the cached controller's collider.
 */
using UnityEngine;
using RAIN.Core;
using RAIN.Animation;

// *******************************************************************************
// A CharacterController version of the AIKinematicController
// *******************************************************************************

namespace RAIN.Motion
{
	[AddComponentMenu("RAIN/Controllers/AICharacterController")]
	[RequireComponent(typeof(CharacterController))]
	public class AICharacterController : AvatarController
	{
		CharacterController cc;
		AnimationParams currentanimparams;
	
		public AICharacterController()
		{
		}
		
		public void Start()
		{
			cc = gameObject.GetComponent<CharacterController>();
		}
		
		public override void UpdateFromAvatar(Agent agent, float deltaTime)
		{
			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.MoveController )
				agent.Kinematic.Position = gameObject.transform.position;
			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.LookController )
				agent.Kinematic.Orientation = gameObject.transform.rotation.eulerAngles;
			agent.Collider = cc.collider;
		}
		
		public override void CalculatePhysics(Agent agent, float deltaTime)
		{
	        agent.Kinematic.Update(deltaTime);
		}
		
		public override void ApplyPhysicsToAvatar(Agent agent, float deltaTime)
		{
			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.MoveController )
				cc.SimpleMove(agent.Kinematic.Velocity);
			if( controllerType == enumControllerType.MoveLookController || controllerType == enumControllerType.LookController )
				agent.Avatar.transform.rotation = Quaternion.Euler(agent.Kinematic.Orientation);
			// Speed 3 over animationBaseSpeed 1.5 plays the clip at normalized speed 2; a base of
			// zero or less is skipped to avoid dividing by it.
			if( currentanimparams != null && currentanimparams.animationBaseSpeed > 0f)
				animation[currentanimparams.animationState].normalizedSpeed = agent.Kinematic.Speed / currentanimparams.animationBaseSpeed;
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
			// The returned parameters are kept so later ticks can match the clip rate to the
			// agent's speed.
			currentanimparams = AnimationRequestHandler.AIAnimationStateTransition(gameObject, animparams);
		}
	}
}
