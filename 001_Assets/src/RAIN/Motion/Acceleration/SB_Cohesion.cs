namespace RAIN.Motion.Acceleration
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using RAIN.Core;
	using UnityEngine;

	/// <summary>
	/// This behavior attempts to steer the character towards a set of characters.
	/// </summary>
	public class SB_Cohesion : SteeringBehavior
	{
		// constructor helper variables
		private readonly float threshold;
		/// <summary>
		/// Holds the decay coefficient, which is squared in the strength formula.
		/// </summary>
		private readonly float av;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="threshold">the distance within which the behavior applies</param>
		/// <param name="decaycoef">the demand (intensity) of the behavior</param>
		public SB_Cohesion(float threshold, float decaycoef)
		{
			this.threshold = threshold;
			this.av = decaycoef;
		}

		/// <summary>
		/// Steers the character towards the target.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="target">the objective being targeted</param>
		/// <returns>the calculated acceleration vector and the angular acceleration vector in a pair</returns>
		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			Steering steeringUpdate = new Steering();
			Vector3 direction = target.Position - agent.Position;
			float distance = direction.magnitude;

			// Beyond the threshold the result is zero steering.
			if (distance < this.threshold)
			{
				// The pull is av²·(threshold − distance), capped at MaxAcceleration. For example,
				// av 2, threshold 5 and distance 3 give 8. The pull grows as the target gets
				// nearer and is zero at the threshold.
				float strength = Mathf.Min(av * av * (threshold - distance), agent.MaxAcceleration);

				// At zero distance, Unity's Normalize yields a zero vector, so no acceleration
				// results.
				direction.Normalize();
				steeringUpdate.Acceleration = direction * strength;
			}

			return steeringUpdate;
		}

		/// <summary>
		/// Steers toward the center of mass for a group of entities.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="entities">the list of target character</param>
		public override Steering Steer(Kinematic agent, UnityEngine.GameObject[] entities)
		{
			Vector3 vect = Vector3.zero;
			Steering steeringUpdate = new Steering();
			int cnt = 0;
			for (int i = 0; i < entities.Length; i++)
			{
				// Null entries are left out of both the sum and the count, so they do not shift
				// the centre.
				if (entities[i] == null)
					continue;
				vect += entities[i].transform.position;
				cnt++;
			}
			if (cnt > 0)
			{
				// For example, positions (0,0,0) and (4,0,2) give the centre (2,0,1).
				vect /= (float)cnt;
				Kinematic k = new Kinematic();
				k.Position = vect;
				steeringUpdate = Steer(agent, k);
			}
			return steeringUpdate;
		}

		/// <summary>
		/// Steers toward the center of mass for a group of entities.
		/// </summary>
		/// <param name="agent">the character that intends to move</param>
		/// <param name="entities">the list of target characters</param>
		public override Steering Steer(Agent agent, List<Agent> entities)
		{
			Vector3 vect = Vector3.zero;
			Steering steeringUpdate = new Steering();
			// An empty list gives zero steering. Every agent in the list is averaged, with no
			// entries excluded.
			if (entities.Count > 0)
			{
				for (int i = 0; i < entities.Count; i++)
				{
					Agent a = entities[i];
					vect += a.Kinematic.Position;
				}
				vect /= (float)entities.Count;
				Kinematic k = new Kinematic();
				k.Position = vect;
				steeringUpdate = Steer(agent.Kinematic, k);
			}
			return steeringUpdate;
		}
	}
}
