/*
 * Moves toward "MoveGoal" with CharacterController.Move at full move speed for up to 5 seconds.
 * Execute returns FAILURE on arrival within 0.5 units, on timeout, or while the player has the
 * RaidJobCover_FromAnotherPlayer buff. Otherwise it returns RUNNING; Execute never returns
 * SUCCESS.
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

public class MoveToTargetRaid : RAIN.Action.Action {

	Vector3 targetPos;
	PlayerCharacterOnMission thisPlayer;
	CharacterController charaController;
	int moveSpeed;
	float durationTime = 0f;
	
	public MoveToTargetRaid()
	{
		actionName = "MoveToTargetRaid";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		targetPos = actionContext.GetContextItem<Vector3>("MoveGoal");
		thisPlayer = actionContext.GetContextItem<PlayerCharacterOnMission>("This Player");
		charaController = actionContext.GetContextItem<CharacterController>("This Controller");
		targetPos.y = thisPlayer.Position.y;
		
		moveSpeed = thisPlayer.attribute.GetMoveSpeed();
		durationTime = 0f;
		
		return ActionResult.SUCCESS;
	}
	
	public override RAIN.Action.Action.ActionResult Execute(RAIN.Core.Agent agent, float deltaTime)
	{
		durationTime += deltaTime;
		
		// Logs the elapsed time on every tick.
		Debug.Log("durationTime:"+durationTime);
		
		charaController.Move((targetPos - agent.Avatar.transform.position).normalized * moveSpeed * deltaTime);
		
		// Arrival and the 5-second timeout give the same result, so a caller cannot tell them
		// apart by the result alone.
		if(Vector3.Distance(targetPos, agent.Avatar.transform.position) < 0.5f || durationTime > 5f)
		{
			return ActionResult.FAILURE;
		}
		
		//RaidJobCoverフラグがたってたらアクションを中断
		if(thisPlayer.IsEnableBuff(BattleBuffType.RaidJobCover_FromAnotherPlayer)){
			return (ActionResult.FAILURE);
		}
		
		return ActionResult.RUNNING;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
