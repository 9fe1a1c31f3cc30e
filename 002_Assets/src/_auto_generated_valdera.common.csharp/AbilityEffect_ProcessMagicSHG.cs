/*
 * Fires a spread of thunder pellets at several enemies from one cast. ProcessStart spawns the hand
 * effect, points every ThunderEffect under the launcher at the main target and plays the shot
 * sound. It then fills a target array of VARIABLE_1 slots, starting with the main target, then
 * nearby live non-allied characters in front of the user ordered nearest first, and finally
 * repeats the main target in any slots left empty. Once shotWaitTime has elapsed, ProcessUpdate
 * creates one ShotGunPellet per slot with staggered interval values. Each pellet hit applies
 * element damage, and only the first hit of the volley shows its attack result text. ProcessEnd
 * may show a miss display on targets under the dragon-rider flight buff.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// 魔法・サンダーショットガン
/// </summary>
internal class AbilityEffect_ProcessMagicSHG : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Shot,
		WaitEnd,
	}

	protected GameObject handEffectPrefab;
	protected GameObject shotgunEffectPrefab;
	protected GameObject hitEffectPrefab;

	protected GameObject handEffectObject;
	protected GameObject shotgunEffectObject;

	protected string shotSE = string.Empty;
	protected string hitSE = string.Empty;

	protected float shotWaitTime = 0.1f;

	/// <summary>
	/// One slot per pellet; index 0 is the main target, and a character can fill several slots.
	/// </summary>
	private CombatCharacterData[] shotgunTargetArray;
	private ShotGunPellet[] shotgunPelletArray;
	private float shotIntervalTime;
	/// <summary>
	/// Reset to false on firing, then set by the first pellet hit; later hits read it to hide their
	/// result text.
	/// </summary>
	internal bool attackResultFirstFlag;

	internal override void OnDestroy()
	{
		this.handEffectPrefab = null;
		this.shotgunEffectPrefab = null;
		this.hitEffectPrefab = null;

		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}

	protected override void ReleaseResources()
	{
		if (this.handEffectObject != null)
		{
			Object.Destroy(this.handEffectObject);
		}
		if (this.shotgunEffectObject != null)
		{
			Object.Destroy(this.shotgunEffectObject);
		}
	}

	protected override void ProcessStart()
	{
		MissionController mission = MissionController.Instance;

		this.ProcessState = 0;

		this.IsTargetLook = true;

		Transform launcher_tf = this.User.attackMagicLauncher;
		this.handEffectObject = Utility.Instantiate(mission.transform.parent.gameObject, this.handEffectPrefab, launcher_tf.position, this.User.Rotation);

		ThunderEffect[] thunder_effect_array = launcher_tf.GetComponentsInChildren<ThunderEffect>();
		foreach (ThunderEffect effect in thunder_effect_array)
		{
			effect.target = Target.transform;
		}

		SoundUtility.PlaySE(this.handEffectObject, this.shotSE);

		// ターゲット設定フェーズ
		int targetCount = ability.VARIABLE_1;
		// Vector3.Angle returns an unsigned angle, so this is a cone half-angle; 30 accepts
		// enemies up to 30 degrees off the user's forward in any direction.
		float angle = (float)ability.INFLUENCE_RADIUS;  //ability.INFLUENCE_RADIUSの角度以内
		this.shotgunTargetArray = new CombatCharacterData[targetCount];
		this.shotgunPelletArray = new ShotGunPellet[targetCount];

		this.shotgunTargetArray[0] = Target;
		int targetArrayCount = 1;	// targetArrayに格納されている要素をインクリメントしながら控える
		CombatCharacterData[] objects
			= FindObjectsOfType(typeof(CombatCharacterData)) as CombatCharacterData[];
		var targetEnemyList = objects.Where(theTarget => theTarget != Target) // メインターゲットは除く
									 .Where(theTarget => theTarget.IsDead() == false) // 死んでる敵は除く
									 .Where(theTarget => User.IsCompany(theTarget) == false)	// 自陣営は除く
									 .Where(theTarget => Vector3.Distance(theTarget.Position, User.Position)
															< ability.attackMaxDistance) // ターゲット移動range外なら除く
									 .Where(theTarget => 
													Vector3.Angle(User.transform.forward,
													theTarget.Position - (User.Position)	//なす角
													) < angle)  // プレイヤーの前方direction角度以内
									.OrderBy(theTarget => Vector3.Distance(theTarget.Position, User.Position));
		int length = targetEnemyList.Count();
		for (int i = 0; i < length; i++)
		{
			// Extra candidates beyond the remaining slots are ignored; because of the ordering,
			// the nearest ones are kept.
			if (targetArrayCount < this.shotgunTargetArray.Length)
			{
				this.shotgunTargetArray[targetArrayCount++] = targetEnemyList.ToArray()[i];
			}
		}

		// 満たなかった場合計測対象をくり返し設定する
		if (targetArrayCount < targetCount)
		{
			int tmpTargetArrayCnt = targetCount - targetArrayCount;
			for (int i = 0; i < tmpTargetArrayCnt; i++)
			{
				this.shotgunTargetArray[targetArrayCount++] = this.shotgunTargetArray[0];
				if (targetArrayCount >= targetCount)
				{
					break;
				}
			}
		}

		// Starting interval handed to the first pellet; the loop below raises it as pellets are
		// created.
		this.shotIntervalTime = 0.1f;
	}

	protected override void ProcessEnd()
	{
		// The miss display appears only when this buff is active and the constant is 100 or more;
		// below 100 nothing is shown here.
		if (Target.IsEnableBuff(BattleBuffType.RaidBoss_DragonRiderFlight))
		{
			float value = (float)Database<GameConstantDatabase, GameConstantData>.Get("DRIDER_FLY_DAMAGE_CUT").IntValue;
			if (value >= 100.0f)
			{
				Damage.MissDisp(Target.attribute);
			}
		}
	}

	protected override void ProcessUpdate()
	{
		MissionController mission = MissionController.Instance;

		if (this.User.IsDead())
		{
			this.ProcessState = (int)State.WaitEnd;
		}
		switch ((State)this.ProcessState)
		{
			case State.Shot:
				// Pellets are created only after shotWaitTime (0.1 s) of state time, and all of
				// them in a single update.
				if (this.ProcessStateElapsedTime >= this.shotWaitTime)
				{
					this.attackResultFirstFlag = false;

					GameObject localHitEffectPrefab = this.hitEffectPrefab;
					Transform launcher_tf = this.User.attackMagicLauncher;

					for (int i = 0; i < this.shotgunTargetArray.Length; ++i)
					{
						if (this.shotgunTargetArray[i] != null)
						{
							GameObject go = Utility.NewGameObject(mission.transform.parent.gameObject);
							go.name = "ShotGunPellet" + i;
							ShotGunPellet pellet = go.AddComponent<ShotGunPellet>();

							pellet.Setup(
								this.shotgunEffectPrefab,
								this.shotIntervalTime,
								this.ProjectileSpeed,
								launcher_tf,
								this.shotgunTargetArray[i],
								(hitPellet) =>
								{
											// 最初のダメージエフェクト表示位置はそのまま
											Vector3 hitPos = hitPellet.GetHitPos();
									// This applies only while no hit has yet been handled since
									// firing, so just the first hit is shifted. Integer Range
									// excludes its maximum, so x moves by -0.40 to 0.39 and y by
									// -0.60 to 0.59.
									if (this.attackResultFirstFlag == false)
									{
										int randomValueX = UnityEngine.Random.Range(-40, 40);
										int randomValueY = UnityEngine.Random.Range(-60, 60);
										hitPos.x += (float)randomValueX / 100;
										hitPos.y += (float)randomValueY / 100;
									}


									GameObject hitEffectObject = Utility.Instantiate(mission.transform.parent.gameObject, localHitEffectPrefab, hitPos, Quaternion.identity);
									if (this.hitSE != string.Empty)
									{
										SoundUtility.PlaySE(hitEffectObject, this.hitSE);
									}


									EffectParam effect_param = new EffectParam(EffectType.ElementDamage, EffectTargetType.SetTarget);
									effect_param.setTarget = hitPellet.GetTarget();
											// 命中単位で時間差を設定
									effect_param.damageWaitTime = UnityEngine.Random.Range(0f, 0.4f);
											// ランダム位置でエフェクト表示
									effect_param.damageRandomPosFlag = true;

									// The first hit to arrive keeps its result text, and every
									// later hit in the volley hides it, so only one number is
									// shown.
									if (this.attackResultFirstFlag == false)
									{
										this.attackResultFirstFlag = true;
									}
									else
									{
										effect_param.attackResultTextHide = true;
									}
									this.EffectOnTarget(effect_param);
								}
								);

							this.shotgunPelletArray[i] = pellet;
						}
						// Raised after the pellet is set up, so pellet 0 gets 0.1, pellets 1–5 get
						// 0.2 and pellets 6–10 get 0.3.
						if (i % 5 == 0)
						{
							shotIntervalTime += 0.1f;
						}
					}
					this.ProcessState = (int)State.WaitEnd;
				}
				break;

			case State.WaitEnd:
				this.IsTargetLook = false;
				bool end = true;
				// Because end is true, the first test decides the outcome and the process ends
				// after 0.1 s of state time.
				if ((end && this.ProcessStateElapsedTime >= 0.1f) || this.ProcessStateElapsedTime >= 5.0f)
				{
					this.SetProcessEnd();
				}
				break;
			default:
				break;
		}
	}
}
