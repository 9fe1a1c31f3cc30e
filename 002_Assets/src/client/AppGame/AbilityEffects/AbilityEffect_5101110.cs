/*
 * Runs an enemy self-buff ability as a per-update state machine. ProcessStart requests the
 * Ability2 animation and shows the breaking sight. ProcessUpdate applies a Protect buff to the
 * user once the animation passes frame 90, and ends the process when that animation is no longer
 * current. ProcessEnd hides the sight unless the update has already done so. The
 * isDestroyBreakingSight flag, shared by these methods, keeps the hide to a single call.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 5101110用アビリティエフェクトクラス.
/// </summary>
internal class AbilityEffect_5101110 : AbilityEffect_ProcessBase {
	internal enum State {		// ステート.
		Buff		= 0,	// バフ.
		WaitEnd			// 終了待ち.
	}
	
	protected GameObject	buffEffectPrefab;		// バフエフェクトPrefab.

	private readonly EnemyCommonData.Animation	AnimationId		= EnemyCommonData.Animation.Ability2;
	/// <summary>
	/// True once ProcessUpdate has hidden the sight; ProcessStart clears it and ProcessEnd reads
	/// it.
	/// </summary>
	private bool								isDestroyBreakingSight;
	
	//! コンストラクタ.
	public AbilityEffect_5101110() {
	}

	// リソースをロードする.	0.0f〜1.0fで進捗(progress)を返す.
	protected override IEnumerator LoadResources() {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("PROTECT_START_M", 
		                                                                             delegate(GameObject res) {
			buffEffectPrefab = res;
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
		
		ProcessState				= (int)State.Buff;
		
		// Nothing in this ability sets target facing back on, so the user never turns toward the
		// target during it.
		IsTargetLook				= false;
		isDestroyBreakingSight		= false;
		BreakingSightManager.Instance.ShowAddHocEffectSight(enemy);
	}
	
	// 処理を終了する.
	protected override void ProcessEnd() {
		if ( isDestroyBreakingSight == false ) {
			
			EnemyCommonData enemy = (User) as EnemyCommonData;
			BreakingSightManager.Instance.HideBreakingSight(enemy);
		}
	}

	// 処理を実行する.
	protected override void ProcessUpdate() {
		bool enabled		= true;
		bool isAnimePlayed	= (User as EnemyCommonData).IsCurrentAnimation(AnimationId) == enabled;
		EnemyCommonData enemy = (User) as EnemyCommonData;
		
		// 詠唱中断.
		if (isAnimePlayed == false) {
			// This check runs before the switch. An animation cut off before frame 90 skips the
			// buff entirely, and the WaitEnd branch below ends the process on the same update.
			ProcessState	= (int)State.WaitEnd;
		}
		
		// 一定時間内の場合.
		if (isDestroyBreakingSight == false && ProcessElapsedTime >= 1.0f ) {
			BreakingSightManager.Instance.HideBreakingSight(enemy);
			isDestroyBreakingSight = true;
		}
		
		switch (ProcessState) {
		case (int)State.Buff:
			if ((User as EnemyCommonData).IsPassedCurrentAnimationFrame(90) == true) {
				// The buff goes to the user itself, with no damage type and an effect at the hip.
				// Moving to WaitEnd right after means it is applied only once.
				AbilityEffect.EffectParam effParam	= new AbilityEffect.EffectParam(AbilityEffect.EffectType.None,
				                                                                   AbilityEffect.SubEffectType.BuffAttach,
				                                                                   AbilityEffect.EffectTargetType.Self,
				                                                                   BattleBuffType.Protect);
				effParam.SetupTargetEffect(buffEffectPrefab, AbilityEffect.VisualEffectTarget.Hip, null);
				EffectOnTarget(effParam);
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
