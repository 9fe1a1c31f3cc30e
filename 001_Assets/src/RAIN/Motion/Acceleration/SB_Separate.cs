namespace RAIN.Motion.Acceleration
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
    using RAIN.Core;
    using UnityEngine;

	/// <summary>
	/// This behavior calculates a negated (running away) behavior based on the distances between
	/// the agent and the targets.  The farther away, the less tension, the closer, the greater
	/// the tension.
	/// </summary>
	public class SB_Separate : SteeringBehavior
	{
		/// <summary>
		/// the absolute distance for applying to tension equation
		/// </summary>
		public float threshold;

		/// <summary>
		/// the closeness coefficent, where the smaller the value, the greater the tension (exponentially).
		/// </summary>
		public float decaycoef;

		public SB_Separate(float threshold_, float decaycoef_)
		{
			this.threshold = threshold_;
			this.decaycoef = decaycoef_;
		}

		/// <summary>
		/// Where the target is the one to be avoided, this behavior applies a tension based on the distance
		/// of the target from the origin of the agent.  Far away targets apply no tension, whereas close
		/// targets apply much more tension.  
		/// </summary>
		/// <param name="agent">the target object being steered</param>
		/// <param name="target">the origin of tension</param>
		/// <returns>the 3d vector that will help steer the agent</returns>
		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			Steering steeringUpdate = new Steering();

			// The direction points from the target to the agent, so the acceleration pushes the
			// agent away.
			Vector3 direction = agent.Position - target.Position;
			float distance = direction.magnitude;

			if (distance < threshold)
			{
				// The push is decaycoef²·(threshold − distance), capped at MaxAcceleration. For
				// example, decaycoef 2, threshold 3 and distance 1 give 8. The push is zero at the
				// threshold.
				float strength = Mathf.Min(decaycoef * decaycoef * (threshold - distance), agent.MaxAcceleration);

				// Coincident positions normalize to zero and give no push.
				direction.Normalize();
				steeringUpdate.Acceleration = direction * strength;
			}

			return steeringUpdate;
		}

		/// <summary>
		/// Steers the character away from a group.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="entities">the list of target characters to separate</param>
		/// <returns>the calculated acceleration vector and the angular acceleration vector in a pair</returns>
		public override Steering Steer(Kinematic agent, UnityEngine.GameObject[] entities)
		{
			Steering steeringUpdate = new Steering();
			int cnt = 0;

			// One Kinematic is reused for every entity. Steer reads only the target's position, so
			// overwriting it on each iteration is fine.
			Kinematic kt = new Kinematic();
			for (int i = 0; i < entities.Length; i++)
			{
				if (entities[i] == null)
					continue;
				kt.Position = entities[i].transform.position;
				kt.Orientation = entities[i].transform.rotation.eulerAngles;
				Steering steeringTemp = Steer(agent, kt);
				steeringUpdate = steeringUpdate + steeringTemp;
				cnt++;
			}
			// The sum is averaged only when more than one entity contributed. With zero or one
			// contributor it is returned as is, which also avoids dividing by zero.
			if (cnt > 1)
				steeringUpdate = steeringUpdate / (float)cnt;
			return steeringUpdate;
		}

		/// <summary>
		/// Steers the character away from a group.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="entities">the list of target characters to separate</param>
		/// <returns>the calculated acceleration vector and the angular acceleration vector in a pair</returns>
		public override Steering Steer(Agent agent, List<Agent> entities)
		{
			Steering steeringUpdate = new Steering();
			int cnt = 0;
			for (int i = 0; i < entities.Count; i++)
			{
				Agent a = entities[i];
				if (agent.RAIN96E8DF92CD214FE0B41A61DCD10B4F25(a) == true)
				{
					continue;
				}
				Steering steeringTemp = Steer(agent.Kinematic, a.Kinematic);
				steeringUpdate = steeringUpdate + steeringTemp;
				cnt++;
			}
			// Entities skipped by the check above do not count toward the average.
			if (cnt > 1)
				steeringUpdate = steeringUpdate / (float)cnt;
			return steeringUpdate;
		}

    }
}
