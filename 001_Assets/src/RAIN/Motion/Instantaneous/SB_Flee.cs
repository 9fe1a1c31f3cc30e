using UnityEngine;
using RAIN.Core;

// *******************************************************************************
// This is based on the instantaneous steering behavior for Flee, so it produces
// the necessary change in velocity instantly, rather than as a result of some force
// that then results in acceleration.
// *******************************************************************************

namespace RAIN.Motion.Instantaneous
{
	public class SB_Flee : SteeringBehavior
	{
		SB_Seek m_SeekSeek;
		
		public SB_Flee()
		{
			m_SeekSeek = new SB_Seek();
		}
		
		/// <summary>
		/// Runs directly away at MaxSpeed. When the positions coincide, the seek direction is zero
		/// and so is the result.
		/// </summary>
		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			Steering seek = m_SeekSeek.Steer(agent, target);
			
			seek.Velocity = MathUtils.NegateVector(seek.Velocity);    // negate for the opposite
			
			return seek;
		}
	}
}
