namespace RAIN.Motion.Instantaneous
{
	using UnityEngine;
	using RAIN.Core;
	
	// These functions alone won't directly give accurate results, given that they use
	// a straight normalization to set speeds.  The results need to be integrated first,
	// for the sake of setting maximums.
	
	public static class SimpleSteering
	{
		// Linear means in this case only: 
		// 1) no variability in the max speed.
		// 2) the path is a straight line from "from" to "to."
		public static Vector3 Steer(Vector3 from, Vector3 to, float maxSpeed, float closeEnoughDistance, float deltaTime)
		{
			// We have to move from the "from" to the "to" var.
			Vector3 directionOfMove = to - from;
			
			// Figure out whether we are there already.
			float magnitude = directionOfMove.magnitude;
			
			// Inside closeEnoughDistance the result is zero velocity, so the caller sees arrival.
			if (magnitude < closeEnoughDistance)
			{
				// The "default" steering is to stop.
				return(new Vector3(0,0,0));
			}
			
			// Check here to see if we can get all the way home in this step.
			if (deltaTime > 0 && magnitude <= maxSpeed * deltaTime)
			{
				//It does.  This isn't the correct way to do it tho - we don't really want the "Steering" interface
				// to adjust due to the time.  The main parent class does all that math.
				return directionOfMove / deltaTime;  
			}
			
			// If we aren't there, we have to move in the heading towards the "to" var, by
			// maxSpeed, assuming that the caller is good enough to check it by frame rate, etc.
			// This means setting speed based on the frame time!
			return directionOfMove.normalized * maxSpeed;
		}
		
		public static Vector3 Face(Vector3 fromPosition, Vector3 toPosition, Vector3 fromDirection, float maxRotation, float closeEnoughAngle, float deltaTime)
		{
			Vector3 toDirection = MathUtils.GetLookAtVector(fromPosition, toPosition, fromDirection.z);			
			return Align(fromDirection, toDirection, maxRotation, closeEnoughAngle, deltaTime);
		}

		/// <summary>
		/// Each axis is handled on its own. Axes within closeEnoughAngle give 0; the others give an
		/// angular rate per second, not an angle.
		/// </summary>
		public static Vector3 Align(Vector3 fromDirection, Vector3 toDirection, float maxRotation, float closeEnoughAngle, float deltaTime)
		{
			Vector3 change = toDirection - fromDirection;
			
			// Always try to rotate on the smaller angle.  That is, choose if we should go -10, or +350.
			change = MathUtils.WrapAngles(change);
			
			Vector3 result;
			result = new Vector3(0,0,0);
			
			// If we can get there all the way with our given max rotation this frame, do it.
			// If we can't, rotate at the max rotation.
			
			float totalRotationThisFrame = maxRotation * deltaTime;
			//as usual, X first.
			float roundedMagnitude = Mathf.Abs(change.x);
			if (roundedMagnitude > closeEnoughAngle)
			{
				if (deltaTime > 0 && roundedMagnitude <= totalRotationThisFrame)
				{
					result.x = change.x / deltaTime;
				}
				else
				{
					result.x = maxRotation * Mathf.Sign(change.x);
				}
			}

			// Now Y
			roundedMagnitude = Mathf.Abs(change.y);
			if (roundedMagnitude > closeEnoughAngle)
			{
				if (deltaTime > 0 && roundedMagnitude <= totalRotationThisFrame)
				{
					result.y = change.y / deltaTime;
				}
				else
				{
					result.y = maxRotation * Mathf.Sign(change.y);
				}
			}
			
			
			// Now Z
			roundedMagnitude = Mathf.Abs(change.z);
			if (roundedMagnitude > closeEnoughAngle)
			{
				if (deltaTime > 0 && roundedMagnitude <= totalRotationThisFrame)
				{
					result.z = change.z / deltaTime;
				}
				else
				{
					result.z = maxRotation * Mathf.Sign(change.z);
				}
			}
						
			return(result);
		}
		
		// This does NOT require that it be called every update, thankfully.
		public static bool DoDirectMovement(Agent agent, 
			Kinematic moveTarget,
			float closeEnoughDistance,
			float closeEnoughRadius,
			float faceBeforeMoveAngle, 
			bool allow3DMovement,
			bool allow3DRotation,
			float deltaTime)
		{
			Vector3 flatTarget = moveTarget.Position;
			flatTarget.y = agent.Kinematic.Position.y;
			Vector3 difference;
			float angle = 0;
			float distance = 0;
			
			// Distance and angle are measured in full 3D only when 3D rotation is allowed;
			// otherwise on the agent's horizontal plane, whatever allow3DMovement says.
			if (allow3DRotation)
			{
				difference = moveTarget.Position - agent.Kinematic.Position;
				distance = difference.magnitude;
				angle = Mathf.Abs(MathUtils.WrapAngle(Vector3.Angle(agent.Avatar.transform.forward, difference)));
			}
			else
			{
				difference = flatTarget - agent.Kinematic.Position;
				distance = difference.magnitude;
				angle = Mathf.Abs(MathUtils.WrapAngle(Vector3.Angle(agent.Avatar.transform.forward, difference)));
			}
			// Flattening is applied to a new Kinematic built from moveTarget, not to moveTarget
			// itself.
			Kinematic target = new Kinematic(moveTarget);
			
			if (!allow3DMovement)
			{
				target.Position = flatTarget;
			}
									
			Vector3 moveVelocity = Vector3.zero;
			if (distance > closeEnoughDistance)
			{
				// Go towards it.
				// Only do that if we aren't facing the wrong way, tho!
				if (angle <= faceBeforeMoveAngle)
				{
					moveVelocity = SimpleSteering.Steer(agent.Kinematic.Position, target.Position, agent.Kinematic.MaxSpeed, closeEnoughDistance, deltaTime);
				}
			}
			else
			{
				// Now be sure that we are facing the right direction.
				if (angle < closeEnoughRadius)
				{
					// It's all good.
					return(true);
				}
			}
			Vector3 rotVelocity = Vector3.zero;
			
			// Now, go ahead and do the "facing" regardless.
			rotVelocity = SimpleSteering.Face(agent.Kinematic.Position, 
				                      target.Position, 
				                      agent.Kinematic.Orientation, 
				                      agent.Kinematic.MaxRotationRate,
				                      closeEnoughRadius, 
				                      deltaTime);

			// Without 3D rotation only the y (yaw) rate survives.
			if (!allow3DRotation)
			{
				rotVelocity.x = 0;
				rotVelocity.z = 0;
			}
			
			agent.Kinematic.AddVelocity(moveVelocity, rotVelocity, false);
			return(false);
		}
	}
}
