/*
 * Moves the character toward "MoveGoal" through CharacterController.Move at full move speed. In a
 * raid mission it stops when not in battle, playing Idle and setting the RAIN agent's max speed to
 * 0. Otherwise in a raid it returns SUCCESS after 2 seconds. In every case it returns SUCCESS
 * within 1.25 units of the goal.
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

public class MoveToTargetDirectlyRaidOther : RAIN.Action.Action {

	Vector3 targetPos;
	PlayerCharacterOnMission thisPlayer;
	CharacterController charaController;
	int moveSpeed;
	float limitTime;
	
	public MoveToTargetDirectlyRaidOther()
	{
		actionName = "MoveToTargetDirectlyRaidOther";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		targetPos = actionContext.GetContextItem<Vector3>("MoveGoal");
		thisPlayer = actionContext.GetContextItem<PlayerCharacterOnMission>("This Player");
		charaController = actionContext.GetContextItem<CharacterController>("This Controller");
		targetPos.y = thisPlayer.Position.y;
		
		moveSpeed = thisPlayer.attribute.GetMoveSpeed();
		
		limitTime = 0f;
		
		return ActionResult.SUCCESS;
	}
	
	public override RAIN.Action.Action.ActionResult Execute(RAIN.Core.Agent agent, float deltaTime)
	{
		// Subtracts the current height from the transform each tick, pinning the character to y =
		// 0 before it moves.
		thisPlayer.transform.position -= Vector3.up * thisPlayer.transform.position.y;
		
		if(MissionController.Instance.raidMission && MissionController.Instance.inBattle == false)
		{
			thisPlayer.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
			
			RAINAgent rainAgent = agent.Avatar.GetComponent<RAINAgent>();
			// maxSpeed is set to 0 here, and this action never sets it back.
			rainAgent.maxSpeed = 0;
			
			return ActionResult.SUCCESS;
		}
		
		if(MissionController.Instance.raidMission)
		{
			// The step is moveSpeed*deltaTime toward the goal, measured from the avatar transform
			// rather than thisPlayer.Position.
			charaController.Move((targetPos - agent.Avatar.transform.position).normalized * moveSpeed * deltaTime);
			
			limitTime += deltaTime;
			// limitTime is reset in Start, so each run of the action gets its own 2-second budget.
			if(limitTime > 2f){
				return ActionResult.SUCCESS;
			}
		}
		else
		{
			charaController.Move((targetPos - agent.Avatar.transform.position).normalized * moveSpeed * deltaTime);
		}
		
		// For example, stopping 1.2 units short of the goal already counts as arrival.
		if(Vector3.Distance(targetPos, agent.Avatar.transform.position) < 1.25f)
		{
			return (ActionResult.SUCCESS);
		}
		
		return ActionResult.RUNNING;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
