/*
 * Fires a magic gun projectile that, on a hit, deals physical damage and attaches a knocked-up
 * debuff to the target. ProcessStart forces the attack animation and clears the shot and hit
 * flags. ProcessUpdate waits in Shot for the animation trigger, spawns a muzzle effect and a
 * projectile whose MagicGunShot component holds the target's chest point, the hit effect and a
 * callback, and then sits in HitWait. The callback applies the effect and sets isProjectileHit;
 * HitWait moves on when that flag is set or the projectile object is gone, and WaitEnd ends the
 * process 0.1 seconds after the animation stops.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 魔銃弾発射(ダメージ)
/// </summary>
internal class AbilityEffect_2306 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// 待機状態
    /// </summary>
    internal enum State
    {
        /// <summary>
        /// Waits for the ability trigger of the attack animation before firing.
        /// </summary>
        Shot,                       // 発射
        /// <summary>
        /// Left on a hit or once the projectile object is gone.
        /// </summary>
        HitWait,                    // 弾が当たるまで待ち
        WaitEnd,                    // 終了待ち
    }

    /// <summary>
    /// 構え時エフェクトのプレハブ
    /// </summary>
    private GameObject shotEffectPrefab;

    /// <summary>
    /// 弾のエフェクトのプレハブ
    /// </summary>
    private GameObject projectileEffectPrefab;

    /// <summary>
    /// 弾が当たった時のエフェクトのプレハブ
    /// </summary>
    private GameObject hitEffectPrefab = null;

    /// <summary>
    /// 構え時エフェクトのオブジェクト
    /// </summary>
    private GameObject shotEffectObject = null;

    /// <summary>
    /// 弾のエフェクトのオブジェクト
    /// </summary>
    private GameObject projectileEffectObject = null;

    /// <summary>
    /// 弾発射済みか
    /// </summary>
	private bool isShot = false;

    /// <summary>
    /// 弾が当たっているか
    /// </summary>
	private bool isProjectileHit = false;

    /// <summary>
    /// 待機時間計算用
    /// </summary>
	private float waitElapsedTime;

    /// <summary>
    /// 使用アニメーションID
    /// </summary>
    protected PlayerCharacterOnMission.Animation AnimationId = PlayerCharacterOnMission.Animation.BreakingAttack;

    /// <summary>
    /// エフェクト再生開始タイミング
    /// </summary>
    protected float ActionTime = 0.25f;

    /// <summary>
    /// プレハブ破棄時に呼び出されます
    /// </summary>
    internal override void OnDestroy()
	{
		shotEffectPrefab = null;
		projectileEffectPrefab = null;
		hitEffectPrefab = null;
		base.OnDestroy();
	}

	/// <summary>
	/// リソースをロードする
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator LoadResources()
	{
        // Each coroutine fills one prefab field through its callback; the three prefabs are loaded
        // one after another and are all used when firing.
        yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine("MAGIC_GUN_MUZZLE_M", (res)=>
        {
            shotEffectPrefab = res;
        }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("MAGIC_GUN_PROJECTILE_M", (res) =>
        {
            projectileEffectPrefab = res;
        }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("MAGIC_GUN_HIT_L", (res) =>
        {
            hitEffectPrefab = res;
        }));
        yield return true;
    }

    /// <summary>
    /// プロセス実行開始
    /// </summary>
    protected override void ProcessStart()
	{
        var user = User as PlayerCharacterOnMission;
        user.ResetAbilityFlagAll();
        user.PlayAnimationForce(AnimationId);
        ProcessState = (int)State.Shot;
        IsTargetLook = true;
        // Reset here because the abort check reads isShot and HitWait reads isProjectileHit.
        isShot = false;
        isProjectileHit = false;
    }

    /// <summary>
    /// プロセス実行終了
    /// </summary>
    protected override void ProcessEnd()
	{
	}

	/// <summary>
	/// プロセスを実行
	/// </summary>
	protected override void ProcessUpdate()
	{
        var equalTgt = true;
        var user = User as PlayerCharacterOnMission;

        // 専用アニメーションが設定されているかチェック
        bool anim = (user.IsCurrentAnimation(AnimationId) == equalTgt);

        // アニメーションが再生されていない、もしくは死亡した場合エフェクトを即破棄
        if (isShot == false)
        {
            // Only checked before firing. Target is dereferenced in the Shot case, so a null
            // Target, a stopped animation or a dead user diverts to WaitEnd instead.
            if ((anim == false) || user.IsDead() || (Target == null))
            {
                ProcessState = (int)State.WaitEnd;
                IsTargetLook = false;
            }
        }

        switch ((State)ProcessState)
		{

			// 発射
			case State.Shot:

				// 攻撃開始
				if (user.IsAbilityTrigger((int)AnimationId, 1))
				{
					// Same firing sequence as the plain magic gun shot apart from this sound and
					// the effect applied in the callback.
					SoundUtility.PlaySE( User.gameObject, "COMBAT_BLUSTSHOT" );

                    // MuzzleエフェクトをMuzzleから
                    var muzzleTransform = user.muzzle;
                    // The muzzle effect is parented to the muzzle and turned to the user's
                    // rotation.
                    shotEffectObject = Utility.Instantiate(muzzleTransform.gameObject, shotEffectPrefab);
                    shotEffectObject.transform.rotation = user.Rotation;

                    // 弾のエフェクトを生成
                    projectileEffectObject = Utility.Instantiate(User.transform.parent.gameObject, projectileEffectPrefab, muzzleTransform.TransformPoint(Vector3.forward * 0.7f), Quaternion.identity);
                    // The projectile is spawned 0.7 units along the muzzle's local forward axis
                    // under the user's parent, then given the user's rotation.
                    projectileEffectObject.transform.rotation = user.Rotation;
                    MagicGunShot shotScript = projectileEffectObject.GetComponent<MagicGunShot>();
					// The target's chest point, attacker, target, ability and hit effect are set
					// before Launch.
					shotScript.targetTransform = AbilityEffect.GetEffectTargetPos( Target, AbilityEffect.VisualEffectTarget.Chest );
                    shotScript.attacker = User.attribute;
                    shotScript.target = Target.attribute;
                    shotScript.ability = ability;
                    shotScript.hitEffect = hitEffectPrefab;
                    // On a hit the callback applies physical damage with a BuffAttach sub-effect
                    // carrying BattleDebuffType.KnockedUp to the target, then sets the flag that
                    // HitWait polls.
                    shotScript.callBackEffect = () =>
                    {
                        // 効果を適用させます
                        EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.Target, BattleDebuffType.KnockedUp));

                        // 弾が当たった
                        isProjectileHit = true;
                    };
                    shotScript.Launch();

                    // isShot turns off the pre-shot abort check, so the projectile's flight is no
                    // longer cancelled by the target or the animation.
                    isShot = true;
                    IsTargetLook = false;
					ProcessState = (int)State.HitWait;
				}
				break;

            // 弾が当たるまで待ち
            case State.HitWait:
                // 弾が当たっているので終了待ちへ
                // 構えを解除するため弾が消えるより早めに終了待ち
                if (isProjectileHit || projectileEffectObject == null)
                {
                    // A destroyed Unity object compares equal to null, so a projectile that
                    // vanished without hitting also ends the wait.
                    ProcessState = (int)State.WaitEnd;
                }
                break;

            // 終了待ち
            case State.WaitEnd:
                IsTargetLook = false;
                // The 0.1-second timer counts only after the attack animation stops, for example
                // five updates of 0.02 seconds.
                if (anim == false)
                {
                    waitElapsedTime += Time.deltaTime;
                    if (waitElapsedTime >= 0.1f)
                    {
                        // 終了処理へ
                        SetProcessEnd();
                    }
                }
                break;

        }
    }
}
