/*
 * Runs an enemy single-target element attack on the Ability1 animation. The user faces the target
 * until frame 15. Once frame 15 is passed, the code shows the loaded hit effect at the target's
 * damage effect root, plays a hit sound and applies element damage to the target, all once. When
 * the animation stops, the process moves to WaitEnd and ends on the same update.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 1101210用アビリティエフェクトクラス.
/// </summary>
internal class AbilityEffect_5101210 : AbilityEffect_ProcessBase {
	internal enum State {		// ステート.
		Attack	= 0,	// 攻撃待ち.
		WaitEnd			// 終了待ち.
	}
	
	/// <summary>
	/// Filled by LoadResources and cleared in OnDestroy. If it is null, only the visual is skipped.
	/// </summary>
	private GameObject	hitEffectPrefab;				// ヒットエフェクトPrefab.
	
	private readonly EnemyCommonData.Animation	AnimationId		= EnemyCommonData.Animation.Ability1;

	//! コンストラクタ.
	public AbilityEffect_5101210() {
	}

	internal override void OnDestroy() {
		hitEffectPrefab		= null;
		base.OnDestroy();
	}
	
	// リソースをロードする.	0.0f〜1.0fで進捗(progress)を返す.
	protected override IEnumerator LoadResources() {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("HUNDLEG_POISON_HIT", 
		                                                                             delegate(GameObject res) {
			hitEffectPrefab		= res;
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
			// ターンひにっち前.
			if (enemy.IsPassedCurrentAnimationFrame(15) == false ) {
				IsTargetLook		= true;
			}
			// ターン完了.
			else {
				IsTargetLook		= false;
			}
		}
		
		// 詠唱中断.
		if (isAnimePlayed == false) {
			ProcessState	= (int)State.WaitEnd;
			IsTargetLook	= false;
		}
		
		switch (ProcessState) {
		case (int)State.Attack:
			if (enemy.IsPassedCurrentAnimationFrame(15) == true ) {
				// 攻撃用ヒットエフェクト.
				if (hitEffectPrefab != null) {
					Utility.Instantiate(missionController.transform.parent.gameObject, hitEffectPrefab, Target.damageEffectRoot.position, Quaternion.identity);
				}
				
				SoundUtility.PlaySE(enemy.gameObject,		"COMBAT_M_HANDLEG_01_VENOM_ATTACK_HIT_01");
				EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage,		AbilityEffect.EffectTargetType.Target ));
				
				ProcessState		= (int)State.WaitEnd;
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
