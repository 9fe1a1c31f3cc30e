/*
 * Heads toward the "MoveGoal" context position, which is read once in Start and set to the
 * player's height. Each Execute call re-aims at the goal and returns SUCCESS within 2 units. Only
 * summoned NPCs are moved by this action (10 units per second along their facing), and they switch
 * to Idle on arrival.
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

public class MoveToTargetDirectly : RAIN.Action.Action {
	
	Vector3 targetPos;
	PlayerCharacterOnMission thisPlayer;
	
	public MoveToTargetDirectly()
	{
		actionName = "MoveToTargetDirectly";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		targetPos = actionContext.GetContextItem<Vector3>("MoveGoal");
		thisPlayer = actionContext.GetContextItem<PlayerCharacterOnMission>("This Player");
		
		// Matching heights makes the 2-unit test horizontal at Start; Execute adjusts only the
		// look-at copy, so a later height change would count toward the distance.
		targetPos.y = thisPlayer.Position.y;
			
		return ActionResult.SUCCESS;
	}
	
	public override RAIN.Action.Action.ActionResult Execute(RAIN.Core.Agent agent, float deltaTime)
	{
		Vector3 newTargetPos = targetPos;
		newTargetPos.y = thisPlayer.Position.y;
		thisPlayer.SetLookAt(newTargetPos, 0f);
		
		if(thisPlayer.IsSummonedNpc()){
			thisPlayer.Move(thisPlayer.transform.forward, 10.0f*deltaTime);
		}
		
		// For example, a goal 1.5 units away horizontally at equal height ends the action.
		if(Vector3.Distance(targetPos, thisPlayer.Position) < 2.0f)
		{
			if(thisPlayer.IsSummonedNpc()){
				thisPlayer.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
			}
			return ActionResult.SUCCESS;
		}
		
		return ActionResult.RUNNING;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
