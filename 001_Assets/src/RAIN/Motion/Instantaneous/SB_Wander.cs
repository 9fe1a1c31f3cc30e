namespace RAIN.Motion.Instantaneous
{
	using System;
	using RAIN.Core;
	using UnityEngine;

	public class SB_Wander : SteeringBehavior
	{
		private float _floatingDistance;	// Distance ahead of the character.
		private float _floatingRadius;		// Radius of the circle - will be this radius added to the floatingDistance
		private float _maxSlideDegrees;		// Maximum amount of randomized change per update in the "current" target.
		private float _currentPhi = 0.0f;	// Internal.  The last used Phi from the triangle functions.
		private SteeringBehavior _move;
		private SteeringBehavior _look;
		
		public SB_Wander(float floatingDistance, float floatingRadius, float maxSlideDegrees, SteeringBehavior move, SteeringBehavior look)
		{
			_floatingDistance = floatingDistance;
			_floatingRadius = floatingRadius;
			_maxSlideDegrees = maxSlideDegrees;
			_move = move;
			_look = look;
		}
		
		public override Steering Steer(Kinematic agent)
		{
			if (_floatingRadius <= 0)
			{
				return(Steering.Zero);
			}
		
			// Modify the Wander Angle.
			_currentPhi = _currentPhi + _maxSlideDegrees - 2.0f * MathUtils.RandomFloat() * _maxSlideDegrees;
			_currentPhi = MathUtils.WrapAngle(_currentPhi);
			
			Vector3 targetPosition = new Vector3(agent.Velocity.x, 0, agent.Velocity.z);
			
			if (targetPosition.magnitude > 0)
			{
				targetPosition.Normalize();						// Vector that follows the character.
			}
			else
			{
				targetPosition = new Vector3((float) -Math.Sin(agent.Rotation.y), 0, (float) -Math.Cos(agent.Rotation.y));
				targetPosition.Normalize();						// Vector that follows the character.
			}
			Vector3 targetPerp = new Vector3(-targetPosition.z, 0, targetPosition.x);		// Vector that is perpendicular.
			
			targetPosition = targetPosition * this._floatingDistance;
			targetPerp = targetPerp * ((float) -Math.Sin(_currentPhi * Mathf.Deg2Rad)) * _floatingRadius;
			
			Steering s = new Steering();
			
			Vector3 combined = targetPosition + targetPerp;
			combined.Normalize();
			
			Kinematic target = new Kinematic();
			target.Position = agent.Position + (combined * agent.MaxSpeed);
			
			if (this._move != null)
			{
				s.Velocity = this._move.Steer(agent, target).Velocity;
			}
			if (this._look != null)
			{
				s.AngularVelocity = this._look.Steer(agent, target).AngularVelocity;
			}
			
			return(s);
		}
		
		
	}
}
