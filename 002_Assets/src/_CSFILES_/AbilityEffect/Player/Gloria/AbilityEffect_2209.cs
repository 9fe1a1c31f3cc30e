/*
 * Runs a spear jump attack as a small state machine. ProcessStart forces the jump animation, plays
 * the jump sound, saves the user's guard status and switches it to the jump guard. ProcessUpdate
 * reads animation frames on each update to steer facing, pull the user toward the target and land
 * the hit at frame 39, then waits in WaitEnd. The hit spawns the loaded effect prefab and deals
 * physical damage to enemies in range around the user. ProcessEnd puts the saved guard status back
 * only if the jump guard is still set, so a status changed in between is left alone.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ジャンプ（ダメージ）
/// </summary>
internal class AbilityEffect_2209 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// 待機状態
    /// </summary>
    internal enum State
    {
        /// <summary>
        /// Holds from ProcessStart until frame 39 lands the hit, or until the animation stops or
        /// the user dies.
        /// </summary>
        Jump,                       // ジャンプ攻撃
        WaitEnd,                    // 終了待ち
    }

    /// <summary>
    /// ヒットエフェクトのプレハブ
    /// </summary>
    private GameObject effectPrefab;

    /// <summary>
    /// 待機時間計算用
    /// </summary>
	private float waitElapsedTime;

    /// <summary>
    /// 開始前のガード状態
    /// </summary>
    private CombatCharacterData.GUARD_STATUS beforeGuardStatus;

    /// <summary>
    /// 使用アニメーションID
    /// </summary>
    private readonly PlayerCharacterOnMission.Animation AnimationId = PlayerCharacterOnMission.Animation.Spear_Jump;

    /// <summary>
    /// プレハブ破棄時に呼び出されます
    /// </summary>
    internal override void OnDestroy()
    {
        effectPrefab = null;
        base.OnDestroy();
    }

    /// <summary>
    /// リソースをロードする
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator LoadResources()
    {
        // The callback stores the loaded prefab, so effectPrefab stays unset until this coroutine
        // finishes; the hit at frame 39 instantiates it.
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("SPEAR_JUMP_HIT", (res) =>
        {
            effectPrefab = res;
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

        SoundUtility.PlaySE(User.gameObject, "COMBAT_JUMP");

        ProcessState = (int)State.Jump;
        IsTargetLook = true;

        // Saved before the change so that ProcessEnd, or the frame-36 branch in ProcessUpdate, can
        // put the old value back.
        beforeGuardStatus = user.guardStatus;
        user.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_JUMP);
    }

    /// <summary>
    /// プロセス実行終了
    /// </summary>
    protected override void ProcessEnd()
    {
        var user = User as PlayerCharacterOnMission;
        // Checks for the jump guard first, so a status already restored at frame 36, or changed
        // elsewhere, is not overwritten.
        if (user.guardStatus == CombatCharacterData.GUARD_STATUS.GUARD_STATUS_JUMP)
        {
            user.SetGuardStatus(beforeGuardStatus);
        }
    }

    /// <summary>
    /// プロセスを実行
    /// </summary>
    protected override void ProcessUpdate()
    {
        var equalTgt = true;
        var missionController = MissionController.Instance;
        var user = User as PlayerCharacterOnMission;

        // 専用アニメーションが設定されているかチェック
        bool anim = (user.IsCurrentAnimation(AnimationId) == equalTgt);

        // Facing the target stays on until frame 36 of the jump animation, then is turned off.
        if (anim)
        {
            // ターン中は対象を向く
            if (!user.IsPassedCurrentAnimationFrame(36))
            {
                IsTargetLook = true;
            }
            else
            {
                IsTargetLook = false;
            }
        }

        // アニメーションが再生されていない、もしくは死亡した場合エフェクトを即破棄
        if ((anim == false) || user.IsDead())
        {
            // Set before the switch, so on this update the Jump case is skipped and no hit is
            // dealt once the animation is gone or the user is dead.
            ProcessState = (int)State.WaitEnd;
            IsTargetLook = false;
        }

        // 対象の当たり判定を参照する
        if (anim)
        {
            var distance = user.GetTargetDistanceExRadius();
            // Moves toward the target only between frames 8 and 36, outside raid missions, and
            // while more than 1 unit of distance remains.
            if (distance > 1f &&
                !missionController.raidMission &&
                user.IsPassedCurrentAnimationFrame(8) &&
                !user.IsPassedCurrentAnimationFrame(36) )
            {
                // ターゲットに向かう
                Vector3 diff = user.targetEnemy.Position - user.Position;
                Vector3 forward = diff.normalized;

                // 1フレームの移動量を移動速度と実際の距離(経過時間を加味)から計算する
                var moveSpeed = 8f * Time.deltaTime;
                // Takes the smaller of 8 units per second times deltaTime and the remaining
                // distance; at deltaTime 0.016 the step is 0.128, and since distance is above 1
                // here the cap only applies when deltaTime exceeds 0.125 seconds.
                var moveDistance = distance;
                if (moveSpeed <= moveDistance)
                {
                    moveDistance = moveSpeed;
                }
                user.MoveByCharaController(forward * moveDistance);
            }
        }

        switch ((State)ProcessState)
        {

            // ジャンプ攻撃
            case State.Jump:

                // 攻撃開始
                if (Database<GameConstantDatabase, GameConstantData>.Get("ABILITY_JUMP_GROUND_INVINCIBLE").IntValue == 0 &&
                    user.IsPassedCurrentAnimationFrame(36) &&
                    user.guardStatus == CombatCharacterData.GUARD_STATUS.GUARD_STATUS_JUMP)
                {
                    // Only when ABILITY_JUMP_GROUND_INVINCIBLE is 0 does the saved guard status
                    // come back from frame 36; any other value keeps the jump guard until
                    // ProcessEnd.
                    user.SetGuardStatus(beforeGuardStatus);
                }

                // Fires three frames after the guard restore point, once, because the state leaves
                // Jump right after.
                if (user.IsPassedCurrentAnimationFrame(39))
                {
                    // エフェクトを生成
                    Utility.Instantiate(missionController.transform.parent.gameObject, effectPrefab, user.Position, Quaternion.identity);

                    SoundUtility.PlaySE(User.gameObject, "COMBAT_COMMON_JUMP_HIT");

                    // 効果を適用させます
                    AbilityEffect.EffectParam param = new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.EnemyRange);
                    // Centers the enemy-range damage on the user's position at the hit frame.
                    param.effectPos = User.Position;
                    EffectOnTarget(param);

                    ProcessState = (int)State.WaitEnd;
                }
                break;

            // 終了待ち
            case State.WaitEnd:
                IsTargetLook = false;
                // The end timer only runs once the jump animation is no longer current; after 0.1
                // seconds, for example six updates of 0.017 seconds, SetProcessEnd is called.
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
