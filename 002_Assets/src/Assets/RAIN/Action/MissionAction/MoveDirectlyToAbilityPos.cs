/*
 * Moves the character into the distance band in which its prepared ability can reach the target
 * enemy. Start widens the ability's minimum and maximum distances by both characters'
 * CharacterController radii. It then picks a standing point in targetPos: pull in to max range,
 * step back to min range, or stay, and records whether it is approaching. Execute returns SUCCESS
 * once the squared distance to the enemy lies in the band. It returns RUNNING when the distance
 * moved the wrong way for the chosen direction since the last check, and otherwise re-aims and
 * returns FAILURE.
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

public class MoveDirectlyToAbilityPos : RAIN.Action.Action {
	
	PlayerCharacterOnMission thisPlayer;
	CharacterController charaController;
	
	/// <summary>
	/// Band limits in world units, with their squares below; all four are set in Start and compared
	/// against squared distances in Execute.
	/// </summary>
	float attackMinDistance;
	float attackMaxDistance;
	float attackMinDistanceSqr;
	float attackMaxDistanceSqr;
	/// <summary>
	/// Set to true when Start chose to close in and false when it chose to back off; it is not
	/// assigned when already in the band, where Execute normally succeeds at once.
	/// </summary>
	bool Approach;
	/// <summary>
	/// Squared distance saved only on Execute calls that return FAILURE.
	/// </summary>
	float lastDistanceSqr;
	
	public MoveDirectlyToAbilityPos()
	{
		actionName = "MoveDirectlyToAbilityPos";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		thisPlayer = actionContext.GetContextItem<PlayerCharacterOnMission>("This Player");
		charaController = actionContext.GetContextItem<CharacterController>("This Controller");
		AbilityController ability = thisPlayer.ability;
		Ability nextAbility = ability.GetPreparedAbility();
		if(thisPlayer.targetEnemy == null){
			// With no target, Start returns RUNNING and leaves the band values from any earlier
			// run.
			return (ActionResult.RUNNING);
		}
		
		// Own radius plus the enemy's radius if it has a CharacterController; for example 0.5 +
		// 1.0 = 1.5, which turns an ability max of 2 into 3.5.
		float targetSize = charaController.radius;
		CharacterController targetController = thisPlayer.targetEnemy.GetComponent<CharacterController>();
		if(targetController != null){
			targetSize += targetController.radius;
		}
		
		// 攻撃可能距離を確認する
		attackMaxDistance = nextAbility.attackMaxDistance + targetSize;
		attackMaxDistanceSqr = attackMaxDistance * attackMaxDistance;
		
		attackMinDistance = nextAbility.attackMinDistance;
		// A minimum of 0 stays 0, meaning no lower limit; only positive minimums are widened by
		// targetSize.
		if(attackMinDistance > 0.0f){
			attackMinDistance += targetSize;
		}
		attackMinDistanceSqr = attackMinDistance * attackMinDistance;
		
		Vector3 dir = thisPlayer.targetEnemy.Position - thisPlayer.Position;
		// distSqr is taken before y is zeroed, so height difference counts toward distance, while
		// dir is horizontal only.
		float distSqr = dir.sqrMagnitude;
		dir.y = 0.0f;
		dir = dir.normalized;
		
		//最大充分、最小不足なら近寄る
		if(distSqr > attackMaxDistanceSqr)
		{
			Approach = true;
			// Standing point on the line to the enemy, on the player's side, at exactly max range.
			thisPlayer.targetPos = thisPlayer.targetEnemy.Position - dir * attackMaxDistance;
		}
		//最小充分なら離れる
		else if(distSqr < attackMinDistanceSqr)
		{
			Approach = false;
			// Retreat point on the player's side, at exactly min range.
			Vector3 pos = thisPlayer.targetEnemy.Position - dir * attackMinDistance;
			
			MissionController missionController = MissionController.Instance;
			if(!missionController.IsPosInsideTheWalls(pos)){
				// Candidates are rot*dir*attackMinDistance around the enemy, so angle 0 would be
				// on the far side of the enemy and 180 is the original retreat point. The loop
				// tries 30, 60 and so on up to 180 degrees, first on a randomly chosen side and
				// then on the mirrored side; with rotRight -1 the order is -30, +30, -60, +60.
				float rotRight = 1.0f;
				if(UnityEngine.Random.Range(0, 100) < 50){
					rotRight = -1.0f;
				}
				thisPlayer.targetPos = thisPlayer.targetEnemy.Position;
				
				for(float angle = 30.0f;angle <= 180.0f;angle += 30.0f)
				{
					Quaternion rot = Quaternion.Euler(0.0f,angle*rotRight,0.0f);
					pos = rot * dir * attackMinDistance + thisPlayer.targetEnemy.Position;
					
					if(!missionController.IsPosInsideTheWalls(pos)){
						rot = Quaternion.Euler(0.0f, -angle*rotRight, 0.0f);
						pos = rot * dir * attackMinDistance + thisPlayer.targetEnemy.Position;
						
						if(missionController.IsPosInsideTheWalls(pos)){
							break;
						}
					}
					else{
						break;
					}
				}
			}
			
			// If no candidate lies inside the walls, the loop ends on the 180-degree candidate,
			// which equals the original retreat point.
			thisPlayer.targetPos = pos;
		}
		//充分なら動く必要ない
		else
		{
			// Already in the band, so the character only turns to face the enemy.
			thisPlayer.targetPos = thisPlayer.targetEnemy.Position;
		}
		
		thisPlayer.SetLookAt(thisPlayer.targetPos);
		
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
		
		float distSqr = (thisPlayer.targetEnemy.Position - thisPlayer.Position).sqrMagnitude;
		 //攻撃できそうならアクション終了
		if((attackMinDistanceSqr <= distSqr) && (distSqr <= attackMaxDistanceSqr)){
			return ActionResult.SUCCESS;
		}
		
		//遠ざかる/近づく場合は移動アクション終了
		if((Approach && distSqr > lastDistanceSqr) || (!Approach && distSqr < lastDistanceSqr)){
			return ActionResult.RUNNING;
		}
		
		// Re-aims at the fixed point chosen in Start.
		thisPlayer.SetLookAt(thisPlayer.targetPos);
		
		//ターゲットに向かって直進する
		lastDistanceSqr = distSqr;
		
		return ActionResult.FAILURE;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
