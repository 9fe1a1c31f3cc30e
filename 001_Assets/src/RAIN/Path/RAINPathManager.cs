using System;
using UnityEngine;
using System.Collections.Generic;
using RAIN.Core;
using RAIN.Action;
using RAIN.Motion.Instantaneous;
using RAIN.Path.Dynamic;
using RAIN.Sensors;
using Object = UnityEngine.Object;
using TargetType = RAIN.Core.MoveLookTargetType;

namespace RAIN.Path
{
    [Serializable]
    [AddComponentMenu("RAIN/Path/RAINPathManager")]
	public class RAINPathManager : PathManager
	{
		#region Exposed Editor Controls

	    public bool avoidObstacles = false;
		public bool useNavigationGrid = false;
        public bool useWaypointCollection = false;
        public GameObject waypointCollection = null;
		public bool allow3DMovement = false;
		public bool allow3DLook = false;
		public bool drawPaths = false;
		public float closeEnoughDistance = 0.1f;
		public float closeEnoughAngle = 5.0f;
		public float faceBeforeMoveAngle = 90.0f;

	    // Obstacle Avoidance Settings
	    public float avoidRadius = 0.5f;
	    public float avoidanceSmoothingTime = 0.3f;
	    public float avoidanceChecksPerSecond = 30.0f;
	    public float avoidanceStrength = 2.0f;

	    // Path Finding Settings
	    public int maxPathFindStepsPerFrame = 100;
	    public string navgridFilename = "";
        
		#endregion

		private Agent agent;
        [NonSerialized]
        private bool isInit = false;
        [NonSerialized]
        private bool noPath = true;

        [NonSerialized]
        public WaypointPathGraph waypointPathGraph;
        [NonSerialized] 
		public NavGridMultiRegionGraph gridPathGraph;
        [NonSerialized]
        private ObstacleAvoidanceCollider obstacleAvoidanceCollider = null;

		// Internal pathfinding states
	    [NonSerialized]
	    private float timeToWaitToAvoid = 0;
        [NonSerialized]
        private ICollection<PhysicalEntity> obstaclesAroundMe = null;
        [NonSerialized]
        private Steering pathAvoidSteering;
        [NonSerialized]
	    private int mostRecentQuantizedCellIndex;
        [NonSerialized]
        private Vector3 oldMoveTargetPosition = Vector3.zero;
        [NonSerialized]
	    private WaypointPathFollower waypointPathFollower = null;
        [NonSerialized]
        private PathGraph currentPathGraph = null;
        [NonSerialized] 
		private FindPathToTarget findPathToTarget = null;
        [NonSerialized] 
        private GraphModifier[] modifiers = null;

        [NonSerialized]
		public static List<GraphModifier> graphModifiers = new List<GraphModifier>();
        public static void ResetGraphModifiers()
        {
            graphModifiers.Clear();
        }

		public override void ReInit() 
		{
			isInit = false;
		}

		public override void ReInit(Agent agent) 
		{
			isInit = false;
			this.Init(agent);
		}

        [NonSerialized]
        private static Dictionary<string, PathGraph> pathGraphRepository = new Dictionary<string, PathGraph>();

