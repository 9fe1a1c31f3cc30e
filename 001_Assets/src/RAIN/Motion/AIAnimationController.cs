using System;
using RAIN.Core;
using RAIN.Animation;
using UnityEngine;
using RAIN.Motion;

namespace RAIN.Motion
{
	/// <summary>
	/// This motion controller is designed to take the 
	/// current translations and rotations and automatically match them with animations.
	/// </summary>
	[AddComponentMenu("RAIN/Controllers/AIAnimationController")]
	[Serializable]
	public class AIAnimationController : AvatarController, IAnimationRequestHandler
	{
		/// <summary>
		/// This internal class describes a mapping between physics satisfying a motion 
		/// with an animation state.
		/// </summary>
		[Serializable]
		public class AnimationMap
		{
			/// <summary>
			/// Animation State to play (USE EXACT STRING MATCH)
			/// </summary>
			public string animationState = null;
			/// <summary>
			/// The layer to fade in.
			/// </summary>
			public int layer = 0;
			/// <summary>
			/// Sets the wrap mode for the animation.
			/// </summary>
			public WrapMode wrapMode = WrapMode.Default;
			/// <summary>
			/// If true, the speed will be matched with the RotationY, otherwise it will
			/// match with the Speed.
			/// </summary>
			public bool isTurning = false;
			/// <summary>
			/// The base speed for correcting the animation speed.
			/// </summary>
			public float baseSpeed;
			/// <summary>
			/// The minimum speed for the animation map's execution.
			/// </summary>
			public float minSpeed;
			/// <summary>
			/// The maximum speed for the animation map's execution.
			/// </summary>
			public float maxSpeed;
			/// <summary>
			/// The minimum RotationY for the animation map's execution.
			/// </summary>
			public float minRotate;
			/// <summary>
			/// The maximum RotationY for the animation map's execution.
			/// </summary>
			public float maxRotate;
		}

		/// <summary>
		/// An array of physics to animation mappings.  The AI will look for
		/// the first mapping that matches the speed and rotation
		/// of the agent.  Any that do not match are ignored.
		/// </summary>
		[UnityEngine.SerializeField]
		public AnimationMap[] animationMap = new AnimationMap[0];

		// stores the AIAnimationExtender that goes with this Controller
		private AIAnimationExtender _aiAnimationExtender;

		// stores the CharacterController we're updating
		private CharacterController _characterController;

		// trigger to set animation state on plain movement overrides
		private AnimationParams _movementOverrideAnimParams;
		
		// current index in animation map
		private int _currentAnimationIndex = -1;

		/// <summary>
		/// Caches the CharacterController and AIAnimationExtender from this GameObject. The other
		/// methods use both without null checks, so both components must be present before any
		/// update runs. An index of -1 means no map entry matched.
		/// </summary>
		public void Start()
		{
			this._characterController = gameObject.GetComponent<CharacterController>();
			this._aiAnimationExtender = gameObject.GetComponent<AIAnimationExtender>();
			_currentAnimationIndex = -1;
		}
		
		/// <summary>
		/// See the IAnimationRequestHandler for a description of this
		/// inherited method.
		/// </summary>
		/// <param name="animparams"></param>
		public virtual void HandleAIAnimationStateTransition(AnimationParams animparams)
		{
			// A null request is ignored and the current animation keeps playing.
			if (animparams != null)
			{
				this._aiAnimationExtender.SetAnimationState(animparams);
			}
		}

		/// <summary>
		/// See the IAnimationRequestHandler for a description of this
		/// inherited method.
		/// </summary>
		public virtual void AIRequest_StopAnimation()
		{
		}

		/// <summary>
		/// See the IAnimationRequestHandler for a description of this
		/// inherited method.
		/// </summary>
		public virtual void HandleAIAnimationStateMovementOverride(AnimationParams animparams)
		{
			// reset animation map
			_currentAnimationIndex = -1;

			// An empty or whitespace-only state name ends the override, which lets
			// DoAnimationMapEffects match the map again on the next frame. The index is already
			// -1, so speed correction stays off until an entry matches.
			if (animparams.animationState == null || animparams.animationState.Trim().Length == 0)
			{
				_movementOverrideAnimParams = null;
				return;
			}
			else
			{
				// Stores the override as a new AnimationParams. While this field is non-null, map
				// matching is skipped every frame.
				_movementOverrideAnimParams = new AnimationParams( animparams );
				// do the animation update.
				HandleAIAnimationStateTransition( _movementOverrideAnimParams );
			}
		}

		/// <summary>
		/// The avatar transform is the source of truth: the kinematic is refreshed from it before
		/// physics is calculated.
		/// </summary>
		public override void UpdateFromAvatar(Agent agent, float deltaTime)
		{
			// position
			agent.Kinematic.Position = gameObject.transform.position;
			// rotation
			agent.Kinematic.Orientation = gameObject.transform.rotation.eulerAngles;

			// collider
			agent.Collider = _characterController.collider;
		}

		public override void CalculatePhysics(Agent agent, float deltaTime)
		{
			// update the agent's kinematics
			agent.Kinematic.Update(deltaTime);			
		}

