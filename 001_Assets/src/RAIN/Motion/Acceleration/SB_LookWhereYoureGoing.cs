namespace RAIN.Motion.Acceleration
{
	using RAIN.Core;
    using UnityEngine;

	/// <summary>
	/// This behavior will adjust the rotation of the character to face the direction of its linear velocity.
	/// </summary>
    public class SB_LookWhereYoureGoing : SteeringBehavior
    {
        // constructor helper variables
        private readonly SB_Face _sb_face;
        private readonly float _min_velocity;
        private readonly float _alignTimeToTarget;
        private readonly float _alignCloseEnoughRadius;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="min_velocity">the trigger to behaviors, when velocity is very low</param>
		/// <param name="alignTimeToTarget">the time to coming to a stop</param>
		/// <param name="alignCloseEnoughRadius">the radius to determine reaching target position</param>
        public SB_LookWhereYoureGoing(float min_velocity, float alignTimeToTarget,float alignCloseEnoughRadius)
        {
            this._min_velocity = min_velocity;
            this._alignTimeToTarget = alignTimeToTarget;
            this._alignCloseEnoughRadius = alignCloseEnoughRadius;
            this._sb_face = new SB_Face(alignTimeToTarget, alignCloseEnoughRadius);
        }
        
		/// <summary>
		/// Adjusts the character to face the current linear velocity, if moving.  
		/// When the character comes to a stop, it dampens the current rotation.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <returns>angular acceleration that gradually aligns the rotation to the velocity</returns>
        public override Steering Steer(Kinematic agent)
        {
            Kinematic target;
            Steering result;

            Vector3 velocity = agent.Velocity;
            // The velocity must be strictly greater than the minimum for the agent to turn toward
            // its motion.
            if (velocity.magnitude > this._min_velocity)
            {
                target = new Kinematic();
                // The point one unit ahead along the velocity always lies at distance 1, so Face's
                // zero-distance early return never triggers here.
                target.Position = agent.Position + agent.Velocity.normalized;
                return _sb_face.Steer(agent, target);
            }

            result = new Steering();
			// When nearly stopped, half the current rotation is countered to damp the spin. For
			// example, a rotation of 40 gives an angular acceleration of −20.
			result.AngularAcceleration = (-agent.Rotation)*0.5f;

            return result;
        }
    }
}