        private void Init(Agent agent)
		{
			this.agent = agent;
            
            if (this.isInit)
            {
                return;  // already initialized
            }

	        timeToWaitToAvoid = 0; 

            pathAvoidSteering = new Steering();
			waypointPathFollower = new WaypointPathFollower();
			findPathToTarget = new FindPathToTarget();
			findPathToTarget.maxIterationsPerFrame = maxPathFindStepsPerFrame;
            modifiers = agent.Avatar.GetComponentsInChildren<GraphModifier>();
            
            // ensure that all actions have access to the close enough distance/angle, and path to target
            // defaults allow over-write on a per action basis if necessary
		    agent.actionContext.SetContextItem<float>("__closeEnoughDistance", closeEnoughDistance);
		    agent.actionContext.SetContextItem<float>("__closeEnoughAngle", closeEnoughAngle);
		    agent.actionContext.SetContextItem<PathBase>("__pathToTarget", null);

            // reset our ability to request a path
            currentPathGraph = null;
            if (useNavigationGrid)
            {
                // Load graph
                if (navgridFilename != null)
                {
                    gridPathGraph = (NavGridMultiRegionGraph)RetrieveGraph(navgridFilename);
                    if (gridPathGraph == null) 
                    {
                        LoadNavigationGridGraphFromFile(navgridFilename, false);
                    }
                    if (gridPathGraph != null)
                    {
                        gridPathGraph.modifiers = graphModifiers;
                    }
                    waypointPathFollower.chooseMoveTargetAction = new NavGridPathChooseMoveTarget();
                    currentPathGraph = gridPathGraph;
                }
            }
            else if (useWaypointCollection)
            {
                if (waypointCollection != null)
                {
                    // load waypoints
                    LoadWaypointGraphFromCollection(waypointCollection, true);
                    waypointPathFollower.chooseMoveTargetAction = new WaypointPathChooseMoveTarget();
                    currentPathGraph = waypointPathGraph;
                }
            }
            else
            {
                // This check is here for when the navigation grid or waypoint graph is turned off at runtime.
                currentPathGraph = null;
                waypointPathFollower.chooseMoveTargetAction = new WaypointPathChooseMoveTarget();
            }

            if (avoidObstacles)
			{
				Collider[] ignoredColliders = agent.Avatar.GetComponentsInChildren<Collider>();
                obstacleAvoidanceCollider = agent.Avatar.GetComponentInChildren<ObstacleAvoidanceCollider>();
				if(obstacleAvoidanceCollider != null)
				{
                    obstacleAvoidanceCollider.IgnoreColliders(ignoredColliders);
				}
			}

            waypointPathFollower.SetActionContext(agent.actionContext);
			noPath = true;
			isInit = true;
		}

		public override bool MoveTo(Agent agent, float deltaTime, Vector3 position) 
		{
			moveTarget.VectorTarget = position;
			
            return Move(agent, deltaTime);
		}

