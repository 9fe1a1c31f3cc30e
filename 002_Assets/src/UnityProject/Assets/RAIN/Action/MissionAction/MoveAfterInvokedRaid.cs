/*
 * Walks this character toward a point 2 units along world +z and 20 units along world -x from the
 * mission's main player. It moves by translating the avatar transform directly, at the player's
 * move speed. The goal is clamped 1 unit inside the current objective bounds each tick, and the
 * action returns SUCCESS within 0.5 units.
 */
using UnityEngine;
using System;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Entities.Aspects;
using RAIN.Entities.Properties;
using RAIN.Entities.Directives;
using RAIN.Perception.Sensors;
using RAIN.Util;
using RAIN.Representation;

public class MoveAfterInvokedRaid : RAIN.Action.Action {

	Vector3 pos;
	float moveSpeed;
	
	PlayerCharacterOnMission thisNPC;

	PlayerCharacterOnMission thePlayer;
	
	public MoveAfterInvokedRaid()
	{
		actionName = "MoveAfterInvokedRaid";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		thisNPC = actionContext.GetContextItem<PlayerCharacterOnMission>("This Player");
		thePlayer = MissionController.Instance.thePlayer;
		
		// Speed is taken from thePlayer, not from this character.
		moveSpeed = thePlayer.attribute.GetMoveSpeed();
		
		// Uses world axes, not the player's facing; a player at (0,0,0) gives the goal (-20,0,2).
		pos = thePlayer.Position + Vector3.forward * 2.0f + Vector3.left * 20.0f;
		
		// Faces the unclamped goal once; facing is not updated during the move.
		thisNPC.transform.LookAt(pos);
		
		return ActionResult.SUCCESS;
	}
	
	public override RAIN.Action.Action.ActionResult Execute(RAIN.Core.Agent agent, float deltaTime)
	{
		// Arrival is tested against the goal as clamped on earlier ticks, since this tick's clamp
		// comes after it.
		if(Vector3.Distance(pos, agent.Avatar.transform.position) < 0.5f)
		{
			return ActionResult.SUCCESS;
		}
		
		MissionController missionController = MissionController.Instance;
		MissionObjective obj = missionController.objectives[missionController.missionProgress - 1];
		float northEnd = obj.northEnd.position.z;
		float southEnd = obj.southEnd.position.z;
		float eastEnd = obj.eastEnd.position.x;
		float westEnd = obj.westEnd.position.x;
		
		//外周内にmoveGoalが入るように修正する
		if(pos.z >= (northEnd - 1.0f)){
			pos.z = (northEnd - 1.0f);
		}
		if(pos.z <= (southEnd + 1.0f)){
			pos.z = (southEnd + 1.0f);
		}
		if(pos.x >= (eastEnd-1.0f)){
			pos.x = (eastEnd-1.0f);
		}
		if(pos.x <= (westEnd+1.0f)){
			pos.x = (westEnd+1.0f);
		}
		
		Vector3 dir = (pos - agent.Avatar.transform.position).normalized;
		// Space.World keeps the step from being rotated by the avatar's own orientation.
		agent.Avatar.transform.Translate(dir*moveSpeed*deltaTime, Space.World);
		return ActionResult.RUNNING;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
