using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RAIN.Core;
using RAIN.Motion;
using RAIN.Motion.Instantaneous;
using RAIN.Sensors;
using RAIN.Action;

namespace RAIN.Path
{
	/// <summary>
	/// This serializable class manages navigational and movement behaviors.
	/// It is solely responsible for performing movement behaviors for
	/// an agent, however, it is also abstract, and cannot be used to
	/// create a movement manager for an agent.
	/// </summary>
	[System.Serializable]
	public abstract class CustomPathManager : PathManager
	{
		protected CustomPathManager()
		{
		}
		
		public float closeEnoughDistance = 0.1f;
		public float closeEnoughAngle = 5.0f;
		public float faceBeforeMoveAngle = 90.0f;
		public bool avoidObstacles = true;
		public float avoidRadius = 0.5f;
		public float avoidanceSmoothingTime = 0.3f;
		public float avoidanceChecksPerSecond = 30;
		public float avoidanceStrength = 2.0f;
		public string chooseMoveTargetAction;
		public int maxPathFindStepsPerFrame = 100;
		public string graphFilename;
		public bool allow3DLook = false;
		
		[System.NonSerialized] private bool _initialized = false;
		[System.NonSerialized] private ObstacleAvoidanceCollider _obstacleAvoidance;
		[System.NonSerialized] private int _currentQuantized;
		[System.NonSerialized] private float _avoidCountdown = 0;
		
		[System.NonSerialized] private ICollection<PhysicalEntity> _obstacles;
		[System.NonSerialized] private Steering _totalAvoidance;
		[System.NonSerialized] private WaypointPathFollower _followPath;
		[System.NonSerialized] private PathGraph _pathGraph;
		[System.NonSerialized] private FindPathToTarget _pathFinding;
		[System.NonSerialized] private bool _resetPath = true;
		[System.NonSerialized] private Vector3 _lastTargetPosition = Vector3.zero;
		
		#region Path Graph Management
		
		public abstract PathGraph LoadPathGraphFromFile(string filename, bool replaceExistingGraph);
		
		/// <summary>
		/// A static reference dictionary for all loaded path graphs.
		/// </summary>
		[System.NonSerialized] private static Dictionary<string, PathGraph> _pathGraphs = new Dictionary<string, PathGraph>();
		
		/// <summary>
		/// Removes all PathGraph objects that were stored as shared.
		/// </summary>
		public static void ClearSharedGraphs()
		{	
			_pathGraphs.Clear();
		}
		
		/// <summary>
		/// Retrieves a shared PathGraph object, given the original filename.
		/// </summary>
		/// <param name="filename">The filename as specified when loading.</param>
		/// <returns>A matching PathGraph, or null if one is not available.</returns>
		public static PathGraph RetrieveGraph(string filename)
		{
			if (_pathGraphs.ContainsKey(filename) == true)
			{
				return _pathGraphs[filename] as PathGraph;
			}
			return null;
		}
		
		/// <summary>
		/// Stores the path graph object to a dictionary of shared path graphs.
		/// Whether the object is effectively shared or not depends solely
		/// on the PathManager implementation.
		/// </summary>
		/// <param name="filename">FileName of the path graph object as it is loaded.</param>
		/// <param name="pg">A PathGraph object to store.</param>
		public static void StoreGraph(string filename, PathGraph pg)
		{
			if (_pathGraphs.ContainsKey(filename) == true)
			{
				return;
			}
			_pathGraphs.Add(filename, pg);
		}

		/// <summary>
		/// Stores the path graph object to a dictionary of shared path graphs,
		/// overwriting any existing path graph that already resides at the
		/// path graph's key location. Whether the object is effectively
		/// shared or not depends solely on the PathManager implementation.
		/// </summary>
		/// <param name="filename">FileName of the path graph object as it is loaded.</param>
		/// <param name="pg">A PathGraph object to store.</param>
		public static void ReplaceGraph(string filename, PathGraph pg)
		{
			if (_pathGraphs.ContainsKey(filename) == true)
			{
				_pathGraphs.Remove(filename); // in testing it was faster to remove the key than to simply overwrite it
			}
			_pathGraphs.Add(filename, pg);
		}
		
		#endregion
		
		#region Base Class Overrides
		
		/// <summary>
		/// Clears the initialization flag.  In environments that can't serialize
		/// object references, very similar information to ReInit might be handled
		/// in a subclass that overloads OnDeserialization.
		/// </summary>
		public override void ReInit()
		{
			_initialized = false;
		}

