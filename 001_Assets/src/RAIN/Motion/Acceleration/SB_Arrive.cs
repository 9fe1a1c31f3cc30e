using UnityEngine;

using RAIN.Core;

namespace RAIN.Motion.Acceleration
{
    /// <summary>
    /// Slow down when near a target, speeding up when far away.
    /// </summary>
    public class SB_Arrive : SteeringBehavior
    {
        #region Private members

        /// <summary>
        /// Amount of time to shoot for to get to target.
        /// </summary>
        float timeToTarget;

        /// <summary>
        /// Radius to start slowing down.
        /// </summary>
        float slowRadius;

        /// <summary>
        /// Radius to stop considering movement necessary.
        /// </summary>
        float closeEnoughRadius;

        /// <summary>
        /// Arrival uses the seek steering behavior.
        /// </summary>
        SB_Seek baseSteering;
        #endregion

        #region Constructor
        /// <summary>
        /// timeToTarget serves both as the horizon for extrapolating the target and as the divisor
        /// for the desired velocity. For example, a target at 10 moving at 2 per second with
        /// timeToTarget 1.5 is aimed at 13.
        /// </summary>
        public SB_Arrive(float timeToTarget, float slowRadius, float closeEnoughRadius) {
            baseSteering = new SB_Seek();

            this.timeToTarget = timeToTarget;
            this.slowRadius = slowRadius;
            this.closeEnoughRadius = closeEnoughRadius;
        }
        #endregion

        /// <summary>
        /// Steer the agent focusing on slowing down when close to target.
        /// </summary>
        public override Steering Steer(Kinematic agent, Kinematic target) {
            //Extrapolate the target position by our velocity when we determine the time to target to be reasonable
            Vector3 adjustedTarget = (target.Position + target.Velocity * timeToTarget);

            //Find my distance vector if I had followed the extrapolated positions
            //(need to save for later, gets used after acceleration calculation
            Vector3 viableDifference = (adjustedTarget - agent.Position);

            //Convert this value to a scalar to see if we're within range yet
            float distance = viableDifference.magnitude;

            //Use our base steering behavior if we're too far away from our target or our time to target is zero
            if (timeToTarget <= 0 || distance > slowRadius) {
                // Beyond the slow radius, Seek steers toward the raw target, not the extrapolated
                // one. This early return also guarantees timeToTarget > 0 for the divisions below.
                return baseSteering.Steer(agent, target);
            }

            //Create the acceleration vector to store the calculated acceleration
            Vector3 acceleration = new Vector3();

            //Inside the slow radius, so let's take our distance and determine the speed we want to be traveling
            //and determine the acceleration by taking that difference from our current velocity
            if (distance <= closeEnoughRadius) {
                //Stop!
                acceleration = -agent.Velocity;
            }
            else {
                //We aren't moving for some reason, however we don't need to be, so just 
                //create an arbitrary acceleration to get us going
                if (Mathf.Approximately(agent.Velocity.magnitude, 0)) {
                    // For example, a remaining difference of 4 with timeToTarget 0.5 asks for 8,
                    // before the cap.
                    acceleration = viableDifference / timeToTarget;
                }
                else {
                    //Use our viable difference vector we used to determine the adjusted speed/target
                    // We want the vector that we *should* be moving in that would result in closer 
                    //travel
                    Vector3 moveVector = viableDifference / timeToTarget;

                    //And calculate the acceleration to get us to the resulting moveVector
                    acceleration = moveVector - agent.Velocity;
                }
            }

            //Take our acceleration and normalize it into our acceleration
            if (acceleration.magnitude > agent.MaxAcceleration) {
                // The cap keeps the direction and trims only the length. When speed exceeds
                // MaxAcceleration, the close-enough stop therefore takes several steps.
                acceleration = acceleration.normalized * agent.MaxAcceleration;
            }

            //Return our steering
            Steering steering = new Steering();
            steering.Acceleration = acceleration;
            return steering;
        }
    }
}
