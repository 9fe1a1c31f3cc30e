using UnityEngine;
using RAIN.Core;

// *******************************************************************************
// This is based on the instantaneous steering behavior for LookWhereYoureGoing, so it produces
// the necessary change in velocity instantly, rather than as a result of some force
// that then results in turning.
// *******************************************************************************

namespace RAIN.Motion.Instantaneous
{
	public class SB_LookWhereYoureGoing : SteeringBehavior
	{
		private SB_Face m_FaceSeek;
		private float MinVelocity;
		
		public SB_LookWhereYoureGoing(float min_velocity, float alignTimeToTarget, float alignSlowRadius, float alignCloseEnoughRadius)
		{
			MinVelocity = min_velocity;
			m_FaceSeek = new SB_Face(alignTimeToTarget, alignSlowRadius, alignCloseEnoughRadius);
		}
		
		/// <summary>
		/// Faces a point one unit ahead along the velocity. The one-unit offset keeps that point
		/// away from the agent, so SB_Face's coincident-position check does not fire.
		/// </summary>
		public override Steering Steer(Kinematic agent)
		{
			Kinematic fakeTarget;
			
			Vector3 myvel = agent.Velocity;
			// At or below MinVelocity an empty Steering is returned and orientation is left as is.
			if (myvel.magnitude > MinVelocity)
			{
				fakeTarget = new Kinematic();
				fakeTarget.Position = agent.Position + agent.Velocity.normalized;
	
				return m_FaceSeek.Steer(agent, fakeTarget);
			}
			
			Steering nullResult = new Steering();
			
			return nullResult;
		}
	}
}