		/// <summary>
		/// Without knowing the agent, we can still re-initialize appropriately.  In environments
		/// that can't serialize object references, very similar information to ReInit might be
		/// handled in a subclass that overloads OnDeserialization.
		/// </summary>
		public override void ReInit(Agent agent)
		{
			_initialized = false;
			InitializeMovement(agent);
		}
		
		/// <summary>
		/// Initializes movement values and configures movement objects. Serialized
		/// environments that can't save object references might benefit from storing
		/// this information in an OnDeserialize method -- an environment in which it
		/// calls the default constructor and ignores the return value.  This method
		/// then becomes a helpful re-initialization method.
		/// </summary>
		protected void InitializeMovement(Agent agent)
		{
			if (_initialized == true)
			{
				return;
			}
			
			_avoidCountdown = 0;
			
			_totalAvoidance = new Steering();
			_followPath = new WaypointPathFollower();
			_pathFinding = new FindPathToTarget();
			_pathFinding.maxIterationsPerFrame = maxPathFindStepsPerFrame;
			
			// set initial contexts
			agent.actionContext.SetContextItem<float>("__closeEnoughDistance", closeEnoughDistance);
			agent.actionContext.SetContextItem<float>("__closeEnoughAngle", closeEnoughAngle);
			agent.actionContext.SetContextItem<PathBase>("__pathToTarget", null);
			
			// all path managers should gracefully handle null path graphs
			_pathGraph = LoadPathGraphFromFile(graphFilename, false);
			
			_followPath.chooseMoveTargetAction = RAIN.Action.Action.LoadActionInstance(chooseMoveTargetAction);
			
			if (avoidObstacles == true)
			{
				// so that we don't directly detect ourselves as an obstacle
				Collider[] ours = agent.Avatar.GetComponentsInChildren<Collider>();
				_obstacleAvoidance = agent.Avatar.GetComponentInChildren<ObstacleAvoidanceCollider>() as ObstacleAvoidanceCollider;
				if (_obstacleAvoidance != null)
				{
					_obstacleAvoidance.IgnoreColliders(ours);
				}
			}
			
			_followPath.SetActionContext(agent.actionContext);
			_resetPath = true;
			
			_initialized = true;
		}
		
		/// <summary>
		/// Moves to the position over a certain delta time, doing whatever obstacle
		/// avoidance and path following is necessary.
		/// </summary>
		/// <param name="agent">
		/// The agent to move.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate.
		/// </param>
		/// <param name="position">
		/// The position to move to.
		/// </param>
		/// <returns>
		/// True if the character has reached the position, false otherwise.
		/// </returns>
		public override bool MoveTo(RAIN.Core.Agent agent, float deltaTime, Vector3 position)
		{
			// set the vector target and then move
			
			moveTarget.VectorTarget = position;
			return DoMove(agent, deltaTime);
		}
		
		/// <summary>
		/// Moves the agent towards its get move target. If the move target and look target
		/// are not that same, it uses the look target as the facing direction when the agent
		/// is close to the target.
		/// </summary>
		/// <param name="agent">
		/// The agent to move.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate.
		/// </param>
		/// <returns>
		/// True if the character has reached the move target, false otherwise.
		/// </returns>
		public override bool Move(RAIN.Core.Agent agent, float deltaTime)
		{
			return DoMove(agent, deltaTime);
		}
		
