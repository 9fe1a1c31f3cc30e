using System;
using System.IO;
using RAIN.Core;
using RAIN.Minds;
using RAIN.Ontology;
using RAIN.Path;
using RAIN.Sensors;
using RAIN.Motion;
using UnityEngine;
using Xunit;

/// <summary>A RAIN agent, set up as the game's prefabs set it up, runs on the engine stand-in.</summary>
public class RainTests : IDisposable
{
	public RainTests()
	{
		EngineLoop.Reset();
		Resources.ProjectRoot = Path.Combine(AppContext.BaseDirectory, "Data", "rain");
		RAINPathManager.ClearSharedGraphs();
	}

	public void Dispose()
	{
		Resources.ProjectRoot = null;
	}

	/// <summary>An agent: mind, path manager, (sensor), kinematic controller and RAINAgent, as a prefab holds them.</summary>
	private static GameObject MakeAgent(Vector3 at, string tree, string navGrid, bool sensor, bool setAvatar = true)
	{
		var go = new GameObject("Agent");
		go.SetActive(false);
		go.transform.position = at;
		var mind = new GameObject("Mind").AddComponent<BehaviorTreeMind>();
		mind.transform.parent = go.transform;
		mind.behaviorTreeFilename = tree;
		var path = new GameObject("Path Manager").AddComponent<RAINPathManager>();
		path.transform.parent = go.transform;
		path.useNavigationGrid = navGrid != null;
		path.navgridFilename = navGrid ?? string.Empty;
		if (sensor)
		{
			var box = new GameObject("Sensor").AddComponent<ExpandingBoxSensor>();
			box.transform.parent = go.transform;
			box.sensations.Add(new Sensation("sight"));
		}
		go.AddComponent<AIKinematicController>();
		RAINAgent agent = go.AddComponent<RAINAgent>();
		if (setAvatar)
		{
			agent.avatar = go;
		}
		agent.mind = mind;
		agent.maxSpeed = 2f;
		go.SetActive(true);
		return go;
	}

	[Fact]
	public void BehaviourTreeRunsCustomActionsThatSteerTheAgentToItsTarget()
	{
		GoToFlag.Done = 0;
		GameObject agent = MakeAgent(Vector3.zero, "GoToFlag.xml", null, false);
		Assert.True(EngineLoop.RunUntil(() => GoToFlag.Done > 0, 20f));
		Assert.True((agent.transform.position - GoToFlag.Flag).magnitude < 0.2f);
	}

	[Fact]
	public void AnAgentWithNoAvatarSetDrivesItsOwnObject()
	{
		GoToFlag.Done = 0;
		GameObject agent = MakeAgent(Vector3.zero, "GoToFlag.xml", null, false, false);
		Assert.True(EngineLoop.RunUntil(() => GoToFlag.Done > 0, 20f));
		Assert.True((agent.transform.position - GoToFlag.Flag).magnitude < 0.2f);
	}

	[Fact]
	public void PathOnANavGridGoesRoundTheWall()
	{
		GameObject agent = MakeAgent(new Vector3(1.5f, 0, 1.5f), null, "walled", false);
		var mover = agent.AddComponent<MoveToGoal>();
		mover.goal = new Vector3(8.5f, 0, 1.5f);
		float highest = 0f;
		Assert.True(EngineLoop.RunUntil(() => { highest = Mathf.Max(highest, agent.transform.position.z); return mover.arrived; }, 60f));
		Assert.True(highest > 8.5f, "the only way through the wall is its gap in the top row");
	}

	[Fact]
	public void SensorFindsAnObjectByItsAspectOnceItReachesIt()
	{
		GameObject agentObject = MakeAgent(Vector3.zero, null, null, true);
		var enemy = new GameObject("Enemy");
		enemy.transform.position = new Vector3(6, 0, 2);
		Aspect.AddAspect(enemy, "enemy", "sight");
		Agent agent = agentObject.GetComponent<RAINAgent>().Agent;
		EngineLoop.Step();
		agent.Sense();
		agent.GetObjectWithAspect("enemy", out GameObject before);
		EngineLoop.Run(1f);
		agent.Sense();
		agent.GetObjectWithAspect("enemy", out GameObject after);
		Assert.Null(before);
		Assert.Same(enemy, after);
	}

	[Fact]
	public void AccelerationArriveSlowsDownOntoTheTarget()
	{
		var self = new Kinematic { MaxAcceleration = 4, MaxSpeed = 3 };
		var target = new Kinematic { Position = new Vector3(0, 0, 10) };
		var arrive = new RAIN.Motion.Acceleration.SB_Arrive(0.5f, 3f, 0.1f);
		Vector3 velocity = Vector3.zero;
		for (int i = 0; i < 300; i++)
		{
			velocity += arrive.Steer(self, target).Acceleration * 0.033f;
			self.SetVelocity(velocity, Vector3.zero);
			self.Update(0.033f);
			velocity = self.Velocity;
		}
		Assert.True((self.Position - target.Position).magnitude < 0.5f);
		Assert.True(self.Speed < 0.5f);
	}

	[Fact]
	public void AccelerationWanderSeeksAndFacesTheWanderPointFromTheAgent()
	{
		var self = new Kinematic { Position = new Vector3(1, 0, 1), MaxAcceleration = 4, MaxSpeed = 3, MaxAngularAcceleration = 30 };
		self.SetVelocity(new Vector3(2, 0, 0), Vector3.zero);
		var wander = new RAIN.Motion.Acceleration.SB_Wander(2f, 1f, 0f, new RAIN.Motion.Acceleration.SB_Seek(), new RAIN.Motion.Acceleration.SB_Face(0.1f, 1f));
		RAIN.Motion.Acceleration.Steering steering = wander.Steer(self);
		Assert.True((steering.Acceleration - new Vector3(4, 0, 0)).magnitude < 0.01f);
		Assert.Equal(30f, steering.AngularAcceleration.y, 3);
	}
}

/// <summary>The tree's first custom action: move to the flag.</summary>
public class CheckMoveToFlag : RAIN.Action.Action
{
	public override ActionResult Execute(Agent agent, float deltaTime)
	{
		return agent.MoveTo(GoToFlag.Flag, deltaTime) ? ActionResult.SUCCESS : ActionResult.RUNNING;
	}
}

/// <summary>The tree's second custom action: count that the sequence got there.</summary>
public class CheckCount : RAIN.Action.Action
{
	public override ActionResult Execute(Agent agent, float deltaTime)
	{
		GoToFlag.Done++;
		return ActionResult.SUCCESS;
	}
}

public static class GoToFlag
{
	public static readonly Vector3 Flag = new Vector3(5, 0, 3);
	public static int Done;
}

public class MoveToGoal : MonoBehaviour
{
	public Vector3 goal;
	public bool arrived;

	private void Update()
	{
		if (!this.arrived)
		{
			this.arrived = this.GetComponent<RAINAgent>().Agent.MoveTo(this.goal, Time.deltaTime);
		}
	}
}
