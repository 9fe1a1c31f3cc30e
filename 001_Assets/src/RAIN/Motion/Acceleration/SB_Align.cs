using UnityEngine;

using RAIN.Core;

namespace RAIN.Motion.Acceleration
{
    /// <summary>
    /// Allows kinematic objects to align/orient with each other.
    /// </summary>
    public class SB_Align : SteeringBehavior
    {
        #region Private members
        float timeToTarget;
        float closeEnoughRadius;
        #endregion

        /// <summary>
        /// Constructor that initializes the time to target and the close enough radius.
        /// </summary>
        public SB_Align(float timeToTarget, float closeEnoughRadius) {
            // A timeToTarget of 0 sends every axis outside the radius straight to the capped
            // branch, so it never divides by an estimate.
            this.timeToTarget = timeToTarget;
            this.closeEnoughRadius = closeEnoughRadius;
        }

        /// <summary>
        /// Steer to align to the target, and stop aligning close enough to the target.
        /// </summary>
        public override Steering Steer(Kinematic agent, Kinematic target) {
            //Calculate the proper wrapped orientation delta
            Vector3 orientationDelta = target.Orientation - agent.Orientation;
            // The delta is wrapped before any comparison below, since the radius test and the sign
            // checks both depend on it.
            orientationDelta = MathUtils.WrapAngles(orientationDelta);

            //Alter the result to move towards a solution
            Steering result = new Steering();

            //Init the vector and then modify each axis if it isn't in range
            Vector3 accelerationVector = new Vector3();
            float rotationEstimate = 0;
            if (Mathf.Abs(orientationDelta.x) < closeEnoughRadius) {
                // Inside the radius the acceleration is the negative of the current rotation,
                // which cancels the spin instead of correcting orientation.
                accelerationVector.x = -agent.Rotation.x;
            }
            else if (Mathf.Approximately(agent.Rotation.x, 0) || timeToTarget == 0) {
                //Align orientation with target orientation
                if (orientationDelta.x > 0)
                    accelerationVector.x = Mathf.Min(agent.MaxAngularAcceleration, orientationDelta.x);
                else
                    accelerationVector.x = Mathf.Max(-agent.MaxAngularAcceleration, orientationDelta.x);
            }
            else {
                // This is the time needed to cover the delta at the current rate, and it is
                // negative when rotating away. For example, a delta of 30 at rotation 10 gives 3.
                // With timeToTarget 2 that exceeds the limit, so steering is maxed. At rotation 20
                // it gives 1.5, and the taper yields (1.5-2)/1.5*20 ≈ -6.67, which slows the spin.
                rotationEstimate = (orientationDelta.x / agent.Rotation.x);
                // Under either branch, the capped value is never larger in size than the remaining
                // delta.
                if (Mathf.Abs(rotationEstimate) > timeToTarget) {
                    //Max out the steering
                    if (orientationDelta.x > 0)
                        accelerationVector.x = Mathf.Min(agent.MaxAngularAcceleration, orientationDelta.x);
                    else
                        accelerationVector.x = Mathf.Max(-agent.MaxAngularAcceleration, orientationDelta.x);
                }
                else {
                    //Taper the acceleration toward zero in the direction we want to go to try and minimize
                    //the stop effect that our ideal calculation would cause when it reached zero
                    accelerationVector.x = ((rotationEstimate - timeToTarget) / Mathf.Abs(rotationEstimate) * agent.Rotation.x);
                }
            }

            //Do the same for the other axis
            if (Mathf.Abs(orientationDelta.y) < closeEnoughRadius) {
                accelerationVector.y = -agent.Rotation.y;
            }
            else if (Mathf.Approximately(agent.Rotation.y, 0) || timeToTarget == 0) {
                //Align orientation with target orientation
                if (orientationDelta.y > 0)
                    accelerationVector.y = Mathf.Min(agent.MaxAngularAcceleration, orientationDelta.y);
                else
                    accelerationVector.y = Mathf.Max(-agent.MaxAngularAcceleration, orientationDelta.y);
            }
            else {
                rotationEstimate = (orientationDelta.y / agent.Rotation.y);
                if (Mathf.Abs(rotationEstimate) > timeToTarget) {
                    //Max out the steering
                    if (orientationDelta.y > 0)
                        accelerationVector.y = Mathf.Min(agent.MaxAngularAcceleration, orientationDelta.y);
                    else
                        accelerationVector.y = Mathf.Max(-agent.MaxAngularAcceleration, orientationDelta.y);
                }
                else {
                    //Taper the acceleration toward zero in the direction we want to go to try and minimize
                    //the stop effect that our ideal calculation would cause when it reached zero
                    accelerationVector.y = ((rotationEstimate - timeToTarget) / Mathf.Abs(rotationEstimate) * agent.Rotation.y);
                }
            }

            //Do the same for the other axis
            if (Mathf.Abs(orientationDelta.z) < closeEnoughRadius) {
                accelerationVector.z = -agent.Rotation.z;
            }
            else if (agent.Rotation.z == 0 || timeToTarget == 0) {
                //Align orientation with target orientation
                if (orientationDelta.z > 0)
                    accelerationVector.z = Mathf.Min(agent.MaxAngularAcceleration, orientationDelta.z);
                else
                    accelerationVector.z = Mathf.Max(-agent.MaxAngularAcceleration, orientationDelta.z);
            }
            else {
                rotationEstimate = (orientationDelta.z / agent.Rotation.z);
                // For z the taper formula applies whatever the size of the estimate, and its
                // result is not clamped to MaxAngularAcceleration.
                accelerationVector.z = ((rotationEstimate - timeToTarget) / Mathf.Abs(rotationEstimate) * agent.Rotation.z);
            }

            // Only the angular part is set. The linear acceleration keeps the default of a new
            // Steering.
            result.AngularAcceleration = accelerationVector;

            return result;
        }
    }
}