		private bool DoMove(RAIN.Core.Agent agent, float deltaTime)
		{
			// We should know a look at target here, but usually we can infer it from our movement!
			
			bool done = false;
			
			// check our initialization
			
			InitializeMovement(agent);
			
			// safe to continue, but if there are no targets there is nothing to do!
			
			if (moveTarget == null)
			{
				return true;
			}
			Kinematic moveTargetKinematic = moveTarget.GetMoveTarget(deltaTime);
			if (moveTargetKinematic == null)
			{
				return true;
			}
			
			// maintain proper values for movement
			
			Vector3 moveTargetPosition = moveTargetKinematic.Position;
			moveTarget.SaveLastPosition();
			agent.actionContext.SetContextItem<float>("__closeEnoughDistance", closeEnoughDistance);
			agent.actionContext.SetContextItem<float>("__closeEnoughAngle", closeEnoughAngle);
			if ((lookTarget == null) || (lookTarget.TargetType == MoveLookTargetType.None))
			{
				agent.actionContext.SetContextItem<float>("__faceBeforeMoveAngle", faceBeforeMoveAngle);
			}
			else
			{
				agent.actionContext.SetContextItem<float>("__faceBeforeMoveAngle", 360.0f); // always supercede
			}
			agent.actionContext.SetContextItem<MoveLookTarget>("__agentMoveTarget", moveTarget);
			
			if (_resetPath == true)
			{
				_lastTargetPosition = moveTargetPosition;
				_currentQuantized = -1;
				_followPath.SetActionContext(agent.actionContext);
				_followPath.Start(agent, deltaTime);
				_resetPath = false;
			}

			Vector3 flatDelta = agent.Kinematic.Position - moveTargetPosition;
			flatDelta.y = 0;
			if ((flatDelta.magnitude < closeEnoughDistance) &&
			    (Mathf.Abs(agent.Kinematic.Position.y - moveTargetPosition.y) <= Mathf.Max(closeEnoughDistance, agent.Kinematic.StepUpHeight)))
			{
				// we're already close enough
				return true;
			}
			
			if (_pathGraph == null)
			{
				// no path graph, fall back to direction based
				SimpleSteering.DoDirectMovement(agent, moveTarget.GetMoveTarget(deltaTime), closeEnoughDistance, closeEnoughAngle, faceBeforeMoveAngle, false, false, deltaTime);
			}
			else
			{
				// first check if we never did a graph find, or if we don't have a path to execute
				
				PathBase tmp = agent.actionContext.GetContextItem<PathBase>("__pathToTarget");
				if (tmp == null)
				{
					// we don't have a path, find one if we can
					bool findSuccess = GetPathToMoveTarget(agent, deltaTime, true, out tmp);
					
					// if we have a path, or if we failed, do something appropriate
					if (findSuccess == true)
					{
						if (tmp == null)
						{
								done = true;
						}
						_followPath.Stop(agent, deltaTime);
						_followPath.Start(agent, deltaTime);
						_currentQuantized = _pathGraph.Quantize(moveTargetPosition);
						_lastTargetPosition = moveTargetPosition;
					}
				}
				else
				{
					int moveQ;
					// we do have a path, make sure only to update if we need to
					if ((Mathf.Approximately((_lastTargetPosition - moveTargetPosition).magnitude, 0.0f) == false) && (_pathGraph != null))
					{
						moveQ = _pathGraph.Quantize(moveTargetPosition);
						if (_currentQuantized != moveQ)
						{
							bool findSuccess = GetPathToMoveTarget(agent, deltaTime, true, out tmp);
							// if we have a path, or if we failed, do something appropriate
							if (findSuccess == true)
							{
								if (tmp == null)
								{
									done = true;
								}
								_followPath.Stop(agent, deltaTime);
								_followPath.Start(agent, deltaTime);
								_currentQuantized = moveQ;
								_lastTargetPosition = moveTargetPosition;
							}
						}
						else
						{
							_lastTargetPosition = moveTargetPosition;
						}
					}
					else
					{
						_lastTargetPosition = moveTargetPosition;
						
						if (_pathFinding.inProgress == true)
						{
							_pathFinding.Stop(agent, deltaTime);
						}
					}
				}
				
				// if done, return now, do not move
				if (done == true)
				{
					return false; // can't move where there none to go
				}
				
				if (tmp != null)
				{
					_followPath.Execute(agent, deltaTime);
				}
			}
			
			// post processing
			
			if (avoidObstacles == true)
			{
				DoAvoid(agent, deltaTime);
			}
			
			return false;
		}
		
		/// <summary>
		/// Resets the path search for when something changes internal
		/// to the path manager causes it to break expectations. If serializing
		/// a path manager that might have non-serialized elements in the middle
		/// of its path search -- this method is useful for restoring it to a
		/// reasonable state for simple serialization cases.
		/// </summary>
		/// <param name="agent">The path manager has a hidden method for resetting
		/// its internal path finder, but needs an actual agent to do this. The
		/// agent provides access to the action context, which is used in this
		/// method.</param>
		public override void ResetPathfindingSearch(Agent agent)
		{
			if (_pathFinding != null)
			{
				_pathFinding.Stop(agent, 0);
				_pathFinding = new FindPathToTarget();
			}
		}
		
