/*
 * Runs an enemy machine-gun volley of six projectiles and moves them each frame until they land.
 * MakeEffect loads the projectile and hit-effect prefabs, then fills the paired projectileSub and
 * targetSub arrays one slot every 0.2 s, aiming all six at one character. FlyTowardsTarget steers
 * each filled slot toward its target and, on arrival, spawns the hit effect and applies damage.
 * The hit flag is cleared before the volley and set when slot 5 lands.
 */
using System.Collections;
using UnityEngine;
internal class AbilityEffect_3000321:AbilityEffectEx
{
	private float dis;
	private EnemyCommonData thisEnemy;
	private GameObject[] projectileSub;
	private PlayerCharacterOnMission[] targetSub;
	internal override void OnDestroy()
	{
		targetEffectPrefab=null;
		projectilePrefab=null;
		base.OnDestroy();
	}
	internal override IEnumerator MakeEffect()
	{
		MissionController mission=MissionController.Instance;
		if((bool)mission)
		{
			// Any party slot that exists with HP above zero keeps the mission going; when none
			// does, the ability is marked Resulted, breaking sights are cleared and End is called.
			bool gameover=true;
			if((bool)mission.thePlayer&&(double)mission.thePlayer.attribute.HP>0.0)
			{
				gameover=false;
			}
			if((bool)mission.friendA&&(double)mission.friendA.attribute.HP>0.0)
			{
				gameover=false;
			}
			if((bool)mission.friendB&&(double)mission.friendB.attribute.HP>0.0)
			{
				gameover=false;
			}
			if(gameover)
			{
				enemyController.status=AbilityController.AbilityStatus.Resulted;
				BreakingSightManager.Instance.DestroyAllBreakingSight();
				End();
				yield return true;
			}
		}
		hitEffectSound="COMBAT_M_JAM_ARMOR_A_01_MACHINGUN_HIT";
		thisEnemy=enemyController.thisEnemy;
		targetEffectPrefab=null;
		projectilePrefab=null;
		hitEffect=null;
		if(thisEnemy.GetAbilityPrefabKey2a()!=null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetAbilityPrefabKey2a(),delegate(GameObject res)
			{
				projectilePrefab=res;
			}));
		}
		if(thisEnemy.GetAbilityPrefabKey2b()!=null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetAbilityPrefabKey2b(),delegate(GameObject res)
			{
				targetEffectPrefab=res;
			}));
		}
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
		if((bool)mission)
		{
			bool gameover=true;
			if((bool)mission.thePlayer&&(double)mission.thePlayer.attribute.HP>0.0)
			{
				gameover=false;
			}
			if((bool)mission.friendA&&(double)mission.friendA.attribute.HP>0.0)
			{
				gameover=false;
			}
			if((bool)mission.friendB&&(double)mission.friendB.attribute.HP>0.0)
			{
				gameover=false;
			}
			if(gameover)
			{
				enemyController.status=AbilityController.AbilityStatus.Resulted;
				BreakingSightManager.Instance.DestroyAllBreakingSight();
				End();
				yield return true;
			}
		}
		// Shots spawn from the BoxC object, pushed one unit along Vector3.back for the volley and
		// moved back by the same amount after the last shot.
		rootTransform=GameObject.Find("BoxC").transform;
		rootTransform.position+=Vector3.back*1f;
		launched=true;
		hit=false;
		projectileSub=new GameObject[6];
		targetSub=new PlayerCharacterOnMission[6];
		for(int i=0;i<6;i++)
		{
			projectileSub[i]=null;
			targetSub[i]=null;
		}
		// With the cover buff active every shot targets the raid support character; otherwise
		// SetTargetPC chooses thisEnemy.targetPC and all six shots use it.
		if(mission.thePlayer.IsEnableBuff(BattleBuffType.RaidJobCover_FromAnotherPlayer))
		{
			thisEnemy.targetPC=RaidMissionAbility.Instance.supportChar;
			RaidMissionAbility.Instance.SetTargetAngle(thisEnemy,0.5f,0f);
			for(int i=0;i<6;i++)
			{
				targetSub[i]=RaidMissionAbility.Instance.supportChar;
				if((bool)projectilePrefab)
				{
					// projectile always refers to the newest shot, while projectileSub keeps all
					// six so each can fly and be destroyed on its own.
					projectileSub[i]=projectile=Utility.Instantiate(mission.transform.parent.gameObject,projectilePrefab,rootTransform.position,Quaternion.identity);
				}
				SoundUtility.PlaySE(thisEnemy.gameObject,"COMBAT_M_JAM_ARMOR_A_01_MACHINGUN_SHOT");
				yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
			}
		}
		else
		{
			RaidMissionAbility.Instance.SetTargetPC(thisEnemy);
			for(int i=0;i<6;i++)
			{
				targetSub[i]=thisEnemy.targetPC;
				projectileSub[i]=projectile=Utility.Instantiate(mission.transform.parent.gameObject,projectilePrefab,rootTransform.position,Quaternion.identity);
				SoundUtility.PlaySE(thisEnemy.gameObject,"COMBAT_M_JAM_ARMOR_A_01_MACHINGUN_SHOT");
				yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.2f));
			}
		}
		rootTransform.position-=Vector3.back*1f;
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.4f));
		enemyController.status=AbilityController.AbilityStatus.Resulted;
		BreakingSightManager.Instance.DestroyAllBreakingSight();
		End();
		yield return true;
	}
	private IEnumerator checkHit()
	{
		if(!hit)
		{
			yield return false;
		}
	}
	/// <summary>
	/// Each call closes the fraction Time.deltaTime*projectileSpeed/4 of every remaining gap, so
	/// shots slow near the target; deltaTime 0.02 with projectileSpeed 20 gives 0.1, covering 10%
	/// of the gap.
	/// </summary>
	internal override void FlyTowardsTarget()
	{
		for(int i=0;i<6;i++)
		{
			if(!projectileSub[i]||!targetSub[i])
			{
				continue;
			}
			CombatAttributes attribute=targetSub[i].attribute;
			Vector3 position=attribute.thisCharacter.abilityHitEffectRoot.position;
			projectileSub[i].transform.LookAt(position);
			projectileSub[i].transform.position=Vector3.Lerp(projectileSub[i].transform.position,position,Time.deltaTime*projectileSpeed/4f);
			dis=Vector3.Distance(projectileSub[i].transform.position,position);
			if(!((double)dis<1.0))
			{
				continue;
			}
			StartCoroutine(MakeAbilityEffectOnTarget(attribute.thisCharacter.abilityHitEffectRoot.position));
			UnityEngine.Object.Destroy(projectileSub[i].gameObject);
			// Clearing the slot makes later calls skip it, so each projectile deals damage at most
			// once.
			projectileSub[i]=null;
			if(i==5)
			{
				hit=true;
			}
			// Damage needs at least one whole second on the raid timer: timeLeft 0.7 truncates to
			// 0, so the hit effect plays but no damage is dealt.
			int num=(int)RaidMissionTimeoutMonitor.Instance.timeLeft;
			if(num>0)
			{
				Damage.MeleeAbilityDamage(Damage.AttackType.Physical,ability,thisEnemy.attribute,attribute);
			}
		}
	}
	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
	{
		if((bool)targetEffectPrefab)
		{
			hitEffect=Utility.Instantiate(mission.transform.parent.gameObject,targetEffectPrefab,pos,Quaternion.identity);
		}
		if(hitEffectSound!=null)
		{
			SoundUtility.PlaySE(thisEnemy.gameObject,hitEffectSound);
		}
		yield return true;
	}
	internal override void End()
	{
		if((bool)projectile)
		{
			UnityEngine.Object.Destroy(projectile);
		}
		if((bool)hitEffect)
		{
			UnityEngine.Object.Destroy(hitEffect);
		}
		if(projectileSub!=null)
		{
			for(int i=0;i<projectileSub.Length;i++)
			{
				if((bool)projectileSub[i])
				{
					UnityEngine.Object.Destroy(projectileSub[i]);
				}
			}
		}
		base.End();
	}
}
