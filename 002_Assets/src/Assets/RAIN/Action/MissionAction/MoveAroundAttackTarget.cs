/*
 * Positions the character around its target enemy each tick. Depending on weapon type, distance
 * and the character's angle in the enemy's local frame, it closes in, backs off while circling,
 * flanks toward the enemy's back, or holds still. Each moving branch computes a goal about one
 * tick of movement away. That goal is flattened to y = 0, pulled inside the mission walls by
 * MissionController, and then used only to set facing. The action returns SUCCESS when holding or
 * when the goal offset is within the needed distance, and RUNNING otherwise, including while there
 * is no target.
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

public class MoveAroundAttackTarget : RAIN.Action.Action {
	
	PlayerCharacterOnMission thisPlayer;
	Vector3 playerPos;
	Vector3 pos;
	
	
	public MoveAroundAttackTarget()
	{
		actionName = "MoveAroundAttackTarget";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		// Start returns RUNNING without a target and SUCCESS with one; either way Execute reads
		// the cached player.
		thisPlayer = actionContext.GetContextItem<PlayerCharacterOnMission>("This Player");
		if(thisPlayer.targetEnemy == null){
			return ActionResult.RUNNING;
		}
		
		return ActionResult.SUCCESS;
	}
	
	public override RAIN.Action.Action.ActionResult Execute(RAIN.Core.Agent agent, float deltaTime)
	{
		playerPos = thisPlayer.Position;
		// Range used when there is no target; with a target it is replaced below by attack range
		// plus the enemy's radius.
		float needed_distance = thisPlayer.attribute.ATTACK_RANGE;
		
		if(thisPlayer.targetEnemy != null){
			float angle;
			Vector3 newPos;
			float distance = Vector3.Distance(thisPlayer.targetEnemy.Position, playerPos);
			needed_distance = thisPlayer.attribute.ATTACK_RANGE+thisPlayer.targetEnemy.charaController.radius;
			
			// Turns the movement speed into an angular speed, since speed divided by radius gives
			// radians per second. For example, speed 4 at distance 8 gives 0.5 rad, about 28.6
			// degrees per second.
			float move_angle = (thisPlayer.attribute.GetMoveSpeed() / distance) * Mathf.Rad2Deg;
			
			//攻撃対象の回りを回る。
			Vector3 local_player_pos = thisPlayer.targetEnemy.transform.InverseTransformPoint(playerPos);
			Vector2 vec2 = new Vector2(local_player_pos.x, local_player_pos.z);
			// Vector2.Angle only returns 0 to 180, so when the player is behind the enemy (local z
			// < 0) the angle is mirrored into 180 to 360. The result is a full angle measured from
			// the enemy's local right toward its forward, which puts 270 directly behind it.
			angle = Vector2.Angle(Vector2.right, vec2);
			if(local_player_pos.z < 0){
				angle = 360 - angle;
			}
			// Advances the angle by this tick's share of the orbit, so the orbit point lies
			// slightly ahead of the player's current spot.
			angle = angle + move_angle * deltaTime;
			
			// Ranged: with needed_distance 10, the player retreats below 6, holds from 6 up to but
			// not including 10, and approaches from 10 upward.
			if(thisPlayer.hasRangedWeapon){
				if(distance > needed_distance * 0.8f && distance < needed_distance){
					//移動しない
					return ActionResult.SUCCESS;
				}
				else if(distance >= needed_distance){
					//攻撃対象に近づく
					pos = playerPos + (thisPlayer.targetEnemy.Position-playerPos).normalized * (thisPlayer.attribute.GetMoveSpeed()) * deltaTime;
				}
				else if(distance < needed_distance * 0.6f){
					//近いので周りを回りつつ、後ろに下がる
					newPos = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), 0, Mathf.Sin(angle * Mathf.Deg2Rad)).normalized * distance;
					Vector3 backPos = playerPos + (playerPos-thisPlayer.targetEnemy.Position).normalized * (thisPlayer.attribute.GetMoveSpeed()) * deltaTime;
					// Midpoint of the orbit point (at the current radius) and a one-tick step
					// straight away from the enemy, so the player spirals outward.
					pos = (thisPlayer.targetEnemy.transform.TransformPoint(newPos)+backPos)/2.0f;
				}
				else{
					//移動しない
					return ActionResult.SUCCESS;
				}
			}
			else{
				// Melee: approaches beyond 1.3 times needed_distance. It holds when within
				// needed_distance and strictly between 225 and 315 degrees, which is the enemy's
				// rear. Otherwise it circles toward the rear.
				if(distance > needed_distance*1.3f){
					//攻撃対象に近づく
					pos = playerPos + (thisPlayer.targetEnemy.Position-playerPos).normalized * (thisPlayer.attribute.GetMoveSpeed()) * deltaTime;
				}
				else if(distance <= needed_distance && angle>225f && angle<315f){
					//移動しない
					return ActionResult.SUCCESS;
				}
				else{
					//回り込む
					newPos = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), 0, Mathf.Sin(angle * Mathf.Deg2Rad)).normalized * distance;
					// One tick's step from the player toward a point needed_distance directly
					// behind the enemy, in the enemy's local frame.
					Vector3 forwardPos = (thisPlayer.targetEnemy.transform.TransformPoint(Vector3.back * needed_distance)-playerPos).normalized * (thisPlayer.attribute.GetMoveSpeed()) * deltaTime + playerPos;
					
					// Between 240 and 300 degrees the player is already near the rear, so it steps
					// straight for the rear point; otherwise it takes the midpoint with the orbit
					// point.
					if(angle>240 && angle<300){
						pos = forwardPos;
					}
					else{
						pos = (thisPlayer.targetEnemy.transform.TransformPoint(newPos)+forwardPos)/2.0f;
					}
				}
			}
			
			
		}
		else{
			return ActionResult.RUNNING;
		};
		if(!thisPlayer.isPlayingRunAnimation()){
			thisPlayer.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
		}
		
		MissionController missionController = MissionController.Instance;
		
		// y is zeroed before the wall clamp; the look-at copy then takes the player's own height
		// so the facing stays horizontal.
		pos.y = 0;
		pos = missionController.GetPosInsideTheWalls(pos);
		
		Vector3 newLookAtVec3 = pos;
		newLookAtVec3.y = thisPlayer.Position.y;
		thisPlayer.SetLookAt(newLookAtVec3, 0f);
		
		Vector3 dist = pos - thisPlayer.Position;
		// Compares the length of this tick's goal offset against needed_distance, not the distance
		// to the enemy.
		if(dist.magnitude <= needed_distance){
			//到着してたら、アクション終了
			return ActionResult.SUCCESS;
		}
		return ActionResult.RUNNING;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
