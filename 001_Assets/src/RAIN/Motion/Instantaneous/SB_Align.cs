using UnityEngine;
using RAIN.Core;

// *******************************************************************************
// This is based on the instantaneous steering behavior for Align, so it produces
// the necessary change in velocity instantly, rather than as a result of some force
// that then results in turning.
// *******************************************************************************

namespace RAIN.Motion.Instantaneous
{
	public class SB_Align : SteeringBehavior
	{
		private float m_TimeToTarget;
		private float m_CloseEnoughRadius;
		private float m_SlowRadius;
		
		public SB_Align(float timeToTarget, float slowRadius, float closeEnoughRadius)
		{
			m_TimeToTarget = timeToTarget;
			m_CloseEnoughRadius = closeEnoughRadius;
			m_SlowRadius = slowRadius;
		}
		
		/// <summary>
		/// Gives the turn rate for one axis. Inside closeEnoughRadius it returns 0 to force a stop.
		/// Outside slowRadius, or when timeToTarget &lt;= 0, it turns at MaxRotationRate toward the
		/// target. In between it returns distance / timeToTarget, so 30 left with time 0.5 gives
		/// 60.
		/// </summary>
		protected float CalculateSpeed(Kinematic agent, float distance)
		{
			float ad = Mathf.Abs(distance);
			if (ad <= m_CloseEnoughRadius)
				return 0;  // instead of just empty here to force the agent to stop
			// A timeToTarget of 0 or less takes this branch, so the division below never sees
			// zero.
			if (m_TimeToTarget <= 0 || ad > m_SlowRadius)
				return agent.MaxRotationRate * Mathf.Sign(distance);
			else 
				return (float)(distance / m_TimeToTarget);
		}

		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			// note that the movement is decided solely by the orientation of the character
			// because the "velocity" vector2 of a turning character goes in an arc
			Vector3 rotation = target.Orientation - agent.Orientation;
			rotation = MathUtils.WrapAngles(rotation);   // so we take the short way around

			// Each axis settles on its own, so one axis can stop while another still turns.
			Vector3 speed = new Vector3();
			speed.x = CalculateSpeed(agent, rotation.x);
			speed.y = CalculateSpeed(agent, rotation.y);
			speed.z = CalculateSpeed(agent, rotation.z);
			Steering result = new Steering();
			result.AngularVelocity = speed;
			
			return result;
		}
	}
}
