/*
 * Base MonoBehaviour for an ability's effect, covering both its visuals and its gameplay results.
 * One of the StartEffect overloads (player or enemy) stores the ability, controller, user and
 * target, then starts the MakeEffect coroutine that derived effects override; in raid missions the
 * player overload first works out a dummy target point from the user's transform. MakeEffect
 * overrides call EffectOnTarget with an EffectParam, which picks targets, spawns an optional
 * prefab and sound on each, applies damage or healing, attaches or detaches buffs and debuffs, and
 * logs the param to a history list. Static helpers find attach points, move projectiles, spawn hit
 * effects and handle buffs, and pause-aware waits pace the coroutines. End turns off motion blur
 * and destroys the GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スキルエフェクトのベースクラス
/// </summary>
internal class AbilityEffect : MonoBehaviour {
	#region クラス定義
	/// <summary>
	/// 対象種別
	/// </summary>
	internal enum EffectTargetType {
		/// <summary>ターゲット</summary>
		Target,
		/// <summary>セット済みターゲット</summary>
		SetTarget,
		/// <summary>自分</summary>
		Self,
		/// <summary>敵のみ(範囲内)</summary>
		EnemyRange,
		/// <summary>味方のみ(範囲内)</summary>
		CompanyRange,
		/// <summary>敵のみ(全体)</summary>
		EnemyAll,
		/// <summary>味方のみ(全体)</summary>
		CompanyAll,
	}

	/// <summary>
	/// エフェクト種別
	/// </summary>
	internal enum EffectType {
		/// <summary>なし</summary>
		None,
		/// <summary>通常物理ダメージ</summary>
		PhysicalDamage,
		/// <summary>属性ダメージ</summary>
		ElementDamage,
		/// <summary>固定ダメージ</summary>
		FixDamage,
		/// <summary>現在HP%ダメージ</summary>
		PercentageDamage,
		/// <summary>現在HPを1にするダメージ</summary>
		Hp1Damage,
		/// <summary>対象一人をKILLするためのダメージ</summary>
		KillDamage,
		/// <summary>リミットブレイク用ダメージ</summary>
		LimitBreakDamage,
		/// <summary>回復</summary>
		Healing,
		/// <summary>全回復</summary>
		HealingAll,
	}

	/// <summary>
	/// サブエフェクト種別
	/// </summary>
	internal enum SubEffectType {
		/// <summary>なし</summary>
		None,
		/// <summary>付加効果</summary>
		BuffAttach,
		/// <summary>解除効果</summary>
		BuffDetach,
	}

	/// <summary>
	/// ビジュアルターゲット種別
	/// </summary>
	internal enum VisualEffectTarget {
		/// <summary>Root</summary>
		Root,
		/// <summary>Hip</summary>
		Hip,
		/// <summary>Chest</summary>
		Chest,
		/// <summary>Head</summary>
		Head,
		/// <summary>Hand</summary>
		Hand,
	}

	/// <summary>
	/// Describes one application of an effect: the main effect, the sub-effect, how targets are
	/// chosen and an optional visual. Each buff-carrying constructor sets exactly one of the four
	/// buff or debuff fields and leaves the other three at None, and EffectOnTarget branches on
	/// which ones are not None.
	/// </summary>
	internal class EffectParam {
		internal EffectType effectType;
		internal SubEffectType subEffectType;
		internal EffectTargetType targetType;
		internal BattleBuffType buffType = BattleBuffType.None;
		internal BattleDebuffType debuffType = BattleDebuffType.None;
		internal BattleMultiBuffType multiBuffType = BattleMultiBuffType.None;
		internal BattleMultiDebuffType multiDebuffType = BattleMultiDebuffType.None;
		internal CombatCharacterData setTarget;
		internal GameObject targetEffectPrefab;
		internal VisualEffectTarget targetEffectTarget;
		internal string targetEffectSE;
		internal float damageWaitTime;
		internal bool damageRandomPosFlag;
		internal bool attackResultTextHide;
		/// <summary>
		/// No constructor sets setTarget, the damage options or this centre, so they keep their
		/// defaults unless assigned directly; left at Vector3.zero, range targeting measures
		/// distances from the world origin.
		/// </summary>
		internal Vector3 effectPos = Vector3.zero; //影響範囲計算用の位置

		/// <summary>
		/// The sub-effect stays at its default None, so EffectOnTarget applies only the main
		/// effect.
		/// </summary>
		internal EffectParam(EffectType effectType, EffectTargetType targetType) {
			this.effectType = effectType;
			this.targetType = targetType;
		}

		/// <summary>
		/// In EffectOnTarget a single buffType takes priority over multiBuffType when both are set.
		/// </summary>
		internal EffectParam(EffectType effectType, SubEffectType subEffectType, EffectTargetType targetType, BattleBuffType buffType) {
			this.effectType = effectType;
			this.subEffectType = subEffectType;
			this.targetType = targetType;
			this.buffType = buffType;
		}

		internal EffectParam(EffectType effectType, SubEffectType subEffectType, EffectTargetType targetType, BattleDebuffType debuffType) {
			this.effectType = effectType;
			this.targetType = targetType;
			this.subEffectType = subEffectType;
			this.debuffType = debuffType;
		}

		internal EffectParam(EffectType effectType, SubEffectType subEffectType, EffectTargetType targetType, BattleMultiBuffType multiBuffType) {
			this.effectType = effectType;
			this.subEffectType = subEffectType;
			this.targetType = targetType;
			this.multiBuffType = multiBuffType;
		}

		internal EffectParam(EffectType effectType, SubEffectType subEffectType, EffectTargetType targetType, BattleMultiDebuffType multiDebuffType) {
			this.effectType = effectType;
			this.targetType = targetType;
			this.subEffectType = subEffectType;
			this.multiDebuffType = multiDebuffType;
		}

		/// <summary>
		/// The sound is only played when a prefab is set, because EffectOnTarget checks the SE
		/// inside the prefab check.
		/// </summary>
		internal void SetupTargetEffect(GameObject targetEffectPrefab, VisualEffectTarget targetEffectTarget, string targetEffectSE = null) {
			this.targetEffectPrefab = targetEffectPrefab;
			this.targetEffectTarget = targetEffectTarget;
			this.targetEffectSE = targetEffectSE;
		}
	}
	#endregion

	#region メンバ変数
	protected Ability ability;
	protected AbilityController abilityController;
	private CombatCharacterData useCharacter;
	private CombatCharacterData targetCharacter;
	/// <summary>
	/// World-space point computed once at StartEffect in raid missions and returned by
	/// GetTargetPosition when the dummy is requested.
	/// </summary>
	private Vector3 dummyAbilityTargetPos = Vector3.zero;
	/// <summary>
	/// Stays null until the first EffectOnTarget call creates it.
	/// </summary>
	private List<EffectParam> debugHistoryEffectParamList;
	#endregion

	#region プロパティ
	internal Ability Ability {
		get { return ability; }
	}

	/// <summary>
	/// 使用者
	/// </summary>
	protected CombatCharacterData User {
		get { return useCharacter; }
	}

	/// <summary>
	/// ターゲットキャラ
	/// </summary>
	protected CombatCharacterData Target {
		get { return targetCharacter; }
	}

	/// <summary>
	/// 移動体のスピード
	/// </summary>
	protected float ProjectileSpeed {
		// Falls back to 5f when no ability has been set, for example before StartEffect runs.
		get {
			if (ability != null) {
				return ability.PROJECTILE_SPEED;
			} else {
				return 5f;
			}
		}
	}

	/// <summary>
	/// デバッグ用再生履歴
	/// </summary>
	internal List<AbilityEffect.EffectParam> DebugHistoryEffectParamList {
		get { return debugHistoryEffectParamList; }
	}
	#endregion

	//毎フレーム呼ばれる
	internal virtual void Update() { }
	/// <summary>
	/// Empty hook for derived effects to override.
	/// </summary>
	internal virtual void OnDestroy() { }

	/// <summary>
	/// エフェクト開始
	/// </summary>
	internal virtual void StartEffect(AbilityController abilityController, Ability thisAbility, CombatAttributes theUser, CombatAttributes theTarget) {
		// The fields must be set before SetupDummyAbilityTargetPos, which reads ability and User,
		// and before MakeEffect starts, which relies on them; the user comes from
		// theUser.thisCharacter.
		this.ability = thisAbility;
		this.abilityController = abilityController;
		this.useCharacter = theUser.thisCharacter;
		this.targetCharacter = theTarget.thisCharacter;
		this.continueFlag = true;

		if (MissionController.Instance.raidMission) {
			SetupDummyAbilityTargetPos();
		}

		// Every player-side start resets the controller's burstOn flag to false.
		if (abilityController.burstOn) {
			abilityController.burstOn = false;
		}
		// MakeEffect runs as a coroutine on this component, so destroying the GameObject in End
		// stops it.
		StartCoroutine(MakeEffect());
	}

	/// <summary>
	/// エフェクト開始(Enemy用)
	/// </summary>
	internal virtual void StartEffect(EnemyAbilityController abilityController, Ability thisAbility, EnemyCommonData theUser, CombatAttributes theTarget) {
		// The enemy data itself is the user here, and this overload does no raid dummy setup and
		// no burst reset.
		this.ability = thisAbility;
		this.abilityController = abilityController;
		this.useCharacter = theUser;
		this.targetCharacter = theTarget.thisCharacter;
		this.continueFlag = true;

		StartCoroutine(MakeEffect());
	}

	/// <summary>
	/// エフェクト作成
	/// </summary>
	internal virtual IEnumerator MakeEffect() {
		// The base version only yields once; derived effects supply the real sequence.
		yield return true;
	}

	//レイドボス戦用のダミーターゲット位置を算出する
	private void SetupDummyAbilityTargetPos() {
		// Maps the ability category to a distance slot, defaulting to Close for categories not
		// listed; Magic uses Close for MagicalGun weapons and Far for anything else.
		RaidMissionController.targetPositionType targetPostType = RaidMissionController.targetPositionType.Close;
		switch (ability.categoryID) {
		case (int)Ability.AbilityType.Weapon:
			targetPostType = RaidMissionController.targetPositionType.Close;
			break;
		case (int)Ability.AbilityType.Burst:
			targetPostType = RaidMissionController.targetPositionType.Close;
			break;
		case (int)Ability.AbilityType.Skill:
			targetPostType = RaidMissionController.targetPositionType.Middle;
			break;
		case (int)Ability.AbilityType.LimitBreak:
			targetPostType = RaidMissionController.targetPositionType.Middle;
			break;
		case (int)Ability.AbilityType.Magic:
			if (ability.weaponID == WeaponCategory.MagicalGun) {
				targetPostType = RaidMissionController.targetPositionType.Close;
			} else {
				targetPostType = RaidMissionController.targetPositionType.Far;
			}
			break;
		}

		// The slot's entry is a local offset, and TransformPoint turns it into world space using
		// the user's position, facing and scale at start time. For example, offset (0,0,5) with
		// the user at (10,0,0) facing +Z gives (10,0,5).
		dummyAbilityTargetPos = RaidMissionController.Instance.dummyTargetPosition[(int)targetPostType];
		dummyAbilityTargetPos = User.transform.TransformPoint(dummyAbilityTargetPos);
	}

	/// <summary>
	/// ターゲットキャラの座標を取得
	/// </summary>
	protected Vector3 GetTargetPosition(bool isUseDummy = false) {
		// The dummy point is used only when requested and in a raid; otherwise the target's live
		// position is read on each call.
		if (isUseDummy && MissionController.Instance.raidMission) {
			return dummyAbilityTargetPos;
		} else {
			return Target.Position;
		}
	}

	/// <summary>
	/// StartEffect sets this flag and Terminated clears it, and clearing it neither stops
	/// coroutines nor destroys the object, so MakeEffect overrides must check it themselves.
	/// </summary>
	protected bool continueFlag = true;
	internal void Terminated() {
		this.continueFlag = false;
	}

	/// <summary>
	/// エフェクト終了
	/// </summary>
	internal virtual void End() {
		// Motion blur is switched off before the object is destroyed, so an effect that turned it
		// on does not leave it running.
		MissionCamera missionCam = MissionCamera.Instance;
		missionCam.MotionBlurOnOff(false);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// 指定秒待つ Pause, 余裕速度には反応しない
	/// </summary>
	internal IEnumerator WaitForSecondsAndBoundByPause(float seconds) {
		// Time counts only on unpaused frames. A 1-second wait with a 0.5-second pause in the
		// middle takes about 1.5 seconds of real time, and the final yield adds one more frame.
		float timeElapsed = 0.0f;
		while (timeElapsed < seconds) {
			if (!MissionController.Instance.isPause) {
				timeElapsed += Time.deltaTime;
			}
			yield return null;
		}
		yield return true;
	}

	/// <summary>
	/// 指定秒待つ Pause, スキル(余裕速度,減衰速度)に反応する
	/// </summary>
	internal IEnumerator WaitForSecondsAndBoundByPauseAndAbility(float seconds) {
		float timeElapsed = 0.0f;
		while (timeElapsed < seconds) {
			if (!MissionController.Instance.isPause) {
				// Unpaused time is scaled by the user's haste and slow multipliers: with haste 2
				// and slow 1, a 1-second wait ends after about 0.5 seconds, and this needs User to
				// be set.
				timeElapsed += Time.deltaTime * User.attribute.GetHasteSpeed() * User.attribute.GetSlowSpeed();
			}
			yield return null;
		}
		yield return true;
	}

	/// <summary>
	/// 対象にエフェクトを掛ける
	/// </summary>
	protected void EffectOnTarget(EffectParam param) {
		//使用キャラ
		CombatCharacterData useCharacter = User;
		//対象キャラリスト
		List<CombatCharacterData> targetCharacterList = new List<CombatCharacterData>();

		//対象抽出
		switch (param.targetType) {
		// The single-target cases add the character without null or death checks here; null
		// entries are skipped in the loop below.
		case EffectTargetType.Target:			//ターゲットのみ
			targetCharacterList.Add(Target);
			break;
		case EffectTargetType.SetTarget:		//セットされている
			targetCharacterList.Add(param.setTarget);
			break;
		case EffectTargetType.Self:				//自分
			targetCharacterList.Add(User);
			break;
		case EffectTargetType.EnemyRange:		//敵範囲内
		case EffectTargetType.CompanyRange:		//味方範囲内
		case EffectTargetType.EnemyAll:			//敵全体
		case EffectTargetType.CompanyAll:		//味方全体
			// The range and all cases scan every CombatCharacterData in the scene and keep only
			// matching living characters within reach.
			CombatCharacterData[] characterList = FindObjectsOfType(typeof(CombatCharacterData)) as CombatCharacterData[];
			foreach (CombatCharacterData character in characterList) {
				if (character != null) {
					// Raid missions and the two all cases replace the ability radius with
					// 10000000f, so the distance test below passes for practically every
					// character.
					float influenceRadius = ability.INFLUENCE_RADIUS;
					//レイド戦 or 全体の場合は超巨大球で
					if (MissionController.Instance.raidMission
						|| param.targetType == EffectTargetType.EnemyAll
						|| param.targetType == EffectTargetType.CompanyAll) {
						influenceRadius = 10000000f;
					}
					bool targetFlag = false;
					//敵判定
					if (param.targetType == EffectTargetType.EnemyRange || param.targetType == EffectTargetType.EnemyAll) {
						// Enemy or ally status is judged relative to the user through IsCompany.
						if (!useCharacter.IsCompany(character)) {
							targetFlag = true;
						}
					}
					//味方判定
					if (param.targetType == EffectTargetType.CompanyRange || param.targetType == EffectTargetType.CompanyAll) {
						if (useCharacter.IsCompany(character)) {
							targetFlag = true;
						}
					}
					//影響範囲判定
					if (targetFlag
						&& !character.IsDead()
						&& Vector3.Distance(param.effectPos, character.Position) < (influenceRadius + character.GetModelRadius())) {
						// A character counts when its distance from effectPos is less than the
						// radius plus its model radius: radius 3, model radius 0.5 and distance
						// 3.2 is included, while dead characters never are.
						targetCharacterList.Add(character);
					}
				}
			}
			break;
		}

		// For each target, the visual and sound come first, then the main effect, then the
		// sub-effect, so buffs are applied after the damage or heal call.
		foreach (CombatCharacterData foundTargetCharacter in targetCharacterList) {
			if (foundTargetCharacter == null) {
				continue;
			}
			//ターゲットエフェクト表示
			if (param.targetEffectPrefab != null) {
				// A player or enemy attach point can be null, in which case no prefab is spawned
				// but the sound below still plays.
				Transform effectTargetTransform = GetEffectTargetPos(foundTargetCharacter, param.targetEffectTarget);
				if (effectTargetTransform != null) {
					Utility.Instantiate(effectTargetTransform.gameObject, param.targetEffectPrefab, Vector3.zero, Quaternion.identity);
				}
				if (!string.IsNullOrEmpty(param.targetEffectSE)) {
					SoundUtility.PlaySE(foundTargetCharacter.gameObject, param.targetEffectSE);
				}
			}

			//エフェクト
			switch (param.effectType) {
			case EffectType.PhysicalDamage:	//物理攻撃
				Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, useCharacter.attribute, foundTargetCharacter.attribute, param.damageWaitTime, param.damageRandomPosFlag, param.attackResultTextHide);
				break;
			case EffectType.ElementDamage:	//属性攻撃
				Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability, useCharacter.attribute, foundTargetCharacter.attribute, param.damageWaitTime, param.damageRandomPosFlag, param.attackResultTextHide);
				break;
			case EffectType.FixDamage:		//固定割合攻撃
				Damage.MeleeAbilityFixDamage(ability, useCharacter.attribute, foundTargetCharacter.attribute, param.damageWaitTime);
				break;
			case EffectType.PercentageDamage:		//%ダメージ
				Damage.MeleeAbilityPercentageDamage(ability, useCharacter.attribute, foundTargetCharacter.attribute, param.damageWaitTime);
				break;
			case EffectType.Hp1Damage:		//HP残1まで
				// Writes the target's HP minus one into the shared ability (HP 250 gives 249,
				// fractions truncated) before the fixed-damage call; it is rewritten for each
				// target and stays on the ability afterwards.
				ability.VARIABLE_3 = (int)(foundTargetCharacter.attribute.HP - 1);
				Damage.MeleeAbilityFixDamage(ability, useCharacter.attribute, foundTargetCharacter.attribute, param.damageWaitTime);
				break;
			case EffectType.KillDamage:		// キル用
				Damage.MeleeKillDamage(useCharacter.attribute, foundTargetCharacter.attribute, param.damageWaitTime);
				break;
			case EffectType.LimitBreakDamage:		// LimitBreak用
				Damage.MeleeLimitBreakDamage(ability, useCharacter.attribute, foundTargetCharacter.attribute, param.damageWaitTime);
				break;
			case EffectType.Healing:		//回復
				Heal.MeleeAbilityHeal(ability, useCharacter.attribute, foundTargetCharacter.attribute);
				break;
			case EffectType.HealingAll:		//全回復
				Heal.HealCompletely(foundTargetCharacter.attribute);
				break;
			}
			//サブエフェクト
			switch (param.subEffectType) {
			// Buff and debuff fields are handled independently, so one param could carry both;
			// within each, the single type takes priority over the multi type. Detach below
			// follows the same rule.
			case SubEffectType.BuffAttach:		//付加効果
				if (param.buffType != BattleBuffType.None) {
					BuffAttach(ability, useCharacter, foundTargetCharacter, param.buffType);
				} else if (param.multiBuffType != BattleMultiBuffType.None) {
					BuffAttach(ability, useCharacter, foundTargetCharacter, BattleBuffTypeExtensions.GetBuffTypes(param.multiBuffType));
				}
				if (param.debuffType != BattleDebuffType.None) {
					DebuffAttach(ability, useCharacter, foundTargetCharacter, param.debuffType);
				} else if (param.multiDebuffType != BattleMultiDebuffType.None) {
					DebuffAttach(ability, useCharacter, foundTargetCharacter, BattleDebuffTypeExtensions.GetDebuffTypes(param.multiDebuffType));
				}
				break;
			case SubEffectType.BuffDetach:		//解除効果
				if (param.buffType != BattleBuffType.None) {
					BuffDetach(ability, useCharacter, foundTargetCharacter, param.buffType);
				} else if (param.multiBuffType != BattleMultiBuffType.None) {
					BuffDetach(ability, useCharacter, foundTargetCharacter, BattleBuffTypeExtensions.GetBuffTypes(param.multiBuffType));
				}
				if (param.debuffType != BattleDebuffType.None) {
					DebuffDetach(ability, useCharacter, foundTargetCharacter, param.debuffType);
				} else if (param.multiDebuffType != BattleMultiDebuffType.None) {
					DebuffDetach(ability, useCharacter, foundTargetCharacter, BattleDebuffTypeExtensions.GetDebuffTypes(param.multiDebuffType));
				}
				break;
			}
		}

		// One history entry is added per call, even when no target was found.
		if (debugHistoryEffectParamList == null) {
			debugHistoryEffectParamList = new List<AbilityEffect.EffectParam>();
		}
		debugHistoryEffectParamList.Add(param);
	}

	/// <summary>
	/// エフェクトのオリジン位置を取得
	/// キャラ以外だとルート固定
	/// </summary>
	internal static Transform GetEffectTargetPos(CombatCharacterData character, VisualEffectTarget effectTargetType) {
		// Starts at the character's root, so characters that are neither players nor enemies, and
		// enemy Hand requests, get the root; a null character returns null. Player attach fields
		// are returned as they are, even if null.
		Transform effectTargetTransform = null;
		if (character != null) {
			effectTargetTransform = character.transform;
			PlayerCharacterOnMission player = character as PlayerCharacterOnMission;
			EnemyCommonData enemy = character as EnemyCommonData;
			if (player != null) {
				//プレイヤーキャラ
				switch (effectTargetType) {
				case VisualEffectTarget.Root:
					effectTargetTransform = player.transform;
					break;
				case VisualEffectTarget.Hip:
					effectTargetTransform = player.magicEffectBody;
					break;
				case VisualEffectTarget.Chest:
					effectTargetTransform = player.abilityHitEffectRoot;
					break;
				case VisualEffectTarget.Head:
					effectTargetTransform = player.abilityHeadEffectRoot;
					break;
				case VisualEffectTarget.Hand:
					effectTargetTransform = player.magicEffectRoot;
					break;
				}
			} else if (enemy != null) {
				//敵キャラ
				switch (effectTargetType) {
				case VisualEffectTarget.Root:
					effectTargetTransform = enemy.transform;
					break;
				case VisualEffectTarget.Hip:
					effectTargetTransform = enemy.transformHips;
					// Enemies without a hip transform use the shadow attach node instead.
					if (effectTargetTransform == null) {	//ドラゴンは腰がないので足元で
						effectTargetTransform = enemy.roundShadowAttachNode;
					}
					break;
				case VisualEffectTarget.Chest:
					effectTargetTransform = enemy.abilityHitEffectRoot;
					break;
				case VisualEffectTarget.Head:
					//敵だと高さが足りないだけ
					if (enemy.abilityHeadEffectRoot != null) {
						effectTargetTransform = enemy.abilityHeadEffectRoot;
					} else {
						effectTargetTransform = enemy.abilityHitEffectRoot;
					}
					break;
				}
			}
		}

		return effectTargetTransform;
	}

	/// <summary>
	/// Integer Random.Range excludes its maximum, so pitch and yaw run from -60 to 59 degrees. The
	/// rotated forward vector is scaled by distance and converted through baseTransform, so both
	/// angles at 0 give a point distance ahead along its forward.
	/// </summary>
	internal static Vector3 GetRandomPos(Transform baseTransform, float distance) {
		Vector3 randomPos;
		float randomX = (Random.Range(-60, 60));
		float randomY = (Random.Range(-60, 60));
		Quaternion quaternion = Quaternion.Euler(new Vector3(randomY, randomX, 0f));
		randomPos = baseTransform.TransformPoint(quaternion * Vector3.forward * distance);
		return randomPos;
	}

	/// <summary>
	/// フライの移動処理
	/// </summary>
	/// <returns>距離</returns>
	internal static float FlyMoveTowardTarget(GameObject flyObject, Vector3 targetPos, float moveSpeed, bool isLerp = false) {
		// Returns the distance left after this frame's move, and also returns 0 when flyObject is
		// null.
		float distance = 0f;

		if (flyObject != null) {
			//向く
			flyObject.transform.LookAt(targetPos);

			//移動
			if (isLerp) {
				//Lerpで移動
				flyObject.transform.position = Vector3.Lerp(flyObject.transform.position, targetPos, Time.deltaTime * moveSpeed);
			} else {
				//余りが出ることがあるので距離が小さい場合は短くする
				float addLength = Time.deltaTime * moveSpeed;
				// LookAt has just aimed forward at the target, and the step is clamped to the
				// remaining distance so it cannot overshoot: 0.3 left with a 0.5 step moves 0.3.
				if (addLength > Vector3.Distance(flyObject.transform.position, targetPos)) {
					addLength = Vector3.Distance(flyObject.transform.position, targetPos);
				}
				flyObject.transform.position += flyObject.transform.forward * addLength;
			}

			distance = Vector3.Distance(flyObject.transform.position, targetPos);
		}
		return distance;
	}

	/// <summary>
	/// 到達時処理
	/// </summary>
	/// <param name="hitPos">エフェクト表示場所</param>
	internal static void FlyHit(Vector3 hitPos, GameObject hitEffectPrefab, string hitSE) {
		// The hit effect is spawned under the MissionController's parent object, and the sound
		// plays on it only when both the prefab and the SE are non-null.
		if (hitEffectPrefab != null) { //2014/05/19 保険でヌルチェック入れてみます。
			GameObject parent = MissionController.Instance.transform.parent.gameObject;
			GameObject hitObj = Utility.Instantiate(parent, hitEffectPrefab, hitPos, Quaternion.identity);
			if (hitSE != null) {
				SoundUtility.PlaySE(hitObj, hitSE);
			}
		}
	}

	/// <summary>バフを付加する内部処理（Ability用)</summary>
	/// <remarks>buffTypes可変長相当品。</remarks>
	internal static void BuffAttach(Ability ability, CombatCharacterData user, CombatCharacterData target, BattleBuffType buffType) {
		// Wraps the single type in an array and reuses the array overload.
		BattleBuffType[] param = { buffType };
		BuffAttach(ability, user, target, param);
	}

	/// <summary>バフを付加する内部処理（Ability用)</summary>
	/// <remarks>BuffAttack明示指定に使用。</remarks>
	internal static void BuffAttach(Ability ability, CombatCharacterData user, CombatCharacterData target, BattleBuffType[] buffTypes) {
		// A null target or a null or empty array does nothing. Buffing a player or friend other
		// than the user adds a new Thanks component on each call and runs its coroutine on the
		// target.
		if (target != null && buffTypes != null && buffTypes.Length > 0) {
			foreach (var buffType in buffTypes) {
				target.AttachBuff(buffType, ability);
			}
			if (target.IsPlayer() || target.IsFriend()) {
				if (target != user) {
					Thanks assist = target.gameObject.AddComponent<Thanks>();
					target.StartCoroutine(assist.SayThankYouForBuff(0.6f));
				}
			}
		}
	}

	/// <summary>デバフを付加する内部処理（Ability用)</summary>
	internal static void DebuffAttach(Ability ability, CombatCharacterData user, CombatCharacterData target, BattleDebuffType debuffType) {
		BattleDebuffType[] param = { debuffType };
		DebuffAttach(ability, user, target, param);
	}

	/// <summary>デバフを付加する内部処理（Ability用)</summary>
	/// <remarks>BuffAttack明示指定に使用。</remarks>
	internal static void DebuffAttach(Ability ability, CombatCharacterData user, CombatCharacterData target, BattleDebuffType[] debuffTypes) {
		if (target != null && debuffTypes != null && debuffTypes.Length > 0) {
			foreach (var debuffType in debuffTypes) {
				// With an ability, each debuff is rolled through Damage.DebuffHitOrMiss, which
				// reads user.attribute, so user must be non-null; a miss is reported through
				// AttachDebuffMiss. Without an ability, the debuff is attached directly with fixed
				// values and no roll.
				if (ability != null) {
					bool hitFlag = Damage.DebuffHitOrMiss(ability, debuffType, user.attribute, target.attribute);
					if (hitFlag) {
						target.AttachDebuff(debuffType, ability);
					} else {
						target.AttachDebuffMiss(debuffType);
					}
				} else {
					target.AttachDebuff(debuffType, 50, 10.0f);
				}
			}
		}
	}

	/// <summary>バフを解除する内部処理（Ability用)</summary>
	internal static void BuffDetach(Ability ability, CombatCharacterData user, CombatCharacterData target, BattleBuffType buffType) {
		BattleBuffType[] param = { buffType };
		BuffDetach(ability, user, target, param);
	}

	/// <summary>バフを解除する内部処理（Ability用)</summary>
	/// <remarks>BuffDetack明示指定に使用。</remarks>
	internal static void BuffDetach(Ability ability, CombatCharacterData user, CombatCharacterData target, BattleBuffType[] buffTypes) {
		// Removes each buff in turn and, unlike the other three array helpers, triggers no
		// thank-you.
		if (target != null && buffTypes != null && buffTypes.Length > 0) {
			foreach (var buffType in buffTypes) {
				target.DetachBuff(buffType);
			}
		}
	}

	/// <summary>デバフを解除する内部処理（Ability用)</summary>
	internal static void DebuffDetach(Ability ability, CombatCharacterData user, CombatCharacterData target, BattleDebuffType debuffType) {
		BattleDebuffType[] param = { debuffType };
		DebuffDetach(ability, user, target, param);
	}

	/// <summary>デバフを解除する内部処理（Ability用)</summary>
	/// <remarks>BuffDetack明示指定に使用。</remarks>
	internal static void DebuffDetach(Ability ability, CombatCharacterData user, CombatCharacterData target, BattleDebuffType[] debuffTypes) {
		if (target != null && debuffTypes != null && debuffTypes.Length > 0) {
			foreach (var debuffType in debuffTypes) {
				target.DetachDebuff(debuffType);
			}
			// Clearing debuffs from a player or friend other than the user triggers the same
			// thank-you as attaching a buff.
			if (target.IsPlayer() || target.IsFriend()) {
				if (target != user) {
					Thanks assist = target.gameObject.AddComponent<Thanks>();
					target.StartCoroutine(assist.SayThankYouForBuff(0.6f));
				}
			}
		}
	}
}
