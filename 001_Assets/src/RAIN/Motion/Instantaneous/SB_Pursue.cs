using UnityEngine;
using RAIN.Core;

// *******************************************************************************
// This is based on the instantaneous steering behavior for Pursue, so it produces
// the necessary change in velocity instantly, rather than as a result of some force
// that then results in acceleration.
// *******************************************************************************

namespace RAIN.Motion.Instantaneous
{
	public class SB_Pursue : SteeringBehavior
	{
		float m_SlowRadius;
		float m_TimeToTarget;
		
		SB_Arrive m_ArriveSeek;
		
		public SB_Pursue(float timeToTarget, float slowRadius, float closeEnoughRadius)
		{
			m_SlowRadius = slowRadius;
			m_TimeToTarget = timeToTarget;
			m_ArriveSeek = new SB_Arrive(timeToTarget, slowRadius, closeEnoughRadius);
		}

		/// <summary>
		/// Inside slowRadius it arrives at the target itself. Farther out it aims where the target
		/// will be after timeToTarget. For example, velocity (2, 0, 0) with time 1.5 aims 3 units
		/// ahead.
		/// </summary>
		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			Vector3 direction = target.Position - agent.Position;
			float result = direction.magnitude;
			
			if (result <= m_SlowRadius)
				return m_ArriveSeek.Steer(agent, target);
			
			Kinematic fakeTarget = new Kinematic();
			fakeTarget.Position = target.Position + target.Velocity * m_TimeToTarget;

			return m_ArriveSeek.Steer(agent, fakeTarget);
		}
	}
}
