/*
 * Slides the player straight toward "MoveGoal" by writing Position directly, at half the attribute
 * move speed. It snaps onto the goal after a time limit (0.4 seconds for melee, 0.5 for ranged) or
 * once within 0.5 units. The CharacterController is enabled on every tick of the move and disabled
 * when the action finishes.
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

public class MoveToTargetDirectlyRaid : RAIN.Action.Action {

	Vector3 targetPos;
	PlayerCharacterOnMission thisPlayer;
	internal CharacterController charaController;
	internal int moveSpeed;
	/// <summary>
	/// Seconds accumulated across Execute calls; it is reset to 0 only when the action finishes,
	/// not in Start.
	/// </summary>
	float limitTime = 0f;
	float limitMax = 0f;
	
	public MoveToTargetDirectlyRaid()
	{
		actionName = "MoveToTargetDirectlyRaid";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		targetPos = actionContext.GetContextItem<Vector3>("MoveGoal");
		thisPlayer = actionContext.GetContextItem<PlayerCharacterOnMission>("This Player");
		charaController = actionContext.GetContextItem<CharacterController>("This Controller");
		targetPos.y = thisPlayer.Position.y;
		
		moveSpeed = thisPlayer.attribute.GetMoveSpeed();
		
		charaController.enabled = true;
		
		if ( thisPlayer.hasRangedWeapon == false ) {
			limitMax = 0.4f;
		} else {
			limitMax = 0.5f;//遠距離の場合は少し遅めに処理をしてもらう
		}
			
		return ActionResult.SUCCESS;
	}
	
	public override RAIN.Action.Action.ActionResult Execute(RAIN.Core.Agent agent, float deltaTime)
	{
		charaController.enabled = true;
		
		limitTime += deltaTime;
		
		// By operator precedence this reads as: run animation playing, OR (ranged AND over 0.2
		// seconds), OR melee. So melee always moves, and ranged waits 0.2 seconds unless it is
		// already running.
		if ( thisPlayer.isPlayingRunAnimation() == true || ( limitTime > 0.2f && thisPlayer.hasRangedWeapon == true || thisPlayer.hasRangedWeapon == false ) ) {
			// For example, speed 6 at 60 frames per second moves about 6 × 0.0167 × 0.5 ≈ 0.05
			// units per tick.
			thisPlayer.Position =  thisPlayer.Position + ( targetPos - thisPlayer.Position ).normalized * moveSpeed * deltaTime * 0.5f;//アクションより移動速度を遅くする
		}
		
		//指定秒数を超えたら直接特定の場所まで位置調整を行い、アクション終了
		if( limitTime > limitMax ){
			thisPlayer.Position = targetPos;
			limitTime = 0;
			
			charaController.enabled = false;
			
			return ActionResult.SUCCESS;
		}
		
		if(Vector3.Distance(targetPos, thisPlayer.Position) < 0.5f)
		{
			thisPlayer.Position = targetPos;
			limitTime = 0;
			
			charaController.enabled = false;
			
			return ActionResult.SUCCESS;
		}
		
		return ActionResult.RUNNING;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
