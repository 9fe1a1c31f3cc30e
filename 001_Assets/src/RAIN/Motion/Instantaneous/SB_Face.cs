using UnityEngine;
using RAIN.Core;

// *******************************************************************************
// This is based on the instantaneous steering behavior for Face, so it produces
// the necessary change in velocity instantly, rather than as a result of some force
// that then results in turning.
// *******************************************************************************

namespace RAIN.Motion.Instantaneous
{
	public class SB_Face : SteeringBehavior
	{
		SB_Align m_AlignSeek;

		public SB_Face(float timeToTarget, float slowRadius, float closeEnoughRadius)
		{
			m_AlignSeek = new SB_Align(timeToTarget, slowRadius, closeEnoughRadius);
		}
		
		/// <summary>
		/// Turns toward the target's position rather than matching the target's own orientation.
		/// </summary>
		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			// When the positions coincide there is no direction to face.
			if (Mathf.Approximately((target.Position - agent.Position).magnitude,0f))
			{
				return new Steering();
			}
			
			Kinematic t = new Kinematic(target);
			
			t.Orientation = MathUtils.GetLookAtVector(agent, target);   // face direction of the target

			return m_AlignSeek.Steer(agent, t);
		}
	}
}
