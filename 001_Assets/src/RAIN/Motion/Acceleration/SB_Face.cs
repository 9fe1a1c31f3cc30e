namespace RAIN.Motion.Acceleration
{
    using RAIN.Core;
    using UnityEngine;

	/// <summary>
	/// This behavior will pivot the character towards a specific heading.
	/// </summary>
    public class SB_Face : SteeringBehavior
    {
        // constructor helper variables
        private readonly SB_Align _sb_align;
        private readonly float timeToTarget;
        private readonly float closeEnoughRadius;
        
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="timeToTarget">the time to coming to a stop</param>
		/// <param name="closeEnoughRadius">the radius to determine reaching target position</param>
		public SB_Face(float timeToTarget, float closeEnoughRadius)
        {
            this.timeToTarget = timeToTarget;
            this.closeEnoughRadius = closeEnoughRadius;
            this._sb_align = new SB_Align(this.timeToTarget,this.closeEnoughRadius);
        }

		/// <summary>
		/// Rotates the character to meet the target's heading using the align behavior.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="target">the objective being targeted</param>
		/// <returns>the calculated acceleration vector and the angular acceleration vector in a pair</returns>
        public override Steering Steer(Kinematic agent, Kinematic target)
        {
            // When the agent and target coincide, no look direction exists, so no rotation is
            // requested.
            if (Mathf.Approximately((target.Position - agent.Position).magnitude, 0))
            {
                return new Steering();
            }

            Kinematic kinematic = new Kinematic(target);
            // Align turns toward this look-at heading, not toward the target's own orientation.
            kinematic.Orientation = MathUtils.GetLookAtVector(agent, target);

            return _sb_align.Steer(agent, kinematic);
        }
    }
}
