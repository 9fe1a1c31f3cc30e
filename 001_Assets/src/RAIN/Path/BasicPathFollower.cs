namespace RAIN.Path
{
	using UnityEngine;
	using RAIN.Core;
	
	public class BasicPathFollower
	{
		public PathBase path;
		public PathGraph graph;
		public Agent agent;
		public PathHelper pathParams = new PathHelper();
	
		public enum enumFollowType
		{
		  	NonPredictive,
		  	Predictive,
		  	PredictiveCoherent
		}
		
	  	public class PathHelper
	  	{
	    	public enumFollowType followType;
	    	public float lastDistance;
	    	public float offset;
	    	public float predict_time;
	    	public float coherence_lowerbound;
	    	public float coherence_upperbound;
	  	}
	  
	  	/// <summary>
	  	/// The same defaults are set in both constructors and in Reset; keep all three in step.
	  	/// </summary>
	  	public BasicPathFollower () : base()
	  	{ 
    		this.pathParams.followType = enumFollowType.PredictiveCoherent;
    		this.pathParams.lastDistance = 0;
    		this.pathParams.offset = 1f;
    		this.pathParams.predict_time = 0.5f;
			this.pathParams.coherence_lowerbound = 1.0f;
			this.pathParams.coherence_upperbound = 2.0f;
	  	}
	  
	  	public BasicPathFollower (Agent inagent, PathGraph ingraph, PathBase inpath)
	    	: base()
	  	{
	    	this.agent = inagent;
	    	this.graph = ingraph;
	    	this.path = inpath;
    		this.pathParams.followType = enumFollowType.PredictiveCoherent;
    		this.pathParams.lastDistance = 0;
    		this.pathParams.offset = 1f;
    		this.pathParams.predict_time = 0.5f;
			this.pathParams.coherence_lowerbound = 1.0f;
			this.pathParams.coherence_upperbound = 2.0f;
	  	}
	  
	  	public BasicPathFollower (Agent inagent, PathGraph ingraph, PathBase inpath, PathHelper helper)
	    	: base()
	  	{
	    	this.agent = inagent;
	    	this.graph = ingraph;
	    	this.path = inpath;
	    	// The helper is kept by reference, so lastDistance updates are seen by the caller and
	    	// by any other follower sharing it.
	    	this.pathParams = helper;  // Use what is input by the caller.
	  	}
	  	
	  	/// <summary>
	  	/// Also forces followType back to PredictiveCoherent, on whatever helper is held, shared or
	  	/// not.
	  	/// </summary>
	  	public void Reset()
	  	{
    		this.pathParams.followType = enumFollowType.PredictiveCoherent;
    		this.pathParams.lastDistance = 0;
    		this.pathParams.offset = 1f;
    		this.pathParams.predict_time = 0.5f;
			this.pathParams.coherence_lowerbound = 1.0f;
			this.pathParams.coherence_upperbound = 2.0f;
	  	}
	  
	  	/// <summary>
		/// Gets the next target.  NOTE: expects to be called per frame, for your deltaTime.
	    /// </summary>
	    /// <returns>Vector3: next possible target position, or targetPos if the path can't improve on it.</returns>
	    /// <param name="targetPos">Target position.</param>
	    /// <param name="deltaTime">Change in time.</param>
	  	public Vector3 GetMoveTarget(Vector3 targetPos, float deltaTime)
	  	{
			int agentQuantizedIndex = this.graph.Quantize(this.agent.Kinematic.Position);
	    	int moveQuantizedIndex = this.graph.Quantize(targetPos);
	    
	    	// When agent and target fall in the same graph cell, the path is skipped and targetPos
	    	// is returned directly.
	    	if (agentQuantizedIndex == moveQuantizedIndex)
	    	{
	      		return(targetPos);  // The path can't tell us anything faster than the original values.
	    	}
	    	return(BasicPathFollower.GetMoveTarget(this.agent.Kinematic, this.path, this.pathParams, deltaTime));
	  	}
	  
		/// <summary>
		/// Gets the target for which a character should move towards.  The path lets the character
		/// figure out his distance from the path to figure out where he should go on the path.
		/// <para>The helper is used for several things</para>
		/// <para>1) To determine if we want to use predictive, nonpredictive, or predictive coherent (non-swinging) paths</para>
		/// <para>2) To determine an offset amount.  This is used to offset the path a little further in or a little further out.</para>
		/// <para>3) To determine a prediction factor.  This is used to perform the path computation at a point ahead of
		/// your actual position, by a factor of your velocity, to see about getting around corners and cutting corners</para>
		/// <para>4) Used to help predictive coherence next point computation by limiting the "help" levels it gets to</para>
		/// </summary>
		/// <returns>A Vector3 with the next position.</returns>
		/// <param name="agent">Kinematic.</param>
		/// <param name="path">Path.</param>
		/// <param name="helper">Helper.</param>
		/// <param name="deltaTime">Change in time.</param>
		public static Vector3 GetMoveTarget(Kinematic agent, PathBase path, PathHelper helper, float deltaTime)
	  	{
			// An invalid path returns the agent's own position, which asks for no movement, and
			// leaves lastDistance untouched.
			if (!path.IsValid())
			{
				Logger.Instance.Log("Invalid path.  Returning agent position");
				return(agent.Position);
			}
	    	float desired = 0;
		    float final = 0;
		    if (helper.followType == enumFollowType.NonPredictive)
		    {
		      	desired = path.GetDistanceFromStart(agent.Position, helper.lastDistance);  // At the end of the path, ref
		      	final = desired + helper.offset;
		    }
		    else if (helper.followType == enumFollowType.Predictive)
		    {
		    	// Looks ahead by velocity times predict_time. Example: speed 4 with predict_time
		    	// 0.5 samples the path 2 units ahead.
		    	Vector3 position = agent.Position + (agent.Velocity * helper.predict_time);  // Where we'll be after our usual update time.
		    	desired = path.GetDistanceFromStart(position, helper.lastDistance);
		    	final = desired + helper.offset;
		    }
		    else if (helper.followType == enumFollowType.PredictiveCoherent)
		    {
		    	Vector3 position = agent.Position + (agent.Velocity * helper.predict_time);  // Where we'll be after our usual update time.
		    	desired = path.GetDistanceFromStart(position, helper.lastDistance);
		    	// offset is added to the distance along the path, so the target sits that far
		    	// beyond the projected point.
		    	final = desired + helper.offset;
		    	// However, we want to eliminate possibilities of switching A LOT.  The "correct" way
		    	// to do it is to branch and bound and find all possible answers from the current point
		    	// to the final location, and use that as part of the space, but this is much quicker.
		    	if (final < helper.lastDistance + (helper.coherence_lowerbound * deltaTime))
		    	{
		      		final = helper.lastDistance + (helper.coherence_lowerbound * deltaTime);  // Max amount of change
		    	}
		    	else if (final > helper.lastDistance + (helper.coherence_upperbound * deltaTime))
		    	{
		      		final = helper.lastDistance + (helper.coherence_upperbound * deltaTime);  // Max amount of change
		    	}
		    }
		    // Now, we'll just use the same algorithm.
		    helper.lastDistance = desired;
		    // Note that a path is really a spline at the moment, so the "position" is often mostly in a straight
		    // line.
		    return(path.GetPositionOnPath(final));
		}
	}
}