		/// <summary>
		/// Plans a path by executing an actual pathfinding step so that the pathfinding can become immediately
		/// available.
		/// </summary>
		/// <param name="agent">
		/// The agent for whom to plan the path.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate. 
		/// </param>
		/// <param name="path">
		/// If successful, the path to the agent's move target, otherwise null.
		/// </param>
		/// <returns>
		/// True if successful, false if in progress. 
		/// </returns>
		public override bool PrePath(Agent agent, float deltaTime, out PathBase path)
		{
			path = null;
			
			// check our initialization
			
			InitializeMovement(agent);
			
			// safe to continue, but if there are no targets there is nothing to do!
			
			if (moveTarget == null)
			{
				return true;
			}
			Kinematic moveTargetKinematic = moveTarget.GetMoveTarget(deltaTime);
			if (moveTargetKinematic == null)
			{
				return true;
			}
			
			Vector3 moveTargetPosition = moveTargetKinematic.Position;
			moveTarget.SaveLastPosition();
			if (_pathGraph == null)
			{
				// no path graph, nothing to plan
				return true;
			}
			bool pathfindingResult = GetPathToMoveTarget(agent, deltaTime, true, out path);
			
			if (pathfindingResult == true)
			{
				_followPath.Stop(agent, deltaTime);
				_followPath.Start(agent, deltaTime);
				_currentQuantized = _pathGraph.Quantize(moveTargetPosition);
				_lastTargetPosition = moveTargetPosition;
			}
			
			return pathfindingResult;
		}
		
		/// <summary>
		/// Gets a path given the agent's move target.  This will call all necessary methods in order to procure
		/// a valid path given the path graph loaded, the agent's move target and its own position.
		/// </summary>
		/// <param name="agent">
		/// The agent for whom to plan the path.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate. 
		/// </param>
		/// <param name="setPathInActionContext">
		/// Whether or not the path should be set in the AI's action context.
		/// </param>
		/// <param name="path">
		/// If successful, the path to the follow, otherwise null.
		/// </param>
		/// <returns>
		/// True if successful, false if in progress.
		/// </returns>
		public override bool GetPathToMoveTarget(Agent agent, float deltaTime, bool setPathInActionContext, out PathBase path)
		{
			bool findSuccess = false;
			path = null;
			if (_pathFinding.inProgress == true)
			{
				findSuccess = (_pathFinding.Execute(agent, deltaTime) == RAIN.Action.Action.ActionResult.RUNNING);
			}
			else
			{
				_pathFinding.SetActionContext(agent.actionContext);
				if (_pathGraph is NavGridMultiRegionGraph)
				{
					((NavGridMultiRegionGraph)_pathGraph).stepUpHeight = agent.Kinematic.StepUpHeight;
				}
				_pathFinding.pathGraph = _pathGraph;
				_pathFinding.pathTarget = moveTarget.GetMoveTarget(deltaTime);
				_pathFinding.Start(agent, deltaTime);
				findSuccess = (_pathFinding.Execute(agent, deltaTime) == RAIN.Action.Action.ActionResult.RUNNING);
			}
			
			if (findSuccess == true)
			{
				return false;
			}
			
			path = _pathFinding.foundPath;
			
			if (setPathInActionContext == true)
			{
				agent.actionContext.SetContextItem<PathBase>("__pathToTarget", path);
			}
			_pathFinding.Stop(agent, deltaTime);
			
			return true;
		}
		
		/// <summary>
		/// Tries to face the agent towards a given position, using direct turns.
		/// </summary>
		/// <param name="agent">
		/// The agent to locomote.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate.
		/// </param>
		/// <param name="position">
		/// The position to face.
		/// </param>
		/// <returns>
		/// True if the character has reached the position in an angularly acceptable fashion.
		/// </returns>
		public override bool LookAt(RAIN.Core.Agent agent, float deltaTime, Vector3 position)
		{
			// set the vector target and then look
			
			lookTarget.VectorTarget = position;
			return DoLook(agent, deltaTime);
		}
		
		/// <summary>
		/// Tries to face the agent towards its look target.
		/// </summary>
		/// <param name="agent">
		/// The agent to locomote.
		/// </param>
		/// <param name="deltaTime">
		/// The time over which to look at the target.
		/// </param>
		/// <returns>
		/// Returns true if the look direction is achieved.
		/// </returns>
		public override bool Look(RAIN.Core.Agent agent, float deltaTime)
		{
			return DoLook(agent, deltaTime);
		}
		
