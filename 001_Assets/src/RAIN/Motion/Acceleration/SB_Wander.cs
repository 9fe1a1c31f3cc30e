namespace RAIN.Motion.Acceleration
{
    using System;
    using RAIN.Core;
    using UnityEngine;

	/// <summary>
	/// Performs a random change of direction and seeks the character along that direction, 
	/// ignoring target coordinates.
	/// </summary>
    public class SB_Wander : SteeringBehavior
    {
        // constructor helper variables
        private readonly float _fd;
        private readonly float _fr;
        private readonly float _maxSlideDegrees;
        private readonly SteeringBehavior _look;
        private readonly SteeringBehavior _move;

        // helper variables
        private float _slide;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="floatingDistance">the float distance between character and pursued target</param>
		/// <param name="floatingRadius">the maximum wander radius, used to control the direction</param>
		/// <param name="maxSlideDegrees">the maximum rotation after each attempt to wander</param>
		/// <param name="move">the behavior for default movement (of going in a direction)</param>
		/// <param name="look">the behavior for turning the character</param>
		public SB_Wander(float floatingDistance, float floatingRadius, float maxSlideDegrees, SteeringBehavior move, SteeringBehavior look)
        {
            this._fd = floatingDistance;
            this._fr = floatingRadius;
            this._maxSlideDegrees = maxSlideDegrees;
            this._move = move;
            this._look = look;
        }

		/// <summary>
		/// Wanders around, completely ignoring the target.  Calculates a follow vector and steers
		/// along that vector.  In order to make the wander vary, it rotates the follow vector and
		/// relies on a delta tha is influenced by the configuration.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <returns>the calculated acceleration vector and the angular acceleration vector in a pair</returns>
        public override Steering Steer(Kinematic agent)
        {
            if (this._fr <= 0)
            {
                return Steering.Zero;
            }

            _slide += this._maxSlideDegrees - (2 * MathUtils.RandomFloat()) * this._maxSlideDegrees;
            _slide = MathUtils.WrapAngle(this._slide);

            Vector3 dir_vect;

			if (agent.Velocity.magnitude>0)
			{
				dir_vect = Vector3.Normalize (agent.Velocity);
			}
			else
			{
				dir_vect = new Vector3(0,0,0);
				dir_vect.x = (float) (-Math.Sin (agent.Rotation.y));
				dir_vect.z = (float) (-Math.Cos (agent.Rotation.y));
	            dir_vect.Normalize();
			}
            Vector3 slide_vect = new Vector3(-dir_vect.z, 0, dir_vect.x);
            
            dir_vect *= this._fd;
            slide_vect *= (float) (-Math.Sin(this._slide * Mathf.Deg2Rad)) * this._fr;

            Steering steeringUpdate = new Steering();

            Vector3 v = dir_vect + slide_vect;
            v.Normalize();

            Kinematic kinematic = new Kinematic();
            kinematic.Position = agent.Position + v * agent.MaxSpeed;

            if (this._move != null)
            {
                steeringUpdate.Acceleration = _move.Steer(agent, kinematic).Acceleration;
            }

            if (this._look != null)
            {
                steeringUpdate.AngularAcceleration = this._look.Steer(agent, kinematic).AngularAcceleration;
            }

            return steeringUpdate;
        }

    }
}
