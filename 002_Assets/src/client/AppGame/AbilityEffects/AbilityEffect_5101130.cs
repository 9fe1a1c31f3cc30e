/*
 * Runs an enemy ground strike on the Ability1 animation, which ProcessStart requests along with a
 * start sound. ProcessUpdate reads the current animation frame on each update. It keeps the user
 * facing the target until frame 33, shows the breaking sight from frame 15 and hides it from frame
 * 45. At frame 55 it spawns the loaded ground effect and deals physical damage to enemies in range
 * around the user. Two flags record whether the sight was shown and hidden, so ProcessEnd hides it
 * only while it is still up. The process ends once the animation is no longer current.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 1101130用アビリティエフェクトクラス.
/// </summary>
internal class AbilityEffect_5101130 : AbilityEffect_ProcessBase {
	internal enum State {		// ステート.
		Attack	= 0,	// 攻撃待ち.
		WaitEnd			// 終了待ち.
	}
	
	private GameObject	groundEffectPrefab;		// 地上エフェクトPrefab.

	private readonly EnemyCommonData.Animation	AnimationId		= EnemyCommonData.Animation.Ability1;
	/// <summary>
	/// Both flags are reset in ProcessStart. ProcessEnd acts only on the shown-but-not-hidden
	/// combination.
	/// </summary>
	private bool								isAppearBreakingSight;
	private bool								isDestroyBreakingSight;

	//! コンストラクタ.
	public AbilityEffect_5101130() {
	}

	internal override void OnDestroy() {
		groundEffectPrefab	= null;
		base.OnDestroy();
	}
	
	// リソースをロードする.	0.0f〜1.0fで進捗(progress)を返す.
	protected override IEnumerator LoadResources() {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("SNOWGIANT_BLOWFIST_HIT", 
		                                                                             delegate(GameObject res) {
			groundEffectPrefab	= res;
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
		
		isAppearBreakingSight		= false;
		isDestroyBreakingSight		= false;
		
		SoundUtility.PlaySE(enemy.gameObject, "COMBAT_SGAINT_BROWF");
	}

	// 処理を終了する.
	protected override void ProcessEnd() {
		if (isAppearBreakingSight == true && isDestroyBreakingSight == false) {
			EnemyCommonData enemy = (User) as EnemyCommonData;
			BreakingSightManager.Instance.HideBreakingSight(enemy);
		}
	}
	
	// 処理を実行する.
	protected override void ProcessUpdate() {
		bool enabled		= true;
		MissionController	missionController			= MissionController.Instance;
		EnemyCommonData enemy		= (User) as EnemyCommonData;
		bool isAnimePlayed	= enemy.IsCurrentAnimation(AnimationId) == enabled;
		
		// アニメーション中.
		if (isAnimePlayed == true) {
			// ターンひにっち前.
			if (enemy.IsPassedCurrentAnimationFrame(33) == false ) {
				IsTargetLook		= true;
			}
			// ターン完了.
			else {
				IsTargetLook		= false;
			}
		}
		
		// 詠唱中断.
		if (isAnimePlayed == false) {
			// This is checked before the switch. An animation that stops before frame 55 deals no
			// damage, and the process ends on this same update.
			ProcessState	= (int)State.WaitEnd;
			IsTargetLook	= false;
		}
		
		// 一定時間内の場合.
		if ( isAppearBreakingSight == false && enemy.IsPassedCurrentAnimationFrame(15) == true ) {
			BreakingSightManager.Instance.ShowAddHocEffectSight(enemy);
			isAppearBreakingSight = true;
		}
		if ( isAppearBreakingSight == true && isDestroyBreakingSight == false && enemy.IsPassedCurrentAnimationFrame(45) == true ) {
			BreakingSightManager.Instance.HideBreakingSight(enemy);
			isDestroyBreakingSight = true;
		}
		
		switch (ProcessState) {
		case (int)State.Attack:
			if (enemy.IsPassedCurrentAnimationFrame(55) == true) {
				// The ground effect is placed at the user's position under the parent of the
				// mission controller, so it is not attached to the user.
				Utility.Instantiate(missionController.transform.parent.gameObject, groundEffectPrefab, enemy.Position, Quaternion.identity);
				
				// The range damage is centered on the user's position through effectPos rather
				// than aimed at a single target.
				AbilityEffect.EffectParam effParam	= new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage ,  AbilityEffect.EffectTargetType.EnemyRange);
				effParam.effectPos					= enemy.Position;
				EffectOnTarget(effParam);
				
				SoundUtility.PlaySE(enemy.gameObject, "COMBAT_SGAINT_HIT");
				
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
