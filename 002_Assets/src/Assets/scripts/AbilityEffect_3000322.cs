/*
 * Plays an enemy's scripted final ability: a charge-up, a wait for the party to settle, a
 * cinematic with timed sounds and camera shakes, then elemental damage to each living party
 * member. MakeEffect drives the sequence, hiding the surrender button, forcing idling and
 * disabling party AI while it runs, and restoring each afterwards. playerAbilityEndWait holds the
 * cinematic until allies and the player are idle or auto-attacking and no summon attack is
 * running. LocalBomb applies the damage and checkAbilityAttackEnd holds the finish until the
 * transform-back animation stops.
 */
using System.Collections;
using UnityEngine;
internal class AbilityEffect_3000322:AbilityEffectEx
{
	private const float MINIMUM_WAIT_TIME=2.5f;
	private GameObject interruptWindow;
	private GameObject cameraPrefab;
	private GameObject cameraData;
	private GameObject chantEffect;
	private EnemyCommonData thisEnemy;
	internal override void OnDestroy()
	{
		cameraPrefab=null;
		rootEffectPrefab=null;
		targetEffectPrefab=null;
		base.OnDestroy();
	}
	internal override IEnumerator MakeEffect()
	{
		// The surrender button is looked up by name and hidden for the whole sequence; it is shown
		// again only if it was found.
		interruptWindow=GameObject.Find("Surrender Button");
		if((bool)interruptWindow)
		{
			interruptWindow.SetActive(false);
		}
		thisEnemy=enemyController.thisEnemy;
		rootEffectPrefab=null;
		chantEffect=null;
		if(thisEnemy.GetChantPrefabKey()!=null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetChantPrefabKey(),delegate(GameObject res)
			{
				rootEffectPrefab=res;
			}));
			chantEffect=Utility.Instantiate(rootTransform.gameObject,rootEffectPrefab,Vector3.zero,Quaternion.identity);
		}
		SoundUtility.PlaySE(thisEnemy.gameObject,"COMBAT_M_BOSS_CHARGE");
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.JamArmorAbility2);
		thisEnemy.timeAfterLastAttack=0f;
		// Forced idling stays on from the charge-up until the ability is marked Resulted near the
		// end.
		mission.compulsionIdling=true;
		if(thisEnemy.GetFinalPrefabKey1()!=null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetFinalPrefabKey1(),delegate(GameObject res)
			{
				targetEffectPrefab=res;
			}));
		}
		if(thisEnemy.GetFinalPrefabKey2()!=null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetFinalPrefabKey2(),delegate(GameObject res)
			{
				cameraPrefab=res;
			}));
		}
		// Charge time is DURATION but never under 2.5 s: DURATION 4 waits 4 s, DURATION 1 waits
		// 2.5 s.
		if((double)ability.DURATION>2.5)
		{
			yield return StartCoroutine(WaitForSecondsAndBoundByPause(ability.DURATION));
		}
		else
		{
			yield return StartCoroutine(WaitForSecondsAndBoundByPause(2.5f));
		}
		yield return StartCoroutine(playerAbilityEndWait());
		// Once the party has settled the mission enters the finalAbility state and party AI is
		// switched off so nobody acts during the cinematic.
		mission.nowState=MissionController.playState.finalAbility;
		mission.thePlayer.SetAIEnabled(false);
		if((bool)mission.friendA)
		{
			mission.friendA.SetAIEnabled(false);
		}
		if((bool)mission.friendB)
		{
			mission.friendB.SetAIEnabled(false);
		}
		if((bool)chantEffect)
		{
			chantEffect.SetActive(false);
		}
		thisEnemy.timeAfterLastAttack=0f;
		if((bool)cameraPrefab)
		{
			cameraData=Utility.Instantiate(mission.transform.parent.gameObject,cameraPrefab,Vector3.zero,Quaternion.identity);
		}
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.JamArmorAttack4);
		SoundUtility.PlaySE("COMBAT_M_JAM_ARMOR_A_01_SOL_01");
		if((bool)targetEffectPrefab)
		{
			hitEffect=Utility.Instantiate(mission.transform.parent.gameObject,targetEffectPrefab,Vector3.zero,Quaternion.identity);
		}
		else
		{
			hitEffect=null;
		}
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(4.2f));
		SoundUtility.PlaySE("COMBAT_M_JAM_ARMOR_A_01_SOL_02");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.6f));
		thisEnemy.timeAfterLastAttack=0f;
		// The first shake starts now for 1.5 s; after a 0.2 s wait two weaker shakes are queued
		// with 3 s and 4.5 s delays, the first inside the following 4 s wait and the second just
		// after it.
		iTween.ShakePosition(MissionCamera.Instance.gameObject,iTween.Hash("amount",new Vector3(0.8f,0.8f,0.2f),"isloacl",true,"time",1.5f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
		iTween.ShakePosition(MissionCamera.Instance.gameObject,iTween.Hash("amount",new Vector3(0.2f,0.2f,0.01f),"isloacl",true,"time",1.5f,"delay",3f));
		iTween.ShakePosition(MissionCamera.Instance.gameObject,iTween.Hash("amount",new Vector3(0.4f,0.4f,0.03f),"isloacl",true,"time",0.7f,"delay",4.5f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(4f));
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.JamArmorTransback);
		SoundUtility.PlaySE("COMBAT_M_JAM_ARMOR_A_01_SOL_03");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
		SoundUtility.PlaySE(MissionCamera.Instance.gameObject,"COMBAT_M_JAM_ARMOR_A_01_ACTION_09_MOVE");
		SoundUtility.PlaySE("COMBAT_M_JAM_ARMOR_A_01_SOL_ICE_APPEAR");
		// These three waits add up to 2.5 s between the ice-appear and ice-break sounds.
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.5f));
		SoundUtility.PlaySE("COMBAT_M_JAM_ARMOR_A_01_SOL_ICE_BREAK");
		if((bool)cameraData)
		{
			UnityEngine.Object.Destroy(cameraData);
		}
		// Damage lands on the ice-break sound, after the camera object has been removed.
		yield return StartCoroutine(LocalBomb());
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.5f));
		if((bool)hitEffect)
		{
			UnityEngine.Object.Destroy(hitEffect);
		}
		if((bool)chantEffect)
		{
			UnityEngine.Object.Destroy(chantEffect);
		}
		// The state returns to normal only if it is still finalAbility, so a state set elsewhere
		// meanwhile is kept.
		if(mission.nowState==MissionController.playState.finalAbility)
		{
			mission.nowState=MissionController.playState.normal;
		}
		thisEnemy.timeAfterLastAttack=0f;
		// The ability is marked Resulted only after the transform-back animation is no longer
		// current.
		yield return StartCoroutine(checkAbilityAttackEnd());
		thisEnemy.abilityController.status=AbilityController.AbilityStatus.Resulted;
		thisEnemy.timeAfterLastAttack=0f;
		mission.compulsionIdling=false;
		mission.finalAbilityNow=false;
		if((bool)interruptWindow)
		{
			interruptWindow.SetActive(true);
		}
		mission.thePlayer.SetAIEnabled(true);
		if((bool)mission.friendA)
		{
			mission.friendA.SetAIEnabled(true);
		}
		if((bool)mission.friendB)
		{
			mission.friendB.SetAIEnabled(true);
		}
		SoundUtility.PlayNpcVoice("QUNMI_LIMIT");
		End();
		yield return true;
	}
	private IEnumerator checkAbilityAttackEnd()
	{
		while(thisEnemy.IsCurrentAnimation(EnemyCommonData.Animation.JamArmorTransback))
		{
			yield return false;
		}
	}
	/// <summary>
	/// Each living ally must show an idle or concentration animation and be in the AutoAttacking or
	/// default state; an ally who dies while waited on ends its own wait. finalAbilityNow is set
	/// before the player's wait.
	/// </summary>
	private IEnumerator playerAbilityEndWait()
	{
		if((bool)mission.friendA&&(double)mission.friendA.attribute.HP>0.0)
		{
			while((double)mission.friendA.attribute.HP>0.0&&((!mission.friendA.isPlayingIdleAnimation()&&!mission.friendA.isPlayingConcentrationAnimation())||(mission.friendA.state!=PlayerCharacterOnMission.PlayerState.AutoAttacking&&mission.friendA.state!=default(PlayerCharacterOnMission.PlayerState))))
			{
				yield return false;
			}
		}
		if((bool)mission.friendB&&(double)mission.friendB.attribute.HP>0.0)
		{
			while((double)mission.friendB.attribute.HP>0.0&&((!mission.friendB.isPlayingIdleAnimation()&&!mission.friendB.isPlayingConcentrationAnimation())||(mission.friendB.state!=PlayerCharacterOnMission.PlayerState.AutoAttacking&&mission.friendB.state!=default(PlayerCharacterOnMission.PlayerState))))
			{
				yield return false;
			}
		}
		MissionController.Instance.finalAbilityNow=true;
		// The player has no HP check and must also wait out any ongoing ability state;
		// ChangingTarget and PrepareAbility also count as settled.
		while(MissionController.Instance.nowState==MissionController.playState.ability||((!mission.thePlayer.isPlayingIdleAnimation()&&!mission.thePlayer.isPlayingConcentrationAnimation())||(mission.thePlayer.state!=PlayerCharacterOnMission.PlayerState.AutoAttacking&&mission.thePlayer.state!=default(PlayerCharacterOnMission.PlayerState)&&mission.thePlayer.state!=PlayerCharacterOnMission.PlayerState.ChangingTarget&&mission.thePlayer.state!=PlayerCharacterOnMission.PlayerState.PrepareAbility)))
		{
			yield return false;
		}
		while(RaidMissionController.Instance.kizunaSummonAttackFlag)
		{
			yield return false;
		}
	}
	/// <summary>
	/// Elemental damage from user goes only to party members present with HP above zero at this
	/// moment.
	/// </summary>
	private IEnumerator LocalBomb()
	{
		if((bool)mission.thePlayer&&(double)mission.thePlayer.attribute.HP>0.0)
		{
			Damage.MeleeAbilityDamage(Damage.AttackType.Element,ability,user,mission.thePlayer.attribute);
		}
		if((bool)mission.friendA&&(double)mission.friendA.attribute.HP>0.0)
		{
			Damage.MeleeAbilityDamage(Damage.AttackType.Element,ability,user,mission.friendA.attribute);
		}
		if((bool)mission.friendB&&(double)mission.friendB.attribute.HP>0.0)
		{
			Damage.MeleeAbilityDamage(Damage.AttackType.Element,ability,user,mission.friendB.attribute);
		}
		yield return true;
	}
	internal override void End()
	{
		base.End();
	}
}
