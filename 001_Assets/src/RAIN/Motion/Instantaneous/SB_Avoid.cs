/*
 * Steers an agent away from whatever it is predicted to collide with first. The Kinematic overload
 * simply separates from the target. The list overload finds the neighbour whose closest approach
 * comes soonest within the time horizon and separates from that neighbour's predicted spot. The
 * obstacle overload does the same for obstacles ahead, ignores ones low enough to step over, and
 * returns a sideways velocity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RAIN.Core;

// *******************************************************************************
// This is based on the instantaneous steering behavior for Avoid, so it produces
// the necessary change in velocity instantly, rather than as a result of some force
// that then results in acceleration.
// *******************************************************************************

namespace RAIN.Motion.Instantaneous
{
	public class SB_Avoid : SteeringBehavior
	{
		private float m_Threshold;
		private float m_TimeHorizon;
		private float m_DecayCoef;
		
		SB_Separate m_SeparateBehavior;
		
		public SB_Avoid(float threshold, float decaycoef, float timehorizon)
		{
			// The stored threshold is twice the argument: a threshold of 1 gives 2 here, which
			// also feeds the separation behavior.
			m_Threshold = threshold * 2;
			m_DecayCoef = decaycoef;
			m_TimeHorizon = timehorizon;
			m_SeparateBehavior = new SB_Separate(m_Threshold, decaycoef);
		}

		public override Steering Steer(Kinematic agent, Kinematic target)
		{
			return m_SeparateBehavior.Steer(agent, target);
		}

		// currently assumes circular, but we could use bounding extends if there was a
		//  way to have the gameobject position at the base, and get the x/z extends
		public override Steering Steer(Agent agent, List<Agent> entities)
		{
			float shortestTime = float.MaxValue;
			PhysicalEntity firstTarget = null;
			float firstMinSeparation = 0;
			float firstDistance = 0;
			Vector3 firstRelativePos = Vector3.zero;
			Vector3 firstRelativeVel = Vector3.zero;

			if (entities.Count == 0)
				return Steering.Zero;
			
			for (int i = 0; i < entities.Count; i++)
			{
				PhysicalEntity target = entities[i];
				
				if (agent.IsSelf(target))
					continue;

				Vector3 relativePos = target.Kinematic.Position - agent.Kinematic.Position;
				Vector3 relativeVel = target.Kinematic.Velocity - agent.Kinematic.Velocity;
				float relativeSpeed = relativeVel.magnitude;
				float relativeVelocity = relativeVel.sqrMagnitude;
				// Time of closest approach: relative position (10,0,0) and relative velocity
				// (-2,0,0) give -(-20/4) = 5; a negative result means the two are already moving
				// apart.
				float timeToCollision = -(Vector3.Dot(relativePos,relativeVel) / relativeVelocity);
				float distance = relativePos.magnitude;
				// Gap left at the closest moment as estimated here: in the example |10 - 2*5| = 0,
				// a head-on meeting.
				float minSeparation = Math.Abs(distance - relativeSpeed * timeToCollision);
				
				if (minSeparation < m_Threshold &&
					timeToCollision > 0 && 
					timeToCollision < shortestTime && 
					timeToCollision < m_TimeHorizon)
				{
					shortestTime = timeToCollision;
					firstTarget = target;
					firstMinSeparation = minSeparation;
					firstDistance = distance;
					firstRelativePos = relativePos;
					firstRelativeVel = relativeVel;
				}
			}
			
			// if we didn't find a target above, there's no other option than to return Zero
			if (firstTarget == null)
				return Steering.Zero;
			
			Kinematic fakeTarget = new Kinematic();
			// If already touching or inside the threshold, separate from the current position;
			// otherwise from where the target will be at the predicted time.
			if (firstMinSeparation <= 0 || firstDistance < m_Threshold)
				fakeTarget.Position = firstTarget.Kinematic.Position;
			else 
				fakeTarget.Position = firstTarget.Kinematic.Position + firstTarget.Kinematic.Velocity * shortestTime;

			return m_SeparateBehavior.Steer(agent.Kinematic, fakeTarget);
		}
		
		public Steering Steer(Agent agent, float separateThreshold, float avoidStrength, ICollection<PhysicalEntity> obstacles)
		{
			float shortestTime = float.MaxValue;
			PhysicalEntity firstTarget = null;
			float firstMinSeparation = 0;
			float firstDistance = 0;
			Vector3 firstRelativePos = Vector3.zero;
			Vector3 firstRelativeVel = Vector3.zero;
			float firstOrientation = 0;
			float rad = 0;
			float lastrad = 0;

			if (obstacles.Count == 0)
				return Steering.Zero;

			// A stationary agent has no heading to avoid along, so it gets no steering.
			Vector3 direction = agent.Kinematic.Velocity;
			if (Mathf.Approximately(direction.magnitude,0f))
				return Steering.Zero;

			if (agent.Collider == null)
				rad = agent.Radius;
			else
				rad = (agent.Collider.bounds.extents.x + agent.Collider.bounds.extents.y) / 2;

			// With no usable size, the agent radius falls back to half the stored threshold, that
			// is, the original constructor argument.
			if (Mathf.Approximately(rad,0f))
				rad = (m_Threshold/2);
				
			foreach (PhysicalEntity target in obstacles)
			{
				Vector3 relativePos = target.Kinematic.Position - agent.Kinematic.Position;
				
				// Only obstacles level with or in front of the agent's direction of travel are
				// considered.
				if(Vector3.Dot(relativePos,agent.Kinematic.Velocity) >= 0)
				{
					Vector3 relativeVel = agent.Kinematic.Velocity - target.Kinematic.Velocity;
					float relativeSpeed = relativeVel.magnitude;
					float relativeVelocity = relativeVel.sqrMagnitude;
					// Relative velocity here is agent minus target, so a positive time means an
					// approaching obstacle.
					float timeToCollision = Vector3.Dot(relativePos,relativeVel) / relativeVelocity;
					float distance = relativePos.magnitude;
					float minSeparation = Math.Abs(distance - relativeSpeed * timeToCollision);
					if(target.Collider == null)
						lastrad = rad + target.Radius;
					else
					{
						// The obstacle's half-width is the larger projection of its horizontal
						// extents onto the horizontal direction perpendicular to the line of
						// sight, i.e. its apparent width seen from the agent.
						Vector3	LookXZ = Vector3.Cross(relativePos,Vector3.up);
						Vector3 LookXZDir = LookXZ.normalized;
						Vector3 RightTarg = new Vector3(target.Collider.bounds.extents.x, 0f, target.Collider.bounds.extents.z);
						Vector3 LeftTarg = new Vector3(target.Collider.bounds.extents.x, 0f, -target.Collider.bounds.extents.z);
						float RightTargProj = Mathf.Abs(Vector3.Dot(LookXZDir,RightTarg));
						float LeftTargProj = Mathf.Abs(Vector3.Dot(LookXZDir,LeftTarg));
						float ColliderRad = Mathf.Max(RightTargProj, LeftTargProj);
						lastrad = rad + ColliderRad;
					}
					if (lastrad < m_Threshold)
					lastrad = m_Threshold;
					
					if (minSeparation < lastrad)
					{
						// At the moment of contact, compare the bottom of the agent with the
						// top of the obstacle to see whether the agent could simply step over it.
						float tOffset = 0f;
						float Height = 0f;
						// How long before closest approach the gap first shrinks to the combined
						// radius, so the height check samples the moment of contact.
						tOffset = (lastrad - minSeparation) / relativeSpeed;
						Vector3 vChk;
						if (agent.Collider == null)
						{
							vChk = agent.Kinematic.Position + agent.Kinematic.Velocity * (timeToCollision - tOffset);
							vChk.y = vChk.y - agent.Radius;
						}
						else
						{
							vChk = agent.Collider.bounds.center + agent.Kinematic.Velocity * (timeToCollision - tOffset);
							vChk.y = vChk.y - agent.Collider.bounds.extents.y;
						}
						Vector3 yChk;
						if (target.Collider == null)
						{
							yChk = target.Kinematic.Position + target.Kinematic.Velocity * (timeToCollision - tOffset);
							Height = yChk.y + target.Radius;
						}
						else
						{
							yChk = target.Collider.bounds.center + target.Kinematic.Velocity * (timeToCollision - tOffset);
							Height = yChk.y + target.Collider.bounds.extents.y;
						}
						// Avoid only obstacles too high to step over
						if (Height > (vChk.y + agent.Kinematic.StepUpHeight) && timeToCollision > 0 && timeToCollision < shortestTime && timeToCollision < m_TimeHorizon)
						{
							// Reached only for obstacles too tall to step over: with the agent's
							// bottom at 0 and StepUpHeight 0.5, a top at 0.8 qualifies and one at
							// 0.3 does not.
							shortestTime = timeToCollision;
							firstTarget = target;
							firstMinSeparation = minSeparation;
							firstDistance = distance;
							firstRelativePos = relativePos;
							firstOrientation = MathUtils.AngleDir(agent.Kinematic.Velocity,relativePos,Vector3.up);
						}
					}
				}
			}
			
			// if we didn't find a target above, there's no other option than to return Zero
			if (firstTarget == null)
				return Steering.Zero;
			
			Kinematic fakeTarget = new Kinematic();
			// Here lastrad holds the combined radius computed for the last obstacle the loop
			// examined.
			if (firstMinSeparation <= 0 || firstDistance < lastrad)
				fakeTarget.Position = firstTarget.Kinematic.Position;
			else 
				fakeTarget.Position = firstTarget.Kinematic.Position + firstTarget.Kinematic.Velocity * shortestTime;
			
			// sep is the caller's separation distance plus the chosen obstacle's size, averaged
			// from its x and y extents when it has a collider.
			float sep = separateThreshold;
			if(firstTarget.Collider == null)
				sep += firstTarget.Radius;
			else
				sep += ((firstTarget.Collider.bounds.extents.x + firstTarget.Collider.bounds.extents.y) / 2);
			
			Vector3 vertvel = agent.Kinematic.Velocity;
			vertvel.y = 0;
			// Crossing the flattened velocity with up gives a horizontal direction at right angles
			// to the heading; the sign of firstOrientation picks which way to push.
			Vector3 Left = Vector3.Cross(vertvel,Vector3.up);
			Vector3 dir = Left.normalized;

			Steering avoid = Steering.Zero;
			
			float diff = (m_DecayCoef * (sep - firstDistance));
			// Push strength is the squared scaled gap, capped: decay 2, sep 3 and distance 2 give
			// (2*1)^2 = 4, limited to MaxSpeed 5 times avoidStrength 0.5 = 2.5.
			float clampval = Mathf.Min(diff*diff,agent.Kinematic.MaxSpeed*avoidStrength);
			
			dir = dir * clampval;
			
			if(firstOrientation > 0)
				avoid.Velocity = dir;
			else
				avoid.Velocity = Vector3.zero - dir;

			return avoid;
		}
	}
}
