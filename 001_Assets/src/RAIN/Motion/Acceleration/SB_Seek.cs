namespace RAIN.Motion.Acceleration
{
	using System;
    using RAIN.Core;
    using UnityEngine;

	/// <summary>
	/// Steers the character towards the target.  Specifically, this moves the character as fast as possible
	/// towards the target.
	/// </summary>
    public class SB_Seek : SteeringBehavior
    {

        public SB_Seek()
        {
        }

		/// <summary>
		/// Steers the character towards the target.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="target">the objective being targeted</param>
		/// <returns>the calculated acceleration vector and the angular acceleration vector in a pair</returns>
        public override Steering Steer(Kinematic agent, Kinematic target)
        {
            Steering steeringupdate = new Steering();

            Vector3 direction = target.Position - agent.Position;
            // Coincident positions normalize to zero and give no acceleration. Otherwise the agent
            // always accelerates at full MaxAcceleration, with no slowing near the target.
            direction.Normalize();

            steeringupdate.Acceleration = direction * agent.MaxAcceleration;

            return steeringupdate;
        }
    }
}
