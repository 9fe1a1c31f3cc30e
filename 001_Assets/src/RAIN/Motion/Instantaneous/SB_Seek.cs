using UnityEngine;
using RAIN.Core;

// *******************************************************************************
// This is based on the instantaneous steering behavior for Seek, so it produces
// the necessary change in velocity instantly, rather than as a result of some force
// that then results in acceleration.
// *******************************************************************************

namespace RAIN.Motion.Instantaneous
{
	public class SB_Seek : SteeringBehavior
	{
		public SB_Seek()
		{
		}
		
		/// <summary>
		/// Always full MaxSpeed toward the target, with no slowing near it. When the positions
		/// coincide, the normalized direction is zero and so is the velocity.
		/// </summary>
		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			Steering result = new Steering();
			Vector3 direction;
			direction = target.Position - agent.Position;
			result.Velocity = direction.normalized * agent.MaxSpeed;
			
			return result;
		}
	}
}
