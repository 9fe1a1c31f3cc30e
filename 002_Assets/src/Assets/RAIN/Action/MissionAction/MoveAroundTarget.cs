/*
 * Picks a random point around the current target, at attack range plus 2 units, and writes it to
 * the "MoveGoal" context item for movement actions that read it, such as MoveToTargetDirectly.
 * When "This Player" is present it uses the player's targetEnemy and attackRange. Otherwise it
 * uses "This Enemy" with targetPC and ATTACK_RANGE. The goal is clamped 1 unit inside the current
 * objective bounds, and Execute returns SUCCESS on its first call in every branch.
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

public class MoveAroundTarget : RAIN.Action.Action {

	public MoveAroundTarget()
	{
		actionName = "MoveAroundTarget";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
	
	public override RAIN.Action.Action.ActionResult Execute(RAIN.Core.Agent agent, float deltaTime)
	{
		Vector3 pos;
		
		MissionController missionController = MissionController.Instance;
		MissionObjective obj = missionController.objectives[missionController.missionProgress - 1];
		float northEnd = obj.northEnd.position.z;
		float southEnd = obj.southEnd.position.z;
		float eastEnd = obj.eastEnd.position.x;
		float westEnd = obj.westEnd.position.x;
		
		// Both arguments are ints, so this is the integer overload: a whole-degree angle from 0 to
		// 359, with the maximum excluded.
		float angle = UnityEngine.Random.Range(0, 360);
		
		PlayerCharacterOnMission thisPlayer = actionContext.GetContextItem<PlayerCharacterOnMission>("This Player");
		// Ranged players return before touchedTheWall is reset and before MoveGoal is written, so
		// both keep their earlier values.
		if(thisPlayer != null){
			// プレイヤーチーム
			if(thisPlayer.rangedWeapon){
				// 遠距離装備時にはターゲットを囲む処理をしない
				return ActionResult.SUCCESS;
			}
			// Cleared each time a new goal is picked.
			thisPlayer.touchedTheWall = false;
			if(thisPlayer.targetEnemy != null){
				// Rotating Vector3.back about world up and scaling it places the goal on a circle
				// around the enemy. For example, angle 0 with attackRange 3 gives a point 5 units
				// along world -z from the enemy.
				pos = thisPlayer.targetEnemy.Position + Quaternion.Euler(Vector3.up*angle)*Vector3.back*(thisPlayer.attackRange+2.0f);
			}
			else{
				pos = thisPlayer.Position;
			}
		}
		else{
			// エネミーチーム
			EnemyCommonData thisEnemy = actionContext.GetContextItem<EnemyCommonData>("This Enemy");
			// The enemy branch mirrors the player branch, using targetPC and
			// attribute.ATTACK_RANGE.
			thisEnemy.touchedTheWall = false;
			if(thisEnemy.targetPC != null){
				pos = thisEnemy.targetPC.Position + Quaternion.Euler(Vector3.up*angle)*Vector3.back*(thisEnemy.attribute.ATTACK_RANGE+2.0f);
			}
			else{
				pos = thisEnemy.Position;
			}
		}
		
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
		
		actionContext.SetContextItem<Vector3>("MoveGoal", pos);
		
		return ActionResult.SUCCESS;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
