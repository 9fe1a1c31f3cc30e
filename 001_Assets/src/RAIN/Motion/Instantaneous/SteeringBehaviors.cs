namespace RAIN.Motion.Instantaneous
{
	using System.Collections.Generic;
	using UnityEngine;
	using RAIN.Core;
	
	// 
	// Important note:  When overriding these methods, be careful to check if the input is null, and call the other variants
	//                 if the input is null.  This acts as a good cross-communication channel.
	//
    public class SteeringBehavior
	{
		/// <summary>
		/// Every default overload either forwards to another overload or logs and returns a zero
		/// Steering, so an unoverridden path never throws from here.
		/// </summary>
		public SteeringBehavior()
		{
		}
		
		/// <summary>
		/// This one isn't really designed for anything other than testing.
		/// <para>Steer would best be used with some sort of selection
		/// or alteration criteria.</para>
		/// </summary>
		/// <param name="agent">Steering was written with RAIN's kinematic class in mind.  Input it here.</param>
		/// <returns>Steering - used to indicate how the character is expected to move.  Should normally be expected to return a steering object</returns>
		public virtual Steering Steer(Kinematic agent)
		{
			Logger.Instance.Log("I'll bet this isn't what you wanted.  You are hitting the default Inst Steering Behavior Steer(K)");
			return(new Steering());
		}

		/// <summary>
		/// Only position and Euler orientation are copied from the transform; the new Kinematic's
		/// other values stay at their defaults.
		/// </summary>
		public virtual Steering Steer(Kinematic agent, GameObject target)
		{
			Kinematic k_target = new Kinematic();
			k_target.Position = target.transform.position;
			k_target.Orientation = target.transform.rotation.eulerAngles;
			
			return(this.Steer(agent, k_target));
		}

		public virtual Steering Steer(Kinematic agent, Kinematic target)
		{
			Logger.Instance.Log("I'll bet this isn't what you wanted.  You are hitting the default Inst Steering Behavior Steer(K,K)");
			return(new Steering());
		}

		/// <summary>
		/// A single-element array is forwarded as one target; null, empty or larger arrays fall
		/// through to the log.
		/// </summary>
		public virtual Steering Steer(Kinematic agent, GameObject[] scope)
		{
			if (scope != null && scope.Length == 1)
			{
				return(this.Steer(agent, scope[0]));
			}
			Logger.Instance.Log("I'll bet this isn't what you wanted.  You are hitting the default Inst Steering Behavior Steer(A,GameObject[])");
			return(new Steering());
		}
		
		/// <summary>
		/// A single-element list is forwarded as a Kinematic pair; any other count logs and returns
		/// zero.
		/// </summary>
		public virtual Steering Steer(Agent agent, List<Agent> scope)
		{
			if (scope != null && scope.Count == 1)
			{
				return(this.Steer(agent.Kinematic, scope[0].Kinematic));
			}
			Logger.Instance.Log("I'll bet this isn't what you wanted.  You are hitting the default Inst Steering Behavior Steer(A,List<A>)");
			return(new Steering());
		}
	}
}
