/*
 * Sends the player toward the enemy's position as recorded in Start. Start picks an initial facing
 * by testing a one-tick step toward the enemy, turning it 90 degrees at a time until the
 * wall-clamped step keeps enough length. Execute plays the run animation and tracks the squared
 * distance to that fixed point. It returns SUCCESS within attack range plus the enemy's radius,
 * and FAILURE as soon as the distance grows.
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

public class MoveTowardsAttackTarget : RAIN.Action.Action {

	Vector3 targetPos;
	PlayerCharacterOnMission thisPlayer;
	int moveSpeed;
	float lastDistanceSqr;
	
	public MoveTowardsAttackTarget()
	{
		actionName = "MoveTowardsAttackTarget";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		thisPlayer = actionContext.GetContextItem<PlayerCharacterOnMission>("This Player");
		if(thisPlayer.targetEnemy != null){
			targetPos = thisPlayer.targetEnemy.Position;
			// Starting value for Execute's distance-grew check.
			lastDistanceSqr = (targetPos - thisPlayer.Position).sqrMagnitude;
			moveSpeed = thisPlayer.attribute.GetMoveSpeed();
			
			Vector3 disPos = (targetPos - thisPlayer.Position).normalized*moveSpeed*deltaTime;
			Vector3 newTargetPos = thisPlayer.Position + disPos;
			Vector3 posDist = Vector3.zero;
			float angle = 0;
			
			const int AntiClockwise = 4;
			for(int i=0;i < AntiClockwise;i++){
				// Probes run at 0, 90, 180 and 270 degrees about world up, so the first probe is
				// the direct step.
				newTargetPos = thisPlayer.Position + Quaternion.Euler(Vector3.up*angle)*disPos;
				newTargetPos.y = thisPlayer.Position.y;
				newTargetPos = MissionController.Instance.GetPosInsideTheWalls(newTargetPos);
				
				posDist = (newTargetPos - thisPlayer.Position);
				
				angle += 90.0f;
				
				// A probe is accepted when the clamped step keeps at least half its squared
				// length, about 71 percent. A step of 1 clamped to 0.8 passes (0.64 × 2 ≥ 1),
				// while one clamped to 0.6 fails (0.72 < 1). If none pass, the 270-degree probe is
				// used.
				if(posDist.sqrMagnitude*2f >= disPos.sqrMagnitude){
					break;
				}
			}
			Vector3 newLookAt = newTargetPos;
			//切り返さないようにtargetPosを回避
			
			thisPlayer.SetLookAt(newLookAt);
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
		
		//敵の半径を考慮する
		float targetRadius = thisPlayer.targetEnemy.charaController.radius;
		// Distance is measured to the enemy position recorded in Start, while the enemy's radius
		// is read live.
		if(Vector3.Distance(targetPos, thisPlayer.Position) < thisPlayer.attribute.ATTACK_RANGE + targetRadius)
		{
			return ActionResult.SUCCESS;
		}
		
		float distSqr = (targetPos - thisPlayer.Position).sqrMagnitude;
		
		//距離が離れていっていたらアクションを終了する
		if(distSqr > lastDistanceSqr)
		{
			// Any increase from the previous tick, whatever its cause, ends the action with
			// FAILURE.
			return ActionResult.FAILURE;
		}
		
		lastDistanceSqr = distSqr;
		
		return ActionResult.RUNNING;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
