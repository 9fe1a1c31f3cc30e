namespace RAIN.Motion.Acceleration
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
    using RAIN.Core;
    using UnityEngine;

	/// <summary>
	/// Checks the target for intersection with list of entities, and attempts to steer the target away from that position.
	/// Applies a sampling over time to identify what position the target would intersect (predictive).
	/// </summary>
    public class SB_Avoid : SteeringBehavior
    {

        // constructor helper variables
        private readonly float clearanceRadius;
        private readonly float time_threshold;
        private readonly float decaycoef;
        private SB_Separate _sb_separate;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="threshold">the absolute distance to decelerate towards</param>
        /// <param name="decaycoef">the demand on the avoidance behavior</param>
        /// <param name="timehorizon">the time (predictive) to look ahead while avoiding</param>
        public SB_Avoid(float threshold, float decaycoef, float timehorizon)
        {
            // The clearance radius is twice the threshold, so a threshold of 1.5 gives 3.0. The
            // same radius drives the inner separate behavior.
            this.clearanceRadius = threshold * 2;
            this.decaycoef = decaycoef;
            this.time_threshold = timehorizon;
            this._sb_separate = new SB_Separate(this.clearanceRadius, decaycoef);
        }
        
		/// <summary>
		/// This also implements Separate behavior.  The purpose of this class is to avoid, not separate.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="target">the objective location</param>
		/// <returns>the calculated acceleration vector and the angular acceleration vector in a pair</returns>
        public override Steering Steer(Kinematic agent, Kinematic target)
        {
            // With a single target there is no prediction: the agent is pushed away from the
            // target's current position.
            return _sb_separate.Steer(agent, target);
        }

		/// <summary>
		/// Steers the target away from a set of entities.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="entities">the list of entities</param>
		/// <returns>the calculated acceleration vector and the angular acceleration vector in a pair</returns>
        public override Steering Steer(Agent agent, List<Agent> entities)
        {
            float shortestTime = Single.MaxValue;
            PhysicalEntity firstTarget = null;

            float firstMinSeparation = 0.0f;
            float firstDistance = 0.0f;

            Kinematic kin = new Kinematic();

            // An empty list yields no steering.
            if (entities.Count == 0)
            {
                return Steering.Zero;
            }

            for (int i = 0; i < entities.Count; i++)
            {
                PhysicalEntity target = entities[i];
                if (agent.RAIN96E8DF92CD214FE0B41A61DCD10B4F25(target))
                {
                    continue;
                }
                Vector3 relativePos = target.Kinematic.Position - agent.Kinematic.Position;
                Vector3 relativeVel = target.Kinematic.Velocity - agent.Kinematic.Velocity;
                float relativeSpeed = relativeVel.magnitude;
                float relativeSpeedSq = relativeVel.sqrMagnitude;

                // Time of closest approach is t = -(p·v)/|v|². For example, p=(10,0,0) and
                // v=(-2,0,0) give t = 20/4 = 5. Zero relative velocity makes this 0/0 = NaN, which
                // fails every test below, so that entity is never picked.
                float timeToCollision = -(Vector3.Dot(relativePos, relativeVel) / relativeSpeedSq);

                float distance = relativePos.magnitude;
                // For example, distance 10, relative speed 2 and t 5 give 0, which is a head-on
                // pass.
                float minSeparation = Math.Abs(distance - relativeSpeed * timeToCollision);

                // Entities whose closest approach stays outside the clearance radius are ignored.
                if (minSeparation >= clearanceRadius)
                {
                    continue;
                }

                // Only approaches in the future and within the time horizon count, and the
                // earliest one wins.
                if ((timeToCollision > 0) && (timeToCollision < shortestTime) && (timeToCollision < time_threshold))
                {
                    shortestTime = timeToCollision;
                    firstTarget = target;
                    firstMinSeparation = minSeparation;
                    firstDistance = distance;
                }
            }

            if (firstTarget == null)
            {
                return Steering.Zero;
            }

            // If a collision is exact or the entity is already inside the clearance radius, the
            // agent is pushed from the entity's current position.
            if ((firstMinSeparation <= 0) || (firstDistance < this.clearanceRadius))
            {
                kin.Position = firstTarget.Kinematic.Position;
            }
            else
            {
                // Otherwise the agent is pushed from where the entity will be at the closest
                // approach, extrapolated from the entity's own velocity only.
                kin.Position = firstTarget.Kinematic.Position + (firstTarget.Kinematic.Velocity * shortestTime);
            }

            return _sb_separate.Steer(agent.Kinematic, kin);
        }
    }
}
