using UnityEngine;
using System;
using RAIN.Core;

// *******************************************************************************
// This is based on the instantaneous steering behavior for Arrive, so it produces
// the necessary change in velocity instantly, rather than as a result of some force
// that then results in acceleration.
// *******************************************************************************

namespace RAIN.Motion.Instantaneous
{
	public class SB_Arrive : SteeringBehavior
	{
		private float m_TimeToTarget;
		private float m_SlowRadius;
		private float m_CloseEnoughRadius;
		private SB_Seek m_Seek;
		
		public SB_Arrive(float timeToTarget, float slowRadius, float closeEnoughRadius)
		{
			m_Seek = new SB_Seek();
			m_TimeToTarget = timeToTarget;
			m_SlowRadius = slowRadius;
			m_CloseEnoughRadius = closeEnoughRadius;
		}

		/// <summary>
		/// Each axis is handled separately. An axis within closeEnoughRadius is zeroed and the rest
		/// keep moving. For example, offset (4, 0, 0.05) with time 2 and radius 0.1 gives (2, 0,
		/// 0).
		/// </summary>
		public override Steering Steer(Kinematic agent, Kinematic target)
		{	
			Vector3 direction = target.Position - agent.Position;
			float distance = direction.magnitude;
			
			// A timeToTarget of 0 or less falls back to full-speed Seek, which also avoids
			// dividing by zero below.
			if (m_TimeToTarget <= 0f)
				return m_Seek.Steer(agent, target);

			Vector3 speed = new Vector3();
			if (Math.Abs(direction.x) <= m_CloseEnoughRadius)
				speed.x = 0f;
			else 
				speed.x = (float)(direction.x / m_TimeToTarget);

			if (Math.Abs(direction.y) <= m_CloseEnoughRadius)
				speed.y = 0f;
			else 
				speed.y = (float)(direction.y / m_TimeToTarget);

			if (Math.Abs(direction.z) <= m_CloseEnoughRadius)
				speed.z = 0f;
			else 
				speed.z = (float)(direction.z / m_TimeToTarget);
			
			Steering result = new Steering();
			result.Velocity = speed;  
			return result;
		}
	}
}
