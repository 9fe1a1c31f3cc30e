namespace RAIN.Motion.Acceleration
{
	using System.Linq;
    using RAIN.Core;

	/// <summary>
	/// Steers the character away from a targeted Kinematic.
	/// </summary>
    public class SB_Flee : SteeringBehavior
    {
        /// <summary>
        /// Flee reuses seek and reverses its result.
        /// </summary>
        private readonly SteeringBehavior flee;

		/// <summary>
		/// constructor
		/// </summary>
		public SB_Flee()
        {
            this.flee = new SB_Seek();
        }

		/// <summary>
		/// Calculates the acceleration and angular acceleration required to flee (steer away) from the target.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="target">the objective being targeted</param>
		/// <returns>the calculated acceleration vector and the angular acceleration vector in a pair</returns>
        public override Steering Steer(Kinematic agent, Kinematic target)
        {
            Steering sdate = this.flee.Steer(agent, target);
            // Only the linear part is reversed. The agent moves directly away from the target at
            // full MaxAcceleration.
            sdate.Acceleration = MathUtils.NegateVector(sdate.Acceleration);
            return sdate;
        }
    }
}
