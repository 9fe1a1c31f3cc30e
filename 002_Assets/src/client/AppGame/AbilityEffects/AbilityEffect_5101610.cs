/*
 * Runs an enemy area attack on the Ability1 animation. The user faces its target until frame 47.
 * Once frame 47 is passed, a single update spawns the loaded range effect at the magic launcher's
 * position and rotation, applies element damage to enemies in range around the user, plays a hit
 * sound and clears IsCheckContinueFlag. The process ends when the animation is no longer current.
 * If the animation stops before frame 47, no damage is dealt.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 	プリティンE		範囲
/// </summary>
internal class AbilityEffect_5101610 : AbilityEffect_ProcessBase {
	internal enum State {		// ステート.
		Attack	= 0,	// 攻撃待ち.
		WaitEnd			// 終了待ち.
	}
	
	/// <summary>
	/// Filled by LoadResources and cleared in OnDestroy. The spawned instance is not kept, so
	/// ReleaseResources has nothing to destroy.
	/// </summary>
	protected GameObject	rangeEffectPrefab;		// 範囲エフェクトPrefab.

	private readonly EnemyCommonData.Animation	AnimationId		= EnemyCommonData.Animation.Ability1;
	
	//! コンストラクタ.
	public AbilityEffect_5101610() {
	}

	internal override void OnDestroy() {
		rangeEffectPrefab	= null;
		base.OnDestroy();
	}
	
	// リソースをロードする.	0.0f〜1.0fで進捗(progress)を返す.
	protected override IEnumerator LoadResources() {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("PUDDINF_RANGE_THUNDER", 
		                                                                             delegate(GameObject res) {
			rangeEffectPrefab	= res;
		}
		));
		
		yield return true;
	}
	
	// リソースを解放する.
	protected override void ReleaseResources() {
	}
	
	// 処理を開始する.
	protected override void ProcessStart() {
		EnemyCommonData enemy		= User as EnemyCommonData;
		
		enemy.RequestPlayAnimation(AnimationId);
		
		ProcessState				= (int)State.Attack;
	}

	// 処理を終了する.
	protected override void ProcessEnd() {
	}

	// 処理を実行する.
	protected override void ProcessUpdate() {
		bool enabled		= true;
		MissionController	missionController			= MissionController.Instance;
		EnemyCommonData enemy		= User as EnemyCommonData;
		bool isAnimePlayed	= enemy.IsCurrentAnimation(AnimationId) == enabled;
		
		// アニメーション中.
		if (isAnimePlayed == true) {
			// ターン完了前.
			if (enemy.IsPassedCurrentAnimationFrame(47) == false ) {
				IsTargetLook		= true;
			}
			// ターン完了.
			else {
				IsTargetLook		= false;
			}
		}
		
		// 詠唱中断.
		if (isAnimePlayed == false) {
			// This runs before the switch, so a cut-off animation skips the attack and the process
			// ends on this same update.
			ProcessState	= (int)State.WaitEnd;
			IsTargetLook	= false;
		}
		
		switch (ProcessState) {
		case (int)State.Attack:
			if (enemy.IsPassedCurrentAnimationFrame(47) == true ) {
				// 攻撃用レンジエフェクト.
				if (rangeEffectPrefab != null) {
					Transform launcherTransform		= User.attackMagicLauncher;
					// Using the launcher's rotation makes the range effect face the way the
					// launcher faces at frame 47.
					Utility.Instantiate(missionController.transform.parent.gameObject, rangeEffectPrefab, launcherTransform.position, launcherTransform.rotation);
				}
				
				// The damage range is centered on the user's position through effectPos, not on
				// the launcher where the effect appears.
				AbilityEffect.EffectParam effParam	= new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage ,  AbilityEffect.EffectTargetType.EnemyRange);
				effParam.effectPos					= enemy.Position;
				EffectOnTarget(effParam);
				
				SoundUtility.PlaySE(enemy.gameObject, "COMBAT_E_PUDDING_E_ATTACK_HIT");
				
				IsCheckContinueFlag		= false;
				ProcessState			= (int)State.WaitEnd;
			}
			break;
		case (int)State.WaitEnd:
			if (isAnimePlayed == false) {
				SetProcessEnd();
			}
			break;
		}
	}
}