		public override bool Move(Agent agent, float deltaTime) 
		{
		    bool preventPathUpdate = false;
			this.Init(agent);

			if (this.moveTarget == null) 
			{
				return true;
			}

			Kinematic destination = this.moveTarget.GetMoveTarget(deltaTime);
			if (destination == null) 
			{
				return true;
			}

			Vector3 position = destination.Position;

			this.moveTarget.SaveLastPosition();

		    // ensure that all actions have access to the close enough distance/angle
            agent.actionContext.SetContextItem("__closeEnoughDistance", this.closeEnoughDistance);
			agent.actionContext.SetContextItem("__closeEnoughAngle", this.closeEnoughAngle);
			
            if (lookTarget == null || lookTarget.TargetType==TargetType.Invalid)
            {
                agent.actionContext.SetContextItem("__faceBeforeMoveAngle", this.faceBeforeMoveAngle);
            }
            else 
            {
			    agent.actionContext.SetContextItem("__faceBeforeMoveAngle", 360.0f);  // don't issue face-before-move when there is a look at target
            }

		    agent.actionContext.SetContextItem("__agentMoveTarget", this.moveTarget);
		    agent.actionContext.SetContextItem("__3DMovement", this.allow3DMovement);
			agent.actionContext.SetContextItem("__3DRotation", this.allow3DLook);
			
		    if (this.noPath) 
			{   
				this.oldMoveTargetPosition = position;
                this.mostRecentQuantizedCellIndex = -1;  // force a waypoint request for our new move target, not an invalid request if goal quantizations are identical 
			    this.waypointPathFollower.SetActionContext(agent.actionContext);
				this.waypointPathFollower.Start(agent, deltaTime);
				this.noPath = false;
			}

			Vector3 distanceToDestination = agent.Kinematic.Position - position;   // to target from current position
			if (!this.allow3DMovement)
			{
				distanceToDestination.y = 0.0f;
			}
			
            float closeEnough = Mathf.Max(this.closeEnoughDistance, this.moveTarget.closeEnoughDistance);
			if (distanceToDestination.magnitude <= closeEnough) 
			{
				if (this.allow3DMovement || 
                    (Mathf.Abs(agent.Kinematic.Position.y - position.y) <= Mathf.Max(closeEnough, agent.Kinematic.StepUpHeight))) 
				{
				    agent.Kinematic.SetVelocity(Vector3.zero, Vector3.zero);  // Stop
					return true;
				}
			}

            // disable graph modifiers that are children of this RAINPathManager
            if (modifiers != null)
            {
                for (int i = 0; i < modifiers.Length; i++)
                {
                    modifiers[i].isActive = false;
                }
            }

			// A mover only moves if they aren't satisfied with their distance to the move target
            if (!useNavigationGrid && !useWaypointCollection)
            {
                // direct movement
                SimpleSteering.DoDirectMovement(agent, moveTarget.GetMoveTarget(deltaTime), closeEnoughDistance, closeEnoughAngle, faceBeforeMoveAngle, allow3DMovement, allow3DLook, deltaTime);
            }
            else
            {
                // indirect movement
                PathBase pathToTarget = agent.actionContext.GetContextItem<PathBase>("__pathToTarget");
                if (pathToTarget == null && currentPathGraph!=null) 
                {
                    // if no path to our target, then we start a new path search with our existing target
                    if (GetPathToMoveTarget(agent, deltaTime, true, out pathToTarget))
                    {
                        if (pathToTarget == null)
                        {
                            preventPathUpdate = true;   // IMPORTANT: This method flags that path update failed, can fall into an infinite loop if called again!
                        }

                        waypointPathFollower.Stop(agent, deltaTime);
                        waypointPathFollower.Start(agent, deltaTime);
                        mostRecentQuantizedCellIndex = currentPathGraph.Quantize(position);
                        this.oldMoveTargetPosition = position;
                    }
                }
                else if (!Mathf.Approximately((this.oldMoveTargetPosition - position).magnitude, 0.0f) && currentPathGraph != null)
                {
                    // we want to prevent path request spam by limiting recalculation to when the navgrid destination has changed
                    // note: this allows movement back and forth within the same navgrid cell, but doesn't allow spamming
                    //       path searches to compute a path back and forth when there is no valid path for a destination
                    int newQuantizedCellIndex = currentPathGraph.Quantize(position);
                    if (mostRecentQuantizedCellIndex != newQuantizedCellIndex)
                    {
                        PathBase newPathToTarget;

                        if (GetPathToMoveTarget(agent, deltaTime, true, out newPathToTarget))
                        {
                            pathToTarget = newPathToTarget;
                            if (pathToTarget == null)
                            {
                                preventPathUpdate = true;   // IMPORTANT: This method flags that path update failed, can fall into an infinite loop if called again!
                            }

                            waypointPathFollower.Stop(agent, deltaTime);
                            waypointPathFollower.Start(agent, deltaTime);
                            mostRecentQuantizedCellIndex = newQuantizedCellIndex;
                            this.oldMoveTargetPosition = position;
                        }
                    }
                    else
                    {
                        // forces recalculation of outer move target which is based on path nodes rather than the closest point on that line to our move target
                        this.oldMoveTargetPosition = position;
                    }
                }
                else
                {
                    // ensure that we don't keep running the system and recalculating our outer move target, 
                    // cannot be removed! otherwise we will keep running the find path to target action
                    this.oldMoveTargetPosition = position;
                    if (findPathToTarget.inProgress)
                    {
                        findPathToTarget.Stop(agent, deltaTime);
                    }
                }

                if(!preventPathUpdate && pathToTarget != null)
                {
                    // execute current waypoint action
                    waypointPathFollower.Execute(agent, deltaTime);
                }
                else
                {
                    // that means that the state should indicate we might as well stop and think
                    agent.actionContext.SetContextItem("__pathMoveTarget", new Kinematic(agent.Kinematic));
                    agent.Kinematic.SetVelocity(Vector3.zero, Vector3.zero);  
                }
            }

		    if (this.avoidObstacles)
		    {
		        this.Avoid(agent, deltaTime);
		    }

            // reenable modifiers
            if (modifiers != null)
            {
                for (int i = 0; i < modifiers.Length; i++)
                {
                    modifiers[i].isActive = true;
                }
            }
			return false;
		}

