namespace RAIN.Motion.Acceleration
{
	using System.Collections.Generic;
    using RAIN.Core;
    using UnityEngine;

	/// <summary>
	/// This class provides a mechanism for calculating the acceleration based on input waypoints/targets
	/// given the character parameters.
	/// </summary>
	public class SteeringBehavior
	{
		/// <summary>
		/// Base class: each overload either forwards to another overload or logs and returns zero
		/// steering. Subclasses override only the overloads they support.
		/// </summary>
		public SteeringBehavior()
		{
		}

		/// <summary>
		/// Behavior applied to a character given no target
		/// </summary>
		/// <param name="agent">the physical limitations of the character</param>
		/// <returns>the steering results (linear and angular acceleration with direction) for the character</returns>
		public virtual Steering Steer(Kinematic agent)
		{
			// The message is logged on every call, so a missing override logs once per frame it is
			// used.
			RAIN.Core.Logger.Instance.Log("I'll bet this isn't what you wanted.  You are hitting the default Acc Steering Behavior Steer(K)");
			return new Steering();
		}

		/// <summary>
		/// Behavior applied to a character given a GameObject as target
		/// </summary>
		/// <param name="agent">the physical limitations of the character</param>
		/// <param name="target">the GameObject as target</param>
		/// <returns>the steering results (linear and angular acceleration with direction) for the character</returns>
		public virtual Steering Steer(Kinematic agent, GameObject target)
		{
			// Only position and orientation are filled in. Velocity and the other fields keep the
			// values a new Kinematic starts with.
			Kinematic t2 = new Kinematic();
			t2.Position = target.transform.position;
			t2.Orientation = target.transform.rotation.eulerAngles;
			return Steer(agent, t2);
		}

		/// <summary>
		/// Behavior applied to a character given character Kinematic
		/// </summary>
		/// <param name="agent">the physical limitations of the character</param>
		/// <param name="target">the target character's Kinematic properties</param>
		/// <returns>the steering results (linear and angular acceleration with direction) for the character</returns>
		public virtual Steering Steer(Kinematic agent, Kinematic target)
		{
			RAIN.Core.Logger.Instance.Log("I'll bet this isn't what you wanted.  You are hitting the default Acc Steering Behavior Steer(K,K)");
			return new Steering();
		}

		/// <summary>
		/// Behavior applied to a set of GameObjects
		/// </summary>
		/// <param name="agent">the physical limitations of the character</param>
		/// <param name="scope">the set of GameObjects as targets</param>
		/// <returns>the steering results (linear and angular acceleration with direction) for the character</returns>
		public virtual Steering Steer(Kinematic agent, GameObject[] scope)
		{
			// Only a one-element array is forwarded. Null, empty, or larger arrays log and return
			// zero steering.
			if (scope != null && scope.Length == 1)
			{
				return Steer(agent, scope[0]);
			}
			RAIN.Core.Logger.Instance.Log("I'll bet this isn't what you wanted.  You are hitting the default Acc Steering Behavior Steer(A,GameObject[])");
			return new Steering();
		}

		/// <summary>
		/// Behavior applied to a list of characters
		/// </summary>
		/// <param name="agent">the physical limitations of the character</param>
		/// <param name="scope">the list of characters as targets</param>
		/// <returns>the steering results (linear and angular acceleration with direction) for the character</returns>
		public virtual Steering Steer(Agent agent, List<Agent> scope)
		{
			// A one-element list is forwarded straight to the Kinematic overload, without the
			// entity check that the subclass overloads apply. Null, empty, or longer lists log and
			// return zero steering.
			if (scope != null && scope.Count == 1)
			{
				return Steer(agent.Kinematic,scope[0].Kinematic);
			}
			RAIN.Core.Logger.Instance.Log("I'll bet this isn't what you wanted.  You are hitting the default Acc Steering Behavior Steer(A,List<A>)");
			return new Steering();
		}
	}
}
