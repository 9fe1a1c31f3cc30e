/*
 * Picks the point an agent should steer toward next while following a SimplePath read from the
 * action context. Start loads the path and the distance threshold and resets nextIndex. Each
 * Execute reads the current move target, calls findPointToMoveTo, and writes the chosen point to
 * "__pathMoveTarget". The chooser skips ahead over waypoints that the grid graph reports as
 * reachable in a straight line.
 */
using RAIN.Action;
using RAIN.Core;
using UnityEngine;

namespace RAIN.Path
{
    public class NavGridPathChooseMoveTarget : RAIN.Action.Action
    {
        public const string ACTION_NAME = "NavGridPathChooseMoveTarget";

        public float closeEnoughDistance = .1f;

        /// <summary>
        /// Waypoint index the agent is heading for; it persists across Execute calls, only moves
        /// forward there, and is reset by Start.
        /// </summary>
        public int nextIndex;

        private SimplePath mPathToTarget;

        public NavGridPathChooseMoveTarget()
        {
            this.actionName = NavGridPathChooseMoveTarget.ACTION_NAME;
        }

        public override ActionResult Start(Agent agent, float deltaTime)
        {
            this.mPathToTarget = this.actionContext.GetContextItem<SimplePath>("__pathToTarget");
            this.closeEnoughDistance = this.actionContext.GetContextItem<float>("__closeEnoughDistance");
            this.nextIndex = 0;
            return ActionResult.SUCCESS;
        }

        public override ActionResult Execute(Agent agent, float deltaTime)
        {
            if (this.actionContext == null)
            {
                return ActionResult.FAILURE;
            }

            //make sure we have what we need from context
            if (this.mPathToTarget == null || !this.mPathToTarget.IsValid())
            {
                return ActionResult.FAILURE;
            }

            // Read again on each tick because findPointToMoveTo may shrink the stored value.
            this.closeEnoughDistance = this.actionContext.GetContextItem<float>("__closeEnoughDistance");
            MoveLookTarget target = this.actionContext.GetContextItem<MoveLookTarget>("__agentMoveTarget");
            if (target == null)
            {
                return ActionResult.FAILURE;
            }
            Kinematic targetKinematic = target.GetMoveTarget(deltaTime);
            if (targetKinematic == null)
            {
                return ActionResult.FAILURE;
            }

            bool found;
            Kinematic pointToMoveTo = findPointToMoveTo(agent, targetKinematic.Position, this.mPathToTarget, out found);
            if (found)
            {
              this.actionContext.SetContextItem<Kinematic>("__pathMoveTarget", pointToMoveTo);
            }
            else
            {
                // Not found also covers being within closeEnoughDistance of the target, so arrival
                // reports FAILURE and leaves "__pathMoveTarget" unchanged.
                return ActionResult.FAILURE;
            }

            return ActionResult.SUCCESS;
        }

        public override ActionResult Stop(Agent agent, float deltaTime)
        {
            return ActionResult.SUCCESS;
        }

        private Kinematic findPointToMoveTo(Agent agent, Vector3 desiredDestination, SimplePath pathToTarget, out bool found)
        {
            found = false;
            Vector3 agentPosition = agent.Kinematic.Position;

            // The target is flattened to the agent's height so that only horizontal distance
            // counts; Approximately also treats a distance equal to the threshold as arrived.
            Vector3 target = desiredDestination;
            target.y = agentPosition.y;
            Vector3 relativeTargetVector = (target - agentPosition);
            float relativeTargetDistance = relativeTargetVector.magnitude;

            //if close enough to target, leave early
            if (relativeTargetDistance < this.closeEnoughDistance || Mathf.Approximately(relativeTargetDistance, this.closeEnoughDistance))
            {
                found = false;
                return null;
            }

            int startNode = pathToTarget.Graph.Quantize(agentPosition);
            int endNode = pathToTarget.Graph.Quantize(desiredDestination);

            // Don't bother with shortcutting if we're in the same node.
            // The node-to-node and node-to-etarget move targeting
            // is the same if we're in the same square.
            if (startNode == endNode)
            {
                // In the same cell, the flattened destination itself is returned.
                found = true;
            }
            else
            {
              float distance = pathToTarget.GetDistanceFromStart(agentPosition);

              //get details on waypoint I'm in right now
              pathToTarget.GetPathDetail(distance, this.closeEnoughDistance, out int startWaypoint, out int endWaypoint, out float fractionToNext);
              // nextIndex never falls behind the end of the path segment the agent is currently
              // on.
              if (this.nextIndex < endWaypoint)
              {
                  this.nextIndex = endWaypoint;
              }
              int waypointCount = pathToTarget.GetWaypointCount();

              //see if we can shortcut around any of the next hops
              if (startNode >= 0)
              {
                  // There are fewer tries the further nextIndex already runs ahead of the current
                  // waypoint, bounded to 1 through 10: with startWaypoint 3 and nextIndex 5 there
                  // are 8 tries, with nextIndex 15 only 1. Each success advances one waypoint, and
                  // the first failed shortcut ends the run. The cast requires the path's graph to
                  // be a NavGridMultiRegionGraph.
                  int triesToShortcut = Mathf.Min(10, Mathf.Max(1, 10 - (this.nextIndex - startWaypoint)));
                  while (triesToShortcut > 0 && this.nextIndex + 1 < waypointCount)
                  {
                      triesToShortcut--;
                      //can we shortcut around this node?
                      if (((NavGridMultiRegionGraph)pathToTarget.Graph).TryShortcut(startNode, pathToTarget.GetGraphNodeIndexOfWaypoint(this.nextIndex + 1)))
                      {
                          this.nextIndex++;
                      }
                      else
                      {
                          break;
                      }
                  }
              }

              int potentialNextNodeIndex = pathToTarget.GetGraphNodeIndexOfWaypoint(this.nextIndex);

              // When the chosen waypoint is the destination's own cell, the agent aims at the
              // exact destination instead of the cell position.
              if (potentialNextNodeIndex == endNode)
              {
                  target = desiredDestination;
              }
              else
              {
                  target = pathToTarget.Graph.Localize(potentialNextNodeIndex);
              }

              target.y = agentPosition.y;

              // Within the threshold of the chosen point, the stored threshold is set to half the
              // current distance, so the next tick needs a closer approach: a distance of 0.08
              // with threshold 0.1 stores 0.04.
              if ((target - agentPosition).magnitude <= this.closeEnoughDistance)
              {
                  this.actionContext.SetContextItem<float>("__closeEnoughDistance", ((target - agentPosition).magnitude / 2f));
              }

              found = true;
            }

            Kinematic returnObject = new Kinematic();
            returnObject.Position = target;

            return returnObject;
        }
    }
}
