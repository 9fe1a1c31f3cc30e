/*
 * Moves the character to a spot set relative to its target enemy once an ability is prepared.
 * Start computes that goal once from the prepared ability's move direction and distance, measured
 * in the enemy's local frame. Execute plays the run animation and aims at the goal each tick until
 * the character is within 0.5 units of it. Each tick the goal is also clamped to stay 1 unit
 * inside the current objective's north, south, east and west bounds. Only summoned NPCs are moved
 * by this action; other characters only get their facing and run animation set.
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

public class MoveAfterInvoked : RAIN.Action.Action {
	/// <summary>
	/// Goal position, set once in Start and afterwards changed only by the boundary clamp in
	/// Execute.
	/// </summary>
	Vector3 pos;
	PlayerCharacterOnMission thisPlayer;
	
	public MoveAfterInvoked()
	{
		actionName = "MoveAfterInvoked";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		thisPlayer = actionContext.GetContextItem<PlayerCharacterOnMission>("This Player");
		AbilityController ability = thisPlayer.ability;
		Ability nextAbility = ability.GetPreparedAbility();
		if(thisPlayer.targetEnemy != null){
			// Rotates Vector3.forward by nextMoveDirection degrees about the vertical axis and
			// scales it by nextMoveDistance. TransformPoint then maps that offset from the enemy's
			// local space to world space, so direction 180 with distance 3 gives a point 3 units
			// behind the enemy.
			pos = thisPlayer.targetEnemy.transform.TransformPoint(Quaternion.Euler(Vector3.up*nextAbility.nextMoveDirection)*Vector3.forward*nextAbility.nextMoveDistance);
		}
		else{
			// With no target the goal is the current position, and Execute ends at once while
			// targetEnemy is still null.
			pos = thisPlayer.Position;
		}
		return ActionResult.SUCCESS;
	}
	
	public override RAIN.Action.Action.ActionResult Execute(RAIN.Core.Agent agent, float deltaTime)
	{
		if(thisPlayer.targetEnemy == null){
			return ActionResult.SUCCESS;
		}
		
		if(!thisPlayer.isPlayingRunAnimation()){
			thisPlayer.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
		}
		
		// The arrival test uses the goal as clamped on earlier ticks, because this tick's clamp
		// comes after it.
		if(Vector3.Distance(pos, thisPlayer.Position) < 0.5f)
		{
			return ActionResult.SUCCESS;
		}
		
		MissionController missionController = MissionController.Instance;
		// missionProgress is used as 1-based, so the active objective sits at index
		// missionProgress - 1.
		MissionObjective obj = missionController.objectives[missionController.missionProgress - 1];
		float northEnd = obj.northEnd.position.z;
		float southEnd = obj.southEnd.position.z;
		float eastEnd = obj.eastEnd.position.x;
		float westEnd = obj.westEnd.position.x;
		
		//外周内にmoveGoalが入るように修正する;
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
		
		// For characters that are not summoned NPCs, this call is the only thing the action does
		// to them besides the run animation.
		thisPlayer.SetLookAt(pos, 0f);
		if(thisPlayer.IsSummonedNpc()){
			// Moves along the current facing at 10 units per second, scaled by this frame's
			// deltaTime.
			thisPlayer.Move(thisPlayer.transform.forward, 10f*deltaTime);
		}
		
		return ActionResult.RUNNING;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