		private bool DoLook(RAIN.Core.Agent agent, float deltaTime)
		{
			// always try to do direct movement
			// turn toward the look target
			
			// check our initialization
			
			InitializeMovement(agent);
			
			// safe to continue, but if there are no targets there is nothing to do!
			
			if (lookTarget == null)
			{
				return true;
			}
			Kinematic lookTargetKinematic = lookTarget.GetMoveTarget(deltaTime);
			if (lookTargetKinematic == null)
			{
				return true;
			}
			
			// maintain proper values for movement
			
			lookTarget.SaveLastPosition();
			agent.actionContext.SetContextItem<float>("__closeEnoughDistance", closeEnoughDistance);
			agent.actionContext.SetContextItem<float>("__closeEnoughAngle", closeEnoughAngle);
			
			// set result to try
			
			bool result = false;
			
			Vector3 angDelta = MathUtils.GetLookAtVector(agent.Kinematic, lookTargetKinematic) - agent.Kinematic.Orientation;
			angDelta = MathUtils.WrapAngles(angDelta);
			result = Mathf.Abs(angDelta.y) <= closeEnoughAngle;
			if ((result == true) && (allow3DLook == true) &&
			    ((Mathf.Abs(angDelta.x) > closeEnoughAngle) || (Mathf.Abs(angDelta.z) > closeEnoughAngle)))
			{
			    // don't set it to true in this case, it's inconclusive result from dot products
                result = false;
			}
			
			SB_Face facing = new SB_Face(Time.deltaTime, 12.0f, closeEnoughAngle);
			Steering steering = facing.Steer(agent.Kinematic, lookTargetKinematic);
			
			if (allow3DLook == false)
			{
				steering.AngularVelocity = new Vector3(0, steering.AngularVelocity.y, 0);
			}
			
			agent.Kinematic.SetAngularVelocity(steering.AngularVelocity);
			
			return result;
		}
		
		/// <summary>
		/// Modifies the agent's current velocity and/or angular velocity to avoid obstacles,
		/// using the agent's kinematics as the absolute sense of velocity.
		/// </summary>
		/// <param name="agent">
		/// The agent to locomote.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate.
		/// </param>
		public void Avoid(RAIN.Core.Agent agent, float deltaTime)
		{
			DoAvoid(agent, deltaTime);
		}
		
		/// <summary>
		/// Modifies the agent's current velocity and/or angular velocity to avoid obstacles,
		/// using the agent's kinematics as the absolute sense of velocity.
		/// </summary>
		/// <param name="agent">
		/// The agent to locomote.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate.
		/// </param>
		private void DoAvoid(RAIN.Core.Agent agent, float deltaTime)
		{
			// make sure we're initialized
			
			InitializeMovement(agent);
			
			// we need an actual collider to do the checks
			
			if (_obstacleAvoidance == null)
			{
				return;
			}
			
			// not going there, no use avoiding
			
			if (Mathf.Approximately(agent.Kinematic.Speed, 0.0f))
			{
				return;
			}
			
			// start off by making sure all necessary inforamtion exists
			
			if (moveTarget == null)
			{
				return;
			}
			
			Kinematic deltaKinematic = new Kinematic(agent.Kinematic);
			float distance = (agent.Kinematic.Position - moveTarget.GetMoveTarget(deltaTime).Position).magnitude;
			float lookAheadTime = distance/agent.Kinematic.Speed;
			
			SB_Avoid avoid = new SB_Avoid(avoidRadius, 0.75f, lookAheadTime);
			
			// check if we should update collision
			
			_avoidCountdown -= deltaTime;
			if (_avoidCountdown < 0)
			{
				_obstacles = _obstacleAvoidance.Obstacles;
				if ((_obstacles != null) && (_obstacles.Count > 0))
				{
					Kinematic freezeKinematic = agent.Kinematic;
					agent.Kinematic = deltaKinematic;
					if (deltaTime < avoidanceSmoothingTime)
					{
						float factor = (deltaTime / avoidanceSmoothingTime);
						Steering latest = avoid.Steer(agent, _obstacleAvoidance.Radius, avoidanceStrength, _obstacles);
						_totalAvoidance = _totalAvoidance * (1.0f - factor) + latest * factor;
					}
					else
					{
						_totalAvoidance = avoid.Steer(agent, _obstacleAvoidance.Radius, avoidanceStrength, _obstacles);
					}
					agent.Kinematic = freezeKinematic;
				}
				if (avoidanceChecksPerSecond > 0)
				{
					_avoidCountdown += (1.0f / avoidanceChecksPerSecond);
				}
				if (_avoidCountdown < 0)
				{
					_avoidCountdown = 0;
				}
			}
			
			// add the total avoidance to the agent's current kinematic
			
			agent.Kinematic.AddVelocity(_totalAvoidance.Velocity, _totalAvoidance.AngularVelocity, false);
		}
		#endregion
	}
}
