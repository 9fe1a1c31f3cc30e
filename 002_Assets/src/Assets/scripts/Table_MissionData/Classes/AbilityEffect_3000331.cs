/*
 * Runs a five-missile enemy ability. MakeEffect loads three prefabs, places five marker effects in
 * a pentagon around a scene anchor, then walks one of three fixed orders over the five marker
 * slots. For each slot it flashes a break sight, picks a target by weighted random rules and
 * launches a missile from that marker. The slot index ties rushiEffect, projectileSub and
 * targetSub together, and FlyTowardsTarget reads the last two to steer each missile, spawn hit
 * effects through MakeAbilityEffectOnTarget and deal damage. MakeEffect allocates the arrays, so
 * it has to run before FlyTowardsTarget or End, and End destroys every marker and missile still
 * referenced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class AbilityEffect_3000331 : AbilityEffectEx
{
	EnemyCommonData thisEnemy;
	/// <summary>
	/// Each row is a firing order over marker slots 0–4 and a permutation of them, so a slot fires
	/// at most once per cast; row 0 fires centre, lower right, lower left, upper right, then upper
	/// left.
	/// </summary>
	int[,] attack_pattern = new int[,]
	{
		{ 0, 4, 2, 1, 3 },
		{ 2, 3, 0, 1, 4 },
		{ 4, 3, 1, 2, 0 }
	};
	Transform effect_transform;
	GameObject rushiEffectPrefab;
	/// <summary>
	/// Marker objects indexed by slot: 0 centre, 1 upper right, 2 lower left, 3 upper left, 4 lower
	/// right, matching where they are placed below.
	/// </summary>
	GameObject[] rushiEffect;
	/// <summary>
	/// Shares the slot index with targetSub, and FlyTowardsTarget pairs projectileSub[i] with
	/// targetSub[i]; only indices 0–4 are ever written.
	/// </summary>
	GameObject[] projectileSub;
	PlayerCharacterOnMission[] targetSub;

	/// <summary>
	/// Drops the loaded prefab references before the base teardown; spawned instances are destroyed
	/// in End.
	/// </summary>
	internal override void OnDestroy()
	{
		rushiEffectPrefab = null;
		projectilePrefab = null;
		targetEffectPrefab = null;

		base.OnDestroy();
	}

	internal override IEnumerator MakeEffect()
	{
		// 使い魔ということに。
		{ SoundUtility.PlayNpcVoice("QUNMI_ACTION"); }

		// 着弾時のヒット音
		hitEffectSound = "COMBAT_M_JAM_ARMOR_A_01_COMMON_HIT";

		thisEnemy = enemyController.thisEnemy;
		//エフェクトを出す座標用のオブジェクト
		effect_transform = GameObject.Find("JamCenter_eff").transform;

		//  エフェクトのポインタ初期化
		rushiEffect = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			rushiEffect[i] = null;
		}

		// Cleared first so that a missing prefab key leaves it null; then no marker is spawned,
		// every slot stays empty, and the loop below fires nothing.
		rushiEffectPrefab = null;

		// ラシエル落下エフェクト
		if (thisEnemy.GetAbilityPrefabKey3a() != null)
		{
			// Each load waits for its coroutine and receives the prefab through the callback, so
			// the three loads finish one after another before anything is placed.
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetAbilityPrefabKey3a(), (res) => {
				rushiEffectPrefab = res;
			}));
		}

		// 初期化
		projectilePrefab = null;
		targetEffectPrefab = null;
		hitEffect = null;

		// 着弾時ターゲットエフェクト
		if (thisEnemy.GetCommonPrefabKey3() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey3(), (res) => {
				targetEffectPrefab = res;
			}));
		}

		// 砲弾エフェクト
		if (thisEnemy.GetCommonPrefabKey1() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey1(), (res) => {
				projectilePrefab = res;
			}));
		}

		// 初期化
		projectileSub = new GameObject[5];
		targetSub = new PlayerCharacterOnMission[6];

		for (int i = 0; i < 5; i++)
		{
			projectileSub[i] = null;
		}

		//  砲撃の余韻のための時間
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.25f));
		
		//  砲撃SE、ダメージSE
		SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_17_VFX");

		// 五角形エフェクト生成座標のセット=======================================
		// 中央
		Vector3 effect_origin = effect_transform.position;
		// Turns the anchor's world point into an offset from the enemy's position, which is also
		// the object passed to Utility.Instantiate, then moves it 0.5 along -Z.
		effect_transform.position -= thisEnemy.transform.position;
		effect_transform.position += Vector3.back * 0.5f;
		if (rushiEffectPrefab != null)
		{
			rushiEffect[0] = Utility.Instantiate(enemyController.thisEnemy.gameObject, rushiEffectPrefab, effect_transform.position, Quaternion.identity);
		}

		// 右上
		effect_transform.position += Vector3.right * 4 + Vector3.up * 2.5f;
		if (rushiEffectPrefab != null)
		{
			rushiEffect[1] = Utility.Instantiate(enemyController.thisEnemy.gameObject, rushiEffectPrefab, effect_transform.position, Quaternion.identity);
		}

		// 左上
		effect_transform.position += Vector3.left * 8;
		if (rushiEffectPrefab != null)
		{
			rushiEffect[3] = Utility.Instantiate(enemyController.thisEnemy.gameObject, rushiEffectPrefab, effect_transform.position, Quaternion.identity);
		}

		// 左下
		effect_transform.position += Vector3.left * 3 + Vector3.down * 4 + Vector3.back * 0.7f;
		if (rushiEffectPrefab != null)
		{
			rushiEffect[2] = Utility.Instantiate(enemyController.thisEnemy.gameObject, rushiEffectPrefab, effect_transform.position, Quaternion.identity);
		}

		// 右下
		effect_transform.position += Vector3.right * 14;
		if (rushiEffectPrefab != null)
		{
			rushiEffect[4] = Utility.Instantiate(enemyController.thisEnemy.gameObject, rushiEffectPrefab, effect_transform.position, Quaternion.identity);
		}

		// Each move above is relative to the previous point, so from the centre C the markers land
		// at C+(4,2.5,0), C+(-4,2.5,0), C+(-7,-1.5,-0.7) and C+(7,-1.5,-0.7); restoring the saved
		// position leaves the shared scene anchor where it started.
		effect_transform.position = effect_origin;

		// 下準備
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.1f));

		// 攻撃パターンランダム取得
		int attack_type = Random.Range(0, 3);

		// 4/21追加 通常のターゲット決定用
		int target_random = 0;

		// 対象よけ生存確認用
		int hp_rate_max = 0;
		// Fractions of max HP; a missing friend keeps 0, and because a friend must be strictly
		// higher to win, a 0 can never beat the others.
		float player_hp_rate = 0f;
		float friendA_hp_rate = 0f;
		float friendB_hp_rate = 0f;

		PlayerCharacterOnMission mi_friendA = mission.friendA;
		PlayerCharacterOnMission mi_friendB = mission.friendB;
		PlayerCharacterOnMission mi_player = mission.thePlayer;

		// 5つの攻撃を生成＆狙うキャラ決定＆着弾地点にブレイクサイト
		for (int i = 0; i < 5; i++)
		{
			// Empty slots skip the sight and the target choice, but the 0.4 s wait still runs for
			// them.
			if (rushiEffect[attack_pattern[attack_type, i]] != null)
			{
				//  ブレイクサイト表示（四角い照準のやつ）
				BreakingSightManager.Instance.ShowMissileBreakSight(rushiEffect[attack_pattern[attack_type, i]]);
			}
			// エフェクト表示時間待機
			yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.4f));
			// ブレイクサイト削除
			BreakingSightManager.Instance.DestroyAllBreakingSight();

			// 攻撃生成＆ターゲット決定
			if (rushiEffect[attack_pattern[attack_type, i]] != null)
			{
				// HP率計算
				player_hp_rate = mi_player.attribute.HP / mi_player.attribute.HP_MAX;
				if (mi_friendA != null)
				{
					friendA_hp_rate = mi_friendA.attribute.HP / mi_friendA.attribute.HP_MAX;
				}
				if (mi_friendB != null)
				{
					friendB_hp_rate = mi_friendB.attribute.HP / mi_friendB.attribute.HP_MAX;
				}

				// HP率判定
				if (friendA_hp_rate > friendB_hp_rate)
				{
					// Ties fall through: equal friend rates go to the friendB branch, and a friend
					// must beat the player strictly. Player 0.5 with both friends at 0.8 gives 2
					// (friendB), while all three at 0.8 gives 0.
					if (friendA_hp_rate > player_hp_rate)
					{
						hp_rate_max = 1; // 友達Aが最も高い
					}
					else
					{
						hp_rate_max = 0; // プレイヤーが最も高い
					}
				}
				else
				{
					if (friendB_hp_rate > player_hp_rate)
					{
						hp_rate_max = 2; // 友達Bが最も高い
					}
					else
					{
						hp_rate_max = 0; // プレイヤーが最も高い（同数時）
					}
				}

				// ---- ターゲット決定 ----
				targetSub[attack_pattern[attack_type, i]] = null;

				// 素直に生存しているか確認
				if ((mi_player.attribute.HP > 0f) || ((mi_friendA != null) && (mi_friendA.attribute.HP > 0f)) || ((mi_friendB != null) && (mi_friendB.attribute.HP > 0f)))
				{
					//  マキトリエ
					if (mission.thePlayer.IsEnableBuff(BattleBuffType.RaidJobCover_FromAnotherPlayer))
					{
						// With the cover buff the roll splits 0–29 to the support character, 30–59
						// to the highest-ratio character, and 60–99 to a weighted pick among
						// living characters. If nobody in the party has HP above zero, the slot
						// stays null and the break below ends the volley.
						target_random = Random.Range(0, 100);
						if (target_random < 30) // 0～29
						{
							// マキトリエ側 30%
							targetSub[attack_pattern[attack_type, i]] = RaidMissionAbility.Instance.supportChar;
						}
						else if (target_random < 60) // 30～59
						{
							// プレイヤーか友達か 30%
							switch (hp_rate_max)
							{
								// If the highest-ratio character is absent or dead, the slot stays
								// null, and the break further down cancels this and every later
								// missile.
								case 1:
									if ((mi_friendA != null) && (mi_friendA.attribute.HP > 0f)) // 安全確認
									{
										targetSub[attack_pattern[attack_type, i]] = mission.friendA; // ターゲット指定
									}
									break;
								case 2:
									if ((mi_friendB != null) && (mi_friendB.attribute.HP > 0f)) // 安全確認
									{
										targetSub[attack_pattern[attack_type, i]] = mission.friendB; // ターゲット指定
									}
									break;
								default:
									if ((mi_player != null) && (mi_player.attribute.HP > 0f)) // 安全確認
									{
										targetSub[attack_pattern[attack_type, i]] = mission.thePlayer; // ターゲット指定
									}
									break;
							}
						}
						else // 60～99
						{
							// Only rolls 60–99 reach here. With all three alive, 60–74 picks
							// friendA, 75–89 friendB and 90–99 the player, that is 15, 15 and 10
							// of these 40 values.
							bool player_alive = false;
							bool friendA_alive = false;
							bool friendB_alive = false;
							if ((mi_player != null) && (mi_player.attribute.HP > 0f)) // 安全確認
							{
								player_alive = true;
							}
							if ((mi_friendA != null) && (mi_friendA.attribute.HP > 0f)) // 安全確認
							{
								friendA_alive = true;
							}
							if ((mi_friendB != null) && (mi_friendB.attribute.HP > 0f)) // 安全確認
							{
								friendB_alive = true;
							}

							if ((player_alive) && (friendA_alive) && (friendB_alive))
							{
								// 3人いる時は75:15:10
								if (target_random < 75) // 60～74
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendA; // ターゲット指定
								}
								else if (target_random < 90) // 75～89
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendB; // ターゲット指定
								}
								else // 90～99
								{
									targetSub[attack_pattern[attack_type, i]] = mission.thePlayer; // ターゲット指定
								}
							}
							else if ((player_alive) && (friendA_alive) && (!friendB_alive))
							{
								// プレイヤーと友達１の場合は84:16
								if (target_random < 84) // 60～83
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendA; // ターゲット指定
								}
								else // 84～99
								{
									targetSub[attack_pattern[attack_type, i]] = mission.thePlayer; // ターゲット指定
								}
							}
							else if ((player_alive) && (!friendA_alive) && (friendB_alive))
							{
								// プレイヤーと友達２の場合は84:16
								if (target_random < 84) // 60～83
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendB; // ターゲット指定
								}
								else // 84～99
								{
									targetSub[attack_pattern[attack_type, i]] = mission.thePlayer; // ターゲット指定
								}
							}
							else if ((!player_alive) && (friendA_alive) && (friendB_alive))
							{
								// 友達１と友達２の場合は80:20
								if (target_random < 80) // 60～79
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendA; // ターゲット指定
								}
								else // 80～99
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendB; // ターゲット指定
								}
							}
							else if ((!player_alive) && (friendA_alive) && (!friendB_alive))
							{
								// 友達１だけ
								targetSub[attack_pattern[attack_type, i]] = mission.friendA; // ターゲット指定
							}
							else if ((!player_alive) && (!friendA_alive) && (friendB_alive))
							{
								// 友達２だけ
								targetSub[attack_pattern[attack_type, i]] = mission.friendB; // ターゲット指定
							}
							else
							{
								// それ以外はとりあえずプレイヤーを攻撃（ここには来ないはず）
								targetSub[attack_pattern[attack_type, i]] = mission.thePlayer; // ターゲット指定
							}
						}
						//-----------------------------------------------

						// 諸共タゲ確認
						if ((targetSub[attack_pattern[attack_type, i]] != null) && (targetSub[attack_pattern[attack_type, i]].attribute.HP <= 0f))
						{
							// The support character is assigned without a liveness check, so this
							// catches a dead pick; a null here leads to the break below.
							targetSub[attack_pattern[attack_type, i]] = null; // うまくいかない時はミサイル消失
						}
					}
					// マキトリエいない
					else
					{
						// Without the buff the roll splits 0–24 to the highest-ratio character and
						// 25–99 to a weighted pick. For example, a roll of 60 with only the player
						// and friendB alive is under 75 and targets friendB.
						target_random = Random.Range(0, 100);
						// 誰か1人に集中 25%
						if (target_random < 25) // 0～24
						{
							switch (hp_rate_max)
							{
								case 1:
									if ((mi_friendA != null) && (mi_friendA.attribute.HP > 0f)) // 安全確認
									{
										targetSub[attack_pattern[attack_type, i]] = mission.friendA; // ターゲット指定
									}
									break;
								case 2:
									if ((mi_friendB != null) && (mi_friendB.attribute.HP > 0f)) // 安全確認
									{
										targetSub[attack_pattern[attack_type, i]] = mission.friendB; // ターゲット指定
									}
									break;
								default:
									if ((mi_player != null) && (mi_player.attribute.HP > 0f)) // 安全確認
									{
										targetSub[attack_pattern[attack_type, i]] = mission.thePlayer; // ターゲット指定
									}
									break;
							}
						}
						// それ以外
						else // 25～99
						{
							bool player_alive = false;
							bool friendA_alive = false;
							bool friendB_alive = false;
							if ((mi_player != null) && (mi_player.attribute.HP > 0f)) // 安全確認
							{
								player_alive = true;
							}
							if ((mi_friendA != null) && (mi_friendA.attribute.HP > 0f)) // 安全確認
							{
								friendA_alive = true;
							}
							if ((mi_friendB != null) && (mi_friendB.attribute.HP > 0f)) // 安全確認
							{
								friendB_alive = true;
							}

							// Rolls 25–99 give 75 values: with all three alive, friendA gets
							// 25–54, friendB 55–84 and the player 85–99.
							if ((player_alive) && (friendA_alive) && (friendB_alive))
							{
								// 3人いる時は55:30:15
								if (target_random < 55) // 25～54
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendA; // ターゲット指定
								}
								else if (target_random < 85) // 55～84
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendB; // ターゲット指定
								}
								else // 85～99
								{
									targetSub[attack_pattern[attack_type, i]] = mission.thePlayer; // ターゲット指定
								}
							}
							else if ((player_alive) && (friendA_alive) && (!friendB_alive))
							{
								// プレイヤーと友達１の場合は75:25
								if (target_random < 75) // 25～74
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendA; // ターゲット指定
								}
								else // 75～99
								{
									targetSub[attack_pattern[attack_type, i]] = mission.thePlayer; // ターゲット指定
								}
							}
							else if ((player_alive) && (!friendA_alive) && (friendB_alive))
							{
								// プレイヤーと友達２の場合は75:25
								if (target_random < 75) // 25～74
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendB; // ターゲット指定
								}
								else // 75～99
								{
									targetSub[attack_pattern[attack_type, i]] = mission.thePlayer; // ターゲット指定
								}
							}
							else if ((!player_alive) && (friendA_alive) && (friendB_alive))
							{
								// 友達１と友達２の場合は63:37
								if (target_random < 63) // 25～62
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendA; // ターゲット指定
								}
								else // 63～99
								{
									targetSub[attack_pattern[attack_type, i]] = mission.friendB; // ターゲット指定
								}
							}
							else if ((!player_alive) && (friendA_alive) && (!friendB_alive))
							{
								// 友達１だけ
								targetSub[attack_pattern[attack_type, i]] = mission.friendA; // ターゲット指定
							}
							else if ((!player_alive) && (!friendA_alive) && (friendB_alive))
							{
								// 友達２だけ
								targetSub[attack_pattern[attack_type, i]] = mission.friendB; // ターゲット指定
							}
							else
							{
								// それ以外はとりあえずプレイヤーを攻撃（ここには来ないはず）
								targetSub[attack_pattern[attack_type, i]] = mission.thePlayer; // ターゲット指定
							}
						}
						//-----------------------------------------------

						// 諸共タゲ確認
						if ((targetSub[attack_pattern[attack_type, i]] != null) && (targetSub[attack_pattern[attack_type, i]].attribute.HP <= 0f))
						{
							targetSub[attack_pattern[attack_type, i]] = null; // うまくいかない時はミサイル消失
						}
					}
				}

				// 攻撃が当たる場合
				if (targetSub[attack_pattern[attack_type, i]] != null)
				{
					// 砲弾生成
					if ((projectilePrefab != null) && (rushiEffect[attack_pattern[attack_type, i]] != null))
					{
						// The missile starts at its marker's position, and its slot in
						// projectileSub pairs it with the target just chosen.
						projectileSub[attack_pattern[attack_type, i]] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rushiEffect[attack_pattern[attack_type, i]].transform.position, Quaternion.identity);

						// 当たり判定と飛行をグローバル変数へ
						projectile = projectileSub[attack_pattern[attack_type, i]];
						// These base fields hold only the newest missile; per-slot steering runs
						// from projectileSub.
						launched = true;
						hit = false;
					}

					//  落下地点準備完了SE
					SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_04_MOVE");

					// 最初のエフェクトだけ消しておく
					if (rushiEffect[attack_pattern[attack_type, i]] != null)
					{
						// The slot keeps the destroyed reference, which Unity's null comparison
						// later treats as null.
						Object.Destroy(rushiEffect[attack_pattern[attack_type, i]]);
					}
				}
				// 必中対象なし（ここには来ないはず）
				else
				{
					// Stops the loop, so no later slot in this order fires; missiles already
					// launched keep flying.
					break;
				}
			}
		}

		//  攻撃準備待機
		yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.5f));

		// 攻撃情報閉じる
		hit = true;
		// After the last launch and a 0.5 s wait, any missile that has not reached its target is
		// destroyed here and deals no damage.
		projectile = null;

		for (int i = 0; i < 5; i++)
		{
			if (projectileSub[i] != null)
			{
				Object.Destroy(projectileSub[i]);
			}
		}

		MissionCamera mCamera = MissionCamera.Instance;
		mCamera.raidExtraCamera = false;

		//  アビリティ終わり
		enemyController.status = AbilityController.AbilityStatus.Resulted;
		End();
		yield return true;
	}

	/// <summary>
	/// Uses Time.deltaTime, so it expects to be called once per frame while missiles are in flight;
	/// it skips slots without a missile or a target.
	/// </summary>
	internal override void FlyTowardsTarget()
	{
		for (int i = 0; i < 5; i++)
		{
			if ((projectileSub[i] != null) && (targetSub[i] != null))
			{
				CombatAttributes targetAttribute = targetSub[i].attribute;
				Vector3 targetPosition = targetAttribute.thisCharacter.abilityHitEffectRoot.transform.position;

				projectileSub[i].transform.LookAt(targetPosition);
				// Lerp moves a fixed fraction of the remaining gap, so the missile slows as it
				// closes in. With projectileSpeed 16 and deltaTime 0.02, t is 0.04 and each frame
				// covers 4% of the distance left.
				projectileSub[i].transform.position = Vector3.Lerp(projectileSub[i].transform.position, targetPosition, Time.deltaTime * this.projectileSpeed / 8f);

				float dist = Vector3.Distance(projectileSub[i].transform.position, targetPosition);
				// Within 0.8 units counts as a hit; nulling the slot makes each missile hit only
				// once.
				if (dist < 0.8f)
				{
					// ヒットエフェクト
					StartCoroutine(this.MakeAbilityEffectOnTarget(targetAttribute.thisCharacter.abilityHitEffectRoot.transform.position));
					Object.Destroy(projectileSub[i]);
					projectileSub[i] = null;

					// 振動
					iTween.ShakePosition(MissionCamera.Instance.gameObject,
						iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0.05f), "isloacl", true, "time", 0.5f));

					// The cast truncates, so with 0.9 s left time is 0; the hit effect and shake
					// still play but no damage is dealt.
					int time = (int)(RaidMissionTimeoutMonitor.Instance.timeLeft);
					if (time > 0)
					{
						// ダメージ計算
						Damage.MeleeAbilityDamage(Damage.AttackType.Physical, this.ability, this.enemyController.thisEnemy.attribute, targetAttribute);
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns the hit prefab at the given point and plays the hit sound set in MakeEffect;
	/// hitEffect holds only the newest instance.
	/// </summary>
	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
	{
		// ヒットエフェクトを着弾位置へ
		if (targetEffectPrefab != null)
		{
			hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab, pos, Quaternion.identity);
		}

		// 着弾時ターゲットエフェクトsound
		if (hitEffectSound != null)
		{
			SoundUtility.PlaySE(this.thisEnemy.gameObject, hitEffectSound);
		}

		yield return true;
	}

	/// <summary>
	/// Destroys everything still referenced before the base cleanup; markers already destroyed
	/// compare equal to null under Unity's equality and are skipped.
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

		for (int i = 0; i < projectileSub.Length; i++)
		{
			if (projectileSub[i] != null)
			{
				Object.Destroy(projectileSub[i]);
			}
		}

		// エフェクトのポインタ解放
		for (int j = 0; j < rushiEffect.Length; j++)
		{
			if (rushiEffect[j] != null)
			{
				Object.Destroy(rushiEffect[j]);
			}
		}

		base.End();
	}
}
