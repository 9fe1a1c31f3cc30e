/*
 * Pulls an agent toward a group's centre: both list overloads average positions into a temporary
 * target and hand it to the Kinematic overload, which acts only when that centre lies within the
 * threshold.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RAIN.Core;

// *******************************************************************************
// This is based on the instantaneous steering behavior for Cohesion, so it produces
// the necessary change in velocity instantly, rather than as a result of some force
// that then results in acceleration.
// *******************************************************************************

namespace RAIN.Motion.Instantaneous
{
	public class SB_Cohesion : SteeringBehavior
	{
		private float _Threshold;
		private float _DecayCoef;
		
		public SB_Cohesion(float threshold, float decaycoef)
		{
			_Threshold = threshold;
			_DecayCoef = decaycoef;
		}
	
		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			Steering result = new Steering();
			Vector3 direction = target.Position - agent.Position;
			float distance = direction.magnitude;
			if (distance < _Threshold)
			{
				// Pull grows as the agent nears the centre: decay 2, threshold 10 and distance 4
				// give 2*2*6 = 24, capped at MaxSpeed.
				float strength = Mathf.Min(_DecayCoef * _DecayCoef * (_Threshold - distance), agent.MaxSpeed);
				direction.Normalize();
				result.Velocity = direction * strength;
			}
			
			return result;
		}

		public override Steering Steer(Kinematic agent, GameObject[] entities)
		{
			Vector3 centerOfMass = Vector3.zero;
			Steering vel = new Steering();
			int j = 0;
			
			for (int i = 0; i < entities.Length; i++)
			{
				// Null entries are skipped and not counted, so j is the divisor for the average.
				if (entities[i] == null)
					continue;
				
				centerOfMass += entities[i].transform.position;
				j++;
			}
			
			// With no non-null entities, the default Steering is returned as constructed.
			if (j > 0)
			{
				centerOfMass /= j;
				Kinematic target = new Kinematic();
				target.Position = centerOfMass;
				vel = Steer(agent, target);
			}
			
			return vel;
		}
		
		public override Steering Steer(Agent agent, List<Agent> entities)
		{
			Vector3 centerOfMass = Vector3.zero;
			Steering vel = new Steering();
			
			if (entities.Count > 0)
			{
				for (int i = 0; i < entities.Count; i++)
				{
					Agent entity = entities[i];
					centerOfMass += entity.Kinematic.Position;
				}
				
				// Every entry is averaged, including the agent itself if the list holds it.
				centerOfMass /= entities.Count;
				Kinematic target = new Kinematic();
				target.Position = centerOfMass;
				vel = Steer(agent.Kinematic, target);
			}
			
			return vel;
		}
	}
}
