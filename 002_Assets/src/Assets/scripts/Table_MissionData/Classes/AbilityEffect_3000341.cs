/*
 * Plays a timed area attack for an enemy: an aura at a scene anchor, then a break sight, then hit
 * markers dropped in turn on the player, on each living friend and, when the player has the cover
 * buff, on the support character. Element damage then goes to that same set. MakeEffect runs the
 * whole sequence as one coroutine with pause-aware waits. It then polls checkAbilityAttackEnd
 * until the attack animation stops, reports the result and calls End, which destroys the aura,
 * projectile and last hit effect.
 */
using System.Collections;
using UnityEngine;

class AbilityEffect_3000341 : AbilityEffectEx
{
	const float MINIMUM_WAIT_TIME = 2.5f;

	EnemyCommonData thisEnemy;
	Transform effect_transform;


	internal override IEnumerator MakeEffect()
	{
		//  ハゲ音声の再生
		{
			SoundUtility.PlayRandomNpcVoice("QUNMI_ATTACK");
		}

		thisEnemy = enemyController.thisEnemy;
		//エフェクトを出す座標用のオブジェクト
		effect_transform = GameObject.Find("JamCenter_eff").transform;

		//  両手アニメ
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.JamArmorAttack4);

		// Cleared first so that a missing key leaves them null and the marker spawns below are
		// skipped.
		rootEffectPrefab = null;
		targetEffectPrefab = null;
		rootEffect = null;

		// 追加 プレイヤー用着弾地点 ヒットエフェクトに使用
		if (thisEnemy.GetAbilityPrefabKey5b() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetAbilityPrefabKey5b(), (res) => {
				targetEffectPrefab = res;
			}));
		}

		if (thisEnemy.GetAbilityPrefabKey5a() != null)
		{
			//	オーラ取得
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetAbilityPrefabKey5a(), (res) => {
				rootEffectPrefab = res;
			}));

			// ルートにある圧縮空気生成
			rootEffect = Utility.Instantiate(effect_transform.gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
		}

		//  圧縮空気のSE
		SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_07_SHOT");

		//  圧縮空気の時間
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.0f));

		// ブレイクサイト表示（腕に３重歯車照準のやつ）
		GameObject handObj1 = GameObject.Find("JamCenter_eff");
		BreakingSightManager.Instance.ShowPartsBreakSight(handObj1);

		//  間を空ける
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));

		//  聖ハゲ落下エフェクト プレイヤーへ
		if (targetEffectPrefab != null)
		{
			// Each marker is placed at the character's current position, and hitEffect is
			// reassigned for every marker.
			hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab, mission.thePlayer.transform.position, Quaternion.identity);
		}

		//  聖ハゲ落下音流す
		SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_07_YOCHOU_TO_EXP");

		// 圧縮空気を消す
		if (rootEffect != null)
		{
			// The aura is removed right after the player's marker appears.
			Object.Destroy(rootEffect);
		}

		//  ちょっと待機
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.3f));

		// 友達１にも出す
		if ((mission.friendA != null) && (mission.friendA.attribute.HP > 0f))
		{
			//  聖ハゲ落下エフェクト　友達１へ
			if (targetEffectPrefab != null)
			{
				hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab, mission.friendA.transform.position, Quaternion.identity);
			}

			//  聖ハゲ落下音流す
			SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_07_YOCHOU_TO_EXP"); 
		}

		//  ちょっと待機
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.3f));

		// 友達２にも出す
		if ((mission.friendB != null) && (mission.friendB.attribute.HP > 0f))
		{
			// 聖ハゲ落下エフェクト 友達2へ
			if (targetEffectPrefab != null)
			{
				hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab, mission.friendB.transform.position, Quaternion.identity);
			}

			//  聖ハゲ落下音流す
			SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_07_YOCHOU_TO_EXP");
		}

		// ブレイクサイト削除
		BreakingSightManager.Instance.DestroyAllBreakingSight();

		// ちょっと待機
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.3f));

		// マキトリエにも出す
		if (mission.thePlayer.IsEnableBuff(BattleBuffType.RaidJobCover_FromAnotherPlayer))
		{
			// 聖ハゲ落下エフェクト マキトリエへ
			if (targetEffectPrefab != null)
			{
				hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab, RaidMissionAbility.Instance.supportChar.transform.position, Quaternion.identity);
			}

			//  聖ハゲ落下音流す
			SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_07_YOCHOU_TO_EXP");
		}

		//  数秒待機
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.6f));

		// ブレイクサイト削除
		BreakingSightManager.Instance.DestroyAllBreakingSight();

		//  聖ハゲ音声の再生
		{
			SoundUtility.PlayNpcVoice("QUNMI_ATTACK_BIG");
		}

		// 本体同様 攻撃中にタイムオーバーになったらダメージは発生しない
		int time = (int)(RaidMissionTimeoutMonitor.Instance.timeLeft);
		// The waits add 1.0+0.5+0.3+0.3+0.3+0.6 = 3.0 s before this point. Truncation means less
		// than 1 s remaining counts as 0, so no damage is dealt.
		if (time > 0)
		{
			//  聖ハゲ攻撃
			Damage.MeleeAbilityDamage(Damage.AttackType.Element, this.ability, this.user, this.mission.thePlayer.attribute);
			// The player is hit without an HP check; friends only when present with HP above zero,
			// and the support character only under the same buff that gave it a marker.
			if ((mission.friendA != null) && (mission.friendA.attribute.HP > 0f))
			{
				Damage.MeleeAbilityDamage(Damage.AttackType.Element, this.ability, this.user, this.mission.friendA.attribute);
			}
			if ((mission.friendB != null) && (mission.friendB.attribute.HP > 0f))
			{
				Damage.MeleeAbilityDamage(Damage.AttackType.Element, this.ability, this.user, this.mission.friendB.attribute);
			}
			if (mission.thePlayer.IsEnableBuff(BattleBuffType.RaidJobCover_FromAnotherPlayer))
			{
				Damage.MeleeAbilityDamage(Damage.AttackType.Element, this.ability, this.user, RaidMissionAbility.Instance.supportChar.attribute);
			}
		}

		// Holds the result until the attack animation requested at the start has finished.
		yield return StartCoroutine(this.checkAbilityAttackEnd());

		thisEnemy.abilityController.status = AbilityController.AbilityStatus.Resulted;
		thisEnemy.timeAfterLastAttack = 0f;
		this.End();
		yield return true;
	}

	/// <summary>
	/// Yields once per frame while JamArmorAttack4 is the current animation; if it is already over,
	/// it ends at once.
	/// </summary>
	private IEnumerator checkAbilityAttackEnd()
	{
		while (thisEnemy.IsCurrentAnimation(EnemyCommonData.Animation.JamArmorAttack4))
		{
			yield return false;
		}
	}

	/// <summary>
	/// Destroys the aura if it still exists, any projectile and the currently referenced hit
	/// marker, then runs the base cleanup.
	/// </summary>
	internal override void End()
	{
		if (rootEffect != null)
		{
			Object.Destroy(rootEffect);
		}

		// エフェクトオブジェ削除
		if (projectile != null)
		{
			Object.Destroy(projectile);
		}
		if (hitEffect != null)
		{
			Object.Destroy(hitEffect);
		}

		base.End();
	}
}
