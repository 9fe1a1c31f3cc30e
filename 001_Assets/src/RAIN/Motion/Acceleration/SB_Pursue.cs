namespace RAIN.Motion.Acceleration
{
	using System.Linq;
    using RAIN.Core;
    using UnityEngine;

	/// <summary>
	/// Steers the character towards the projected target position using predictive calculations
	/// applied to the target's velocity.
	/// </summary>
    public class SB_Pursue : SteeringBehavior
    {
        // constructor helper variables
        private readonly float slowRadius;
        private readonly float timeToTarget;
        private readonly SB_Arrive _sb_arrive;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="timeToTarget">the time to moving towards the target to release breaks</param>
		/// <param name="slowRadius">the radius to apply breaks</param>
		/// <param name="closeEnoughRadius">the radius to determine reaching target position</param>
        public SB_Pursue(float timeToTarget, float slowRadius, float closeEnoughRadius)
        {
            this.slowRadius = slowRadius;
            this.timeToTarget = timeToTarget;
            this._sb_arrive = new SB_Arrive(timeToTarget, slowRadius, closeEnoughRadius);
        }

		/// <summary>
		/// Steers the target using a predictive approach.  Calculates is the target's position
		/// in the future based on time derivitives from the agent's position and pursues that
		/// position instead.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="target">the objective being targeted</param>
		/// <returns>the calculated acceleration vector and the angular acceleration vector in a pair</returns>
        public override Steering Steer(Kinematic agent, Kinematic target)
        {
            Vector3 dir_vect = target.Position - agent.Position;
            float distance = dir_vect.magnitude;

            // Inside the slow radius the agent arrives at the real position, so prediction cannot
            // overshoot a nearby target.
            if (distance <= slowRadius)
            {
                return this._sb_arrive.Steer(agent, target);
            }

            Kinematic kinematic = new Kinematic();
            // The lookahead uses a fixed time, not one based on distance. For example, position
            // (10,0,0), velocity (0,0,2) and time 0.5 give (10,0,1).
            kinematic.Position = target.Position + target.Velocity * timeToTarget;

            return this._sb_arrive.Steer(agent, kinematic);
        }

    }
}
