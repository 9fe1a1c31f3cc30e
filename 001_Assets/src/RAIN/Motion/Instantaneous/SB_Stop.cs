namespace RAIN.Motion.Instantaneous
{
	using System.Collections.Generic;
	using RAIN.Core;
	
	/// <summary>
	/// This steering behavior is used to stop the character.
	/// </summary>
	public class SB_StopMoving : SteeringBehavior
	{
		public SB_StopMoving()
			: base()
		{
		}
		
		/// <summary>
		/// Always a zero Steering, whatever the agent's state.
		/// </summary>
		public override Steering Steer(Kinematic agent)
		{
			return(new Steering());
		}
		
		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			return this.Steer(agent);
		}
		
		/// <summary>
		/// The entity list is ignored; every overload ends in the same zero Steering.
		/// </summary>
		public override Steering Steer(RAIN.Core.Agent agent, List<Agent> entities)
		{
			return this.Steer(agent.Kinematic);
		}
	}
}
