namespace RAIN.Motion.Acceleration
{
	using System.Collections.Generic;
    using RAIN.Core;

	/// <summary>
	/// Slows the character to a stop.
	/// </summary>
    public class SB_StopMoving : SteeringBehavior
    {
		/// <summary>
		/// constructor
		/// </summary>
		public SB_StopMoving()
        {
        }

		/// <summary>
		/// Slows the character to a stop.  Targets are ignored.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <returns>the negative value of the velocity to stop/dampen movement</returns>
		public override Steering Steer(Kinematic agent)
		{
			Steering steeringUpdate = new Steering();
			// The braking is proportional to velocity. For example, a velocity of (4,0,0) gives an
			// acceleration of (−2,0,0).
			steeringUpdate.Acceleration = MathUtils.NegateVector(agent.Velocity*0.5f);
			// Rotation is damped the same way, by half its current value.
			steeringUpdate.AngularAcceleration = MathUtils.NegateVector(agent.Rotation*0.5f);
			return steeringUpdate;
		}

		/// <summary>
		/// overloaded Steer, unused parameters
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="target">unused parameter</param>
		/// <returns>the negative value of the velocity to stop/dampen movement</returns>
		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			// The target has no effect. The result depends only on the agent's own motion.
			return Steer(agent);
		}

		/// <summary>
		/// overloaded Steer, unused parameters
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="entities">unused parameter</param>
		/// <returns>the negative value of the velocity to stop/dampen movement</returns>
		public override Steering Steer(Agent agent, List<Agent> entities)
		{
			return Steer(agent.Kinematic);
		}

    }
}