		/// <summary>
		/// Order matters here. Map matching runs first, so the index is current for this frame's
		/// speed correction. The speed is set before DoAnimate advances the animation, and the
		/// motion results are read only after that.
		/// </summary>
		public override void ApplyPhysicsToAvatar(Agent agent, float deltaTime)
		{
			this.DoAnimationMapEffects(agent, deltaTime);

			// take the kinematic changes and transpose them for
			// the motion controller's object
			float oldBaseSpeed;
			// A negative index means no map entry is active, so playback speed is left as it is
			// and only the rotation is forced.
			if (_currentAnimationIndex >= 0)
			{
				oldBaseSpeed = 1.0f;

				// first process any custom animations
				if (_movementOverrideAnimParams != null)
				{
					// grab the AnimationParams.animationBaseSpeed value
					oldBaseSpeed = _movementOverrideAnimParams.animationBaseSpeed;
				}
				// not doing a custom animation, so grab the base speed
				// from the animation map
				else
				{
					// grab the base speed for this animation
					oldBaseSpeed = Mathf.Abs(this.animationMap[_currentAnimationIndex].baseSpeed);
				}

				// not turning, so match the animation to the speed
				if (!this.animationMap[_currentAnimationIndex].isTurning)
				{
					// force the rotation.degree value to exact
					agent.Avatar.transform.rotation = Quaternion.Euler(agent.Kinematic.Orientation);

					// now correct the animation speed by how much we've exceeded the baseSpeed
					// at least we don't have to worry about which layers we are playing at this point
					if( !Mathf.Approximately(oldBaseSpeed, 0.0f))
					{
						// Playback rate is agent speed over base speed. For example, speed 3 with
						// baseSpeed 1.5 plays at 2.0. The guard above prevents dividing by a
						// near-zero base speed.
						this._aiAnimationExtender.SetAnimationSpeed(this.animationMap[_currentAnimationIndex].animationState, agent.Kinematic.Speed / oldBaseSpeed);
					}
				}
				// correct rotation instead
				else
				{
					// force the rotation.degree value to exact
					agent.Avatar.transform.rotation = Quaternion.Euler(agent.Kinematic.Orientation);

					// now correct the animation speed by how much we've exceeded the baseSpeed
					// at least we don't have to worry about which layers we are playing at this point
					if( !Mathf.Approximately(oldBaseSpeed, 0.0f))
					{
						// Turning entries scale playback by the turn rate instead. For example,
						// |RotationY| 90 with baseSpeed 45 plays at 2.0. The absolute value makes
						// left and right turns both play forward.
						this._aiAnimationExtender.SetAnimationSpeed(this.animationMap[_currentAnimationIndex].animationState, Mathf.Abs(agent.Kinematic.Rotation.y) / oldBaseSpeed);
					}
				}
			}
			else
			{
				// force the rotation.degree value to exact
				agent.Avatar.transform.rotation = Quaternion.Euler(agent.Kinematic.Orientation);
			}

			// advance animation
			this._aiAnimationExtender.DoAnimate(deltaTime);

			Vector3 positionUpdate;
			Vector3 rotationUpdate;
			// Only the translation is applied below. Facing already comes from the kinematic
			// orientation set above.
			this._aiAnimationExtender.GetMotionResults(out positionUpdate, out rotationUpdate);

			// apply changes
            _characterController.SimpleMove(positionUpdate);
		}

		/// <summary>
		/// Finds the first animation mapping that matches the agent's speed and rotation and plays it.
		/// </summary>
		private void DoAnimationMapEffects(Agent agent, float deltaTime)
		{
			// stop if we have no animation map
			if (this.animationMap == null)
			{
				// With no map, no animation request is made this frame.
				return;
			}
			
			// if we're doing custom things, quit out
			if (this._movementOverrideAnimParams != null)
			{
				// While an override is active, the map is not consulted and the index keeps the -1
				// set by the override handler.
				return;
			}

			// update low level animation mapping
			int highestIndex = -1;
			float agentRotY = agent.Kinematic.Rotation.y;
			float agentSpeed = agent.Kinematic.Speed;
			// The first entry that matches wins, so entries must be ordered by priority. Speed and
			// rotation ranges are inclusive at both ends, and null entries are skipped.
			for(int i = 0; i < this.animationMap.Length; i++ )
			{
				if (this.animationMap[i] != null && 
					agentSpeed >= this.animationMap[i].minSpeed &&
					agentSpeed <= this.animationMap[i].maxSpeed &&
					agentRotY >= this.animationMap[i].minRotate &&
					agentRotY <= this.animationMap[i].maxRotate)
				{
					highestIndex = i;
					// break out - don't need to keep processing
					break;
				}
			}
			
			if (highestIndex >=0)
			{
				AIAnimationController.AnimationMap currentAnimationMap = this.animationMap[highestIndex];
				AnimationParams overrideAnimParams = new AnimationParams(currentAnimationMap.animationState,
																	AnimationPlayRequest.CROSSFADE,
																	currentAnimationMap.baseSpeed,
																	currentAnimationMap.layer,
																	currentAnimationMap.wrapMode,
																	0.0f);
				// The crossfade is requested on every frame an entry matches, not only when the
				// match changes.
				this.HandleAIAnimationStateTransition(overrideAnimParams);
			}
			// Set to -1 when nothing matched, which turns off speed correction in
			// ApplyPhysicsToAvatar.
			this._currentAnimationIndex = highestIndex;
		}
	}
}