        /// <summary>
        /// Returns false if the point is intersected by any dynamic graph modifier that is marked unwalkable and active
        /// Does not take step up height into account
        /// </summary>
        public static bool IsModifierWalkable(Vector3 position, float stepUpHeight)
        {
            var positionStep = position;
            positionStep.y += stepUpHeight;

            foreach (GraphModifier gm in graphModifiers)
            {
                if (gm.Intersects(position) || gm.Intersects(positionStep))
                {
                    if (gm.unwalkable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

		public override void ResetPathfindingSearch(Agent agent)
		{
			if (findPathToTarget != null)
			{
				findPathToTarget.Stop(agent, 0.0f);
			    findPathToTarget = new FindPathToTarget();
			}
		}

		public override bool PrePath(Agent agent, float deltaTime, out PathBase path)
		{
			this.Init(agent);
			path = null;
			
            if (this.moveTarget == null) 
			{
				return true;
			}

			Kinematic destination = this.moveTarget.GetMoveTarget(deltaTime);
			if (destination == null) 
			{
				return true;
			}
			Vector3 position = destination.Position;

            // check if position is inside an unwalkable graph modifier
		    if (!IsModifierWalkable(position, agent.Kinematic.StepUpHeight))
		    {
		        return true;
		    }

            // disable graph modifiers that are children of this RAINPathManager
            if (modifiers != null)
            {
                for (int i = 0; i < modifiers.Length; i++)
                {
                    modifiers[i].isActive = false;
                }
            }

			this.moveTarget.SaveLastPosition();

			bool result = this.GetPathToMoveTarget(agent, deltaTime, true, out path);

			if (result)
			{
				this.waypointPathFollower.Stop(agent, deltaTime);
                this.waypointPathFollower.Start(agent, deltaTime);
                this.mostRecentQuantizedCellIndex = currentPathGraph.Quantize(position);
				this.oldMoveTargetPosition = position;
				this.noPath = false;
			}

            // reenable modifiers
            if (modifiers != null)
            {
                for (int i = 0; i < modifiers.Length; i++)
                {
                    modifiers[i].isActive = true;
                }
            }

		    return result;
		}

		public override bool GetPathToMoveTarget(Agent agent, float deltaTime, bool setPathInActionContext, out PathBase path)
		{
			bool wait = false;
			path = null;
           
            if (currentPathGraph is NavGridMultiRegionGraph) 
            {
                currentPathGraph.InitGraph();
            }

			if (findPathToTarget.inProgress)
			{
                // continue the path find
				wait = (findPathToTarget.Execute(agent, deltaTime) == RAIN.Action.Action.ActionResult.RUNNING) ? true: false;
			}
			else
			{
                // start a new path find
                
                // is our destination valid, not on a blocking modifier?  stepupheight doesn't matter here, we are just 
                // going to a target, while stepUpHeight is used for determining if favor a path or not
		        if (!IsModifierWalkable(moveTarget.GetMoveTarget(deltaTime).Position, agent.Kinematic.StepUpHeight))
		        {
		            return true;
		        }
                
				findPathToTarget.SetActionContext(agent.actionContext);
				if (currentPathGraph is NavGridMultiRegionGraph)
				{
                    // stepheight determines obstacles and favored paths
					(currentPathGraph as NavGridMultiRegionGraph).stepUpHeight = agent.Kinematic.StepUpHeight;
				}
				findPathToTarget.pathGraph = currentPathGraph;
				findPathToTarget.pathTarget = moveTarget.GetMoveTarget(deltaTime);
                findPathToTarget.maxIterationsPerFrame = maxPathFindStepsPerFrame;

                // NOTE: only one maximum can be specified here because this is a distributed process over multiple frames!
                // i.e. once you set it, you cannot change the maximum without forcing path to restart!
                
				findPathToTarget.Start(agent, deltaTime);
				wait = (findPathToTarget.Execute(agent, deltaTime) == RAIN.Action.Action.ActionResult.RUNNING) ? true : false;
			}

			if (wait) 
			{
				return false;
			}
			else
			{
				path = findPathToTarget.foundPath;
				if (path != null && !path.IsValid())
				{
					path = null;
				}
				if (setPathInActionContext)
				{
					agent.actionContext.SetContextItem<PathBase>("__pathToTarget", path);
				}
                
				findPathToTarget.Stop(agent, deltaTime);
			}

			return true;
		}

		public override bool LookAt(Agent agent, float deltaTime, Vector3 position)
		{
			lookTarget.VectorTarget = position;

            return Look(agent, deltaTime);
		}

		public override bool Look(Agent agent, float deltaTime)
		{
			this.Init(agent);

			if (lookTarget == null)
			{
				return true;
			}

			Kinematic destination = lookTarget.GetMoveTarget(deltaTime);
			if (destination == null) 
			{
				return true;
			}
	
			lookTarget.SaveLastPosition();

			agent.actionContext.SetContextItem("__closeEnoughDistance", closeEnoughDistance);
			agent.actionContext.SetContextItem("__closeEnoughAngle", closeEnoughAngle);
			
			bool arrived = false;
			Vector3 eulerDelta = MathUtils.GetLookAtVector(agent.Kinematic, destination) - agent.Kinematic.Orientation;
			eulerDelta = MathUtils.WrapAngles(eulerDelta);

			// if we are pretty much looking directly at the target, then close enough!
			arrived = (Mathf.Abs(eulerDelta.y) <= closeEnoughAngle);
			
			// if we can't handle 3d orientations, and one axis is out of 
			// tolerance, then let's not stop just yet...
			if (arrived && allow3DLook && ((Mathf.Abs(eulerDelta.x) > closeEnoughAngle) || (Mathf.Abs(eulerDelta.z) > closeEnoughAngle)))
			{
			    arrived = false;
			}

				SB_Face face = new SB_Face(Time.deltaTime, 12f, closeEnoughAngle);
				Steering steering = face.Steer(agent.Kinematic, destination);

                if (!allow3DLook)
                {
                    steering.AngularVelocity = new Vector3(0, steering.AngularVelocity.y, 0);
                }
                agent.Kinematic.SetAngularVelocity(steering.AngularVelocity);

			return arrived;
		}
		
		public void Avoid(Agent agent, float deltaTime)
	    {
            this.Init(agent);

            if (this.obstacleAvoidanceCollider == null)  // null test
			{
				return;
			}

		    if (Mathf.Approximately(agent.Kinematic.Speed, 0.0f)) // are we actually moving?
		    {
		        return;
		    }

			if (this.moveTarget == null)  // null test
			{
				return;
			}

	        Kinematic testPosition = new Kinematic(agent.Kinematic);
		    float distanceToDestination = (agent.Kinematic.Position - this.moveTarget.GetMoveTarget(deltaTime).Position).magnitude;

		    // to determine time to destination
		    float timeToDestination = distanceToDestination / agent.Kinematic.Speed;

		    SB_Avoid pathAvoid = new SB_Avoid(
                this.avoidRadius,
		        0.75f,
		        timeToDestination);

		    this.timeToWaitToAvoid -= deltaTime;
			if (this.timeToWaitToAvoid < 0.0f) 
			{
				this.obstaclesAroundMe = this.obstacleAvoidanceCollider.Obstacles;
				if ((this.obstaclesAroundMe != null) && (this.obstaclesAroundMe.Count > 0)) 
				{
					Kinematic myCurrentKinematic = agent.Kinematic;
					agent.Kinematic = testPosition;   // proceed for look-ahead steering

					// we setup the SB input vars like this to account for avoidance smoothing over multiple frames
					if (deltaTime < this.avoidanceSmoothingTime)
					{
                        float preSteerDelta = (deltaTime / this.avoidanceSmoothingTime);
                        Steering newSteering = pathAvoid.Steer(agent, this.obstacleAvoidanceCollider.Radius, this.avoidanceStrength, this.obstaclesAroundMe);

                        // factor in our previously run partial steering, and only by deltaT increments to blend into our new steering
	                    this.pathAvoidSteering = (this.pathAvoidSteering * (1.0f - preSteerDelta)) + (newSteering * preSteerDelta);
					}
					else
					{
					    this.pathAvoidSteering = pathAvoid.Steer(agent, this.obstacleAvoidanceCollider.Radius, this.avoidanceStrength, this.obstaclesAroundMe);
					}

					agent.Kinematic = myCurrentKinematic;   // restore current kinematic
				}

				// We need to not continuously waste processor cycles finding things around us
				if (this.avoidanceChecksPerSecond > 0.0f) 
				{
					this.timeToWaitToAvoid += 1.0f / this.avoidanceChecksPerSecond;
				}

				if (this.timeToWaitToAvoid < 0.0f) 
				{
					this.timeToWaitToAvoid = 0.0f;
				}
			}

            // apply path avoidance steering to our movement
		    agent.Kinematic.AddVelocity(this.pathAvoidSteering.Velocity, this.pathAvoidSteering.AngularVelocity, false);
		}

		public void LoadWaypointGraphFromCollection(GameObject collection, bool replaceExistingGraph)
		{
            if (replaceExistingGraph || this.waypointPathGraph == null)
			{
				this.waypointPathGraph = WaypointPathGraph.Create(collection, false);
			}
		}

		// Loads from a file in an overwrite/non-shareable only fashion, prior to runtime
		public void LoadNavigationGridGraphFromFile(string filename, bool replaceExistingGraph)
		{
			if (replaceExistingGraph || this.gridPathGraph == null)
			{
				navgridFilename = filename.Trim();
				if (navgridFilename.Length>0)
				{
					NavGridArray rval = NavGridArray.Load("Assets/AI/Resources/Navigation/" + navgridFilename);
                    if(rval != null)
                    {
                        gridPathGraph = new NavGridMultiRegionGraph(rval);
                        gridPathGraph.InitGraph();
                        StoreGraph(filename, (PathGraph) gridPathGraph, true);
                    }
                    else
                    {
                        gridPathGraph = null; // IMPORTANT: terminates the pathgraph creation attempts, prevents constant attempts at loading original path graph
                    }
				}
			}
		}

		// Loads from a file in a potentially shareable fashion, prior to runtime
		public static PathGraph LoadNavigationGridGraphFromFile(string filename)
		{
			string newfile = filename.Trim();
			if (newfile.Length > 0)
			{
				NavGridArray rval = NavGridArray.Load("Assets/AI/Resources/Navigation/" + newfile);
				if (rval != null)
				{
                    PathGraph g = new NavGridMultiRegionGraph(rval);
                    g.InitGraph();
                    StoreGraph(filename, g, true);
                    return g;
				}
			}

            return null;
		}

        #region Static Graph Management

        static public void ClearSharedGraphs()
        {
            pathGraphRepository.Clear();
        }
        static public PathGraph RetrieveGraph(string graphname)
        {
            if (pathGraphRepository.ContainsKey(graphname))
            {
                return pathGraphRepository[graphname];
            }
            return null;
        }
        static public void StoreGraph(string graphname, PathGraph pg, bool replaceIfExists = true)
        {
            if (pathGraphRepository.ContainsKey(graphname))
            {
                if (!replaceIfExists)
                {
                    return;
                }
                pathGraphRepository.Remove(graphname);
            }
            pathGraphRepository.Add(graphname, pg);
        }

        #endregion

        public void OnDrawGizmos()
		{
	        if (!this.drawPaths)
	        {
	            return;
	        }

            if (this.currentPathGraph != null)
			{
				PathBase mostRecentPath = this.findPathToTarget.foundPath;
				if(mostRecentPath != null && mostRecentPath.IsValid())
				{
                    // direct path draw
                    for (int waypointCount = mostRecentPath.GetWaypointCount(), i = 0; i < waypointCount; i++)
					{
						Gizmos.color = Color.red;
						Gizmos.matrix = Matrix4x4.identity;
						
						Vector3 waypoint = mostRecentPath.GetWaypointPosition(i);
						Gizmos.DrawSphere(waypoint, 0.05f); 

						if (i < (waypointCount - 1))
						{
							Gizmos.DrawLine(waypoint, mostRecentPath.GetWaypointPosition(i + 1));
						}
					}
				}

                // path mover target draw
                if (this.agent != null)
                {
					Kinematic pathTarget = this.agent.actionContext.GetContextItem<Kinematic>("__pathMoveTarget");
                    
					Gizmos.color = Color.green;
					Gizmos.matrix = Matrix4x4.identity;
					
					Gizmos.DrawSphere(agent.Kinematic.Position, 0.05f); 
					Gizmos.DrawLine(agent.Kinematic.Position, pathTarget.Position);
					Gizmos.DrawSphere(pathTarget.Position, 0.05f);
				}
			}
		}
	}
}
