using System;
using UnityEngine;
using System.Collections.Generic;

using RAIN.Core;
using RAIN.Action;

namespace RAIN.Path
{
	/// <summary>
	/// An action that finds a path to a target, given all applicable constraints.
	/// </summary>
	public class FindPathToTarget : RAIN.Action.Action
    {
        public const string ACTION_NAME = "FindPathToTarget";
		
		/// <summary>
		/// The path graph to search.
		/// </summary>
		public PathGraph pathGraph;

		/// <summary>
		/// The path found by FindPathToTarget -- the value of this once the find is successful.
		/// </summary>
		public PathBase foundPath;
		
		/// <summary>
		/// The kinematic object to use in constructing the path -- instead of a position, just to
		/// allow correct information. This could be the agent for path to the agent.
		/// </summary>
		public Kinematic pathTarget;
		
		/// <summary>
		/// A flag that is set when the FindPathToTarget action is searching a path over a
		/// number of frames and has not successfully returned a path yet.
		/// </summary>
		public bool inProgress = false;
		
		/// <summary>
		/// The path finder that ends up used by the FindPathToTarget.
		/// </summary>
		private LPAPathFinder _pathFinder;
		
		/// <summary>
		/// The maximum iterations to perform per frame with the path finder.  This allows for an even distribution
		/// of processing time when operating in games that use Find on a regular basis.
		/// </summary>
		public int maxIterationsPerFrame = 100;
		
		private int _sourcePosition = -1, _targetPosition = -1;

		/// <summary>
		/// Creates a new FindPathToTarget action.  This should only rarely be called
		/// directly, as the Action base class contains a LoadAction method that
		/// is responsible for creating all new Action instances.
		/// </summary>
		public FindPathToTarget()
        {
            actionName = ACTION_NAME;
        }
		
		/// <summary>
		/// Starts up the FindPathToTarget action.
		/// </summary>
		/// <param name="agent">
		/// The agent using the FindPathToTarget.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate.  In most cases, this will be zero.
		/// </param>
		/// <returns>
		/// ActionResult.SUCCESS, if the path finder is created; ActionResult.FAILURE if there is no path graph.
		/// </returns>
		public override ActionResult Start(Agent agent, float deltaTime)
		{
			// Reset so a restarted action never reports an earlier path, and so the first Execute
			// quantizes fresh endpoints.
			inProgress = false;
			foundPath = null;
			
			if (pathGraph == null)
			{
				_pathFinder = null;
				return ActionResult.FAILURE;
			}
			
			// A new finder is created on every Start, so no search state carries over from an
			// earlier run.
			_pathFinder = new LPAPathFinder(pathGraph);
			
			return ActionResult.SUCCESS;
		}

		/// <summary>
		/// Performs up to maxIterationsPerFrame steps of the path search.
		/// </summary>
		/// <param name="agent">
		/// The agent using the FindPathToTarget.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate.  In most cases, this will be zero.
		/// </param>
		/// <returns>
		/// ActionResult.RUNNING while the search is not complete, ActionResult.SUCCESS once a path
		/// was found, ActionResult.FAILURE otherwise.
		/// </returns>
		public override ActionResult Execute(Agent agent, float deltaTime)
		{
			if (actionContext == null)
			{
				return ActionResult.FAILURE;
			}
			
			if (_pathFinder == null)
			{
				return ActionResult.FAILURE;
			}
			
			if (pathGraph == null)
			{
				return ActionResult.FAILURE;
			}
			
			if (pathTarget == null)
			{
				return ActionResult.FAILURE;
			}
			
			// Endpoints are quantized only on the first frame of a search. Later frames keep the
			// stored endpoints even if the agent or target has moved since.
			if (inProgress == false)
			{
				_sourcePosition = pathGraph.Quantize(agent.Kinematic.Position);
				_targetPosition = pathGraph.Quantize(pathTarget.Position);
			}
			
			float totalCost;
			bool complete;
			// The flag argument is true only on the first call of a search. Later calls pass false
			// and continue for up to maxIterationsPerFrame more iterations.
			List<int> solution = _pathFinder.ConstructPath(_sourcePosition, _targetPosition, maxIterationsPerFrame, (inProgress == false), out totalCost, out complete);
			
			// This is set before the completion check, so the next frame resumes the same search.
			// It also stays true after SUCCESS, so calling Execute again without Stop or Start
			// reuses the old endpoints.
			inProgress = true;
			if (complete == false)
			{
				return ActionResult.RUNNING;
			}
			
			foundPath = pathGraph.CreatePath(solution, totalCost);
			// A completed search still fails here if the graph cannot build a path from the
			// solution.
			if (foundPath == null)
			{
				return ActionResult.FAILURE;
			}
			
			return ActionResult.SUCCESS;
		}
		
		/// <summary>
		/// Clears the in progress flag of the FindPathToTarget action.
		/// </summary>
		/// <param name="agent">
		/// The agent using the FindPathToTarget.
		/// </param>
		/// <param name="deltaTime">
		/// The amount of delta time over which to operate.  In most cases, this will be zero.
		/// </param>
		/// <returns>
		/// An ActionResult.SUCCESS.
		/// </returns>
		public override ActionResult Stop(Agent agent, float deltaTime)
		{
			inProgress = false;
			return ActionResult.SUCCESS;
		}
    }
}
