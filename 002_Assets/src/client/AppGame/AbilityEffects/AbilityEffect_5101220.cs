/*
 * Runs a short-range enemy melee attack on the NormalAttack animation, with a sound at the start.
 * The user faces the target until frame 7. From frame 7 on, each update tests the target distance
 * and applies physical damage and a hit sound once that distance is within 0.5. If no hit happens
 * before the animation ends, the process ends with no damage.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 5101220用アビリティエフェクトクラス.
/// </summary>
internal class AbilityEffect_5101220 : AbilityEffect_ProcessBase {
	internal enum State {		// ステート.
		Attack	= 0,	// 攻撃待ち.
		WaitEnd			// 終了待ち.
	}

	private readonly EnemyCommonData.Animation	AnimationId		= EnemyCommonData.Animation.NormalAttack;
	
	//! コンストラクタ.
	public AbilityEffect_5101220() {
	}
	
	// リソースをロードする.	0.0f〜1.0fで進捗(progress)を返す.
	protected override IEnumerator LoadResources() {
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
		
		SoundUtility.PlaySE(enemy.gameObject, "COMBAT_M_HANDLEG_01_ATTACK1");
	}
	
	// 処理を終了する.
	protected override void ProcessEnd() {
	}

	// 処理を実行する.
	protected override void ProcessUpdate() {
		bool enabled		= true;
		EnemyCommonData enemy		= User as EnemyCommonData;
		bool isAnimePlayed	= enemy.IsCurrentAnimation(AnimationId) == enabled;
		
		// アニメーション中.
		if (isAnimePlayed == true) {
			// ターンひにっち前.
			if (enemy.IsPassedCurrentAnimationFrame(7) == false ) {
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
			if (enemy.IsPassedCurrentAnimationFrame(7) == true) {
				float distanceEx		= enemy.GetTargetDistanceExRadius();
				// The reach here is 0.5, so a distance of 0.7, for example, never hits. A miss
				// keeps the state at Attack, and the test repeats on the next update.
				if (distanceEx <= 0.5f ) {
					EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target ));
					SoundUtility.PlaySE(enemy.gameObject, "COMBAT_M_HANDLEG_01_ATTACK1_HIT");
					
					ProcessState		= (int)State.WaitEnd;
				}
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
