namespace RAIN.Motion.Instantaneous
{
	using System;
	using RAIN.Core;
	using UnityEngine;

	/// <summary>
	/// Separate isn't one that you generally use by itself.  It is usually added on to other steering behaviors
	/// to guarantee that the characters aren't running over each other.
	/// </summary>
	public class SB_Separate : SteeringBehavior
	{
		public float threshold;
		public float decaycoef;

		public SB_Separate(float threshold_, float decaycoef_)
		{
			this.threshold = threshold_;
			this.decaycoef = decaycoef_;
			return;
		}
		
		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			Steering result = new Steering();
			
			// The vector points from the target toward the agent, so the result always pushes the
			// two apart.
			Vector3 direction = agent.Position - target.Position;
			float distance = direction.magnitude;
			
			// Only targets strictly inside threshold push; at or beyond it the result stays zero.
			if (distance < this.threshold)
			{
				// The push grows linearly as the gap closes and is capped at MaxSpeed. Example:
				// decaycoef 2, threshold 5, distance 3 gives 2*2*(5-3) = 8, then min(8, MaxSpeed).
				float strength = Mathf.Min(this.decaycoef * this.decaycoef * (this.threshold - distance), agent.MaxSpeed);
				direction.Normalize();
				result.Velocity = direction * strength;
			}
			return(result);
		}
		
		// Note: the results as written here are the average of all pair-wise steering following the independent behavior.
		public override Steering Steer(Kinematic agent, GameObject[] entities)
		{
			Steering steering = new Steering();
			int nResults = 0;
			// One Kinematic is reused for every entity; Steer(K,K) here only reads its Position.
			Kinematic k_temp = new Kinematic();
			
			// For each item in the list, find the steering result alone, and add that to the collection.  Keep track of
			// how many we do, so we can correctly average it after.
			for (int a=0;a<entities.Length;a++)
			{
				if (entities[a] != null)
				{
					k_temp.Position = entities[a].transform.position;
					k_temp.Orientation = entities[a].transform.rotation.eulerAngles;
					
					Steering result = this.Steer(agent, k_temp);
					steering += result;
					// Entities outside threshold still count, so they pull the average toward
					// zero.
					++nResults;
				}
			}
			
			// Average the results;
			if (nResults > 1)
			{
				steering /= (float) nResults;
			}
			
			return(steering);
		}
	}
}
