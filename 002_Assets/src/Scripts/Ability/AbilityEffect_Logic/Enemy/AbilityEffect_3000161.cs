/*
 * Stages an enemy projectile attack whose damage is either normal melee damage or a fixed amount
 * derived from VARIABLE_3. MakeEffect is a timed coroutine. It loads the projectile and hit
 * prefabs from the enemy's keys and spawns the projectile below and toward the target. It gives it
 * 2.8 s to rise, shows a break sight on it, then switches mode so that FlyTowardsTarget homes it
 * on the target. It then removes the sights, sets Resulted if a projectile exists, and calls End.
 * FlyTowardsTarget moves the projectile each call and triggers MakeAbilityEffectOnTarget at most
 * once per launch. Because End destroys the projectile about 0.7 s after the mode switch, the hit
 * has to happen within that window.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 必中HP割合ダメージ
/// </summary>
class AbilityEffect_3000161 : AbilityEffectEx
{
    /// <summary>
    /// Distance from the projectile to its current goal, updated by each FlyTowardsTarget call.
    /// </summary>
    private Single dis;
    /// <summary>
    /// Accumulated by FlyTowardsTarget and used as the input for the projectile's spin angles.
    /// </summary>
    private Single time;
    /// <summary>
    /// 0 means rising toward height 8; 1 means homing on the target's hit-effect root.
    /// </summary>
    private int mode;
    private EnemyCommonData thisEnemy;

    /// <summary>
    /// 解放処理
    /// </summary>
    internal override void OnDestroy()
    {
        // Prefabを参照しない
        this.projectilePrefab = null;
        this.targetEffectPrefab = null;

        base.OnDestroy();
    }

    /// <summary>
    /// エフェクトを生成する
    /// </summary>
    /// <returns></returns>
    internal override IEnumerator MakeEffect()
    {
        hitEffectSound = "COMBAT_M_PANZER_01_THROW_HIT";
        thisEnemy = this.enemyController.thisEnemy;
        projectilePrefab = null;
        targetEffectPrefab = null;
        // Each prefab loads only if the enemy supplies a key. With no projectile prefab, the timed
        // sequence still runs, but nothing flies, no hit fires and Resulted is not set.
        if (thisEnemy.GetAbilityPrefabKey4a() != null)
        {
            // ローダーを使用する場合
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetAbilityPrefabKey4a(), res =>
            {
                // 飛翔体を保持する
                this.projectilePrefab = res;
            }));
        }
        if (thisEnemy.GetCommonPrefabKey1() != null)
        {
            // ローダーを使用する場合
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey1(), res =>
            {
                // ヒットエフェクトを保持する
                this.targetEffectPrefab = res;
            }));
        }

        // WaitForSecondsAndBoundByPause is given 0.5 s; the same call spaces every later step.
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));

        this.projectile = null;
        // 飛翔体の実体を生成して、発射する
        if (projectilePrefab != null)
        {
            launched = true;
            // Clearing hit allows exactly one impact for this launch.
            hit = false;
            mode = 0;
            projectile = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, thisEnemy.gameObject.transform.position, Quaternion.identity);
            // The spawn point is 70% of the way from the enemy to a point 25 units below the
            // target. For example, with both at y = 0, the projectile starts at y = -17.5, 70% of
            // the way across horizontally.
            projectile.transform.position = Vector3.Lerp(projectile.transform.position, target.thisCharacter.gameObject.transform.position + Vector3.down * 25, 0.7f);
        }
        SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_PANZER_01_APPEAR");

        // 派手になるために時間を入れる
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(2.8f));

        // デュオ用
        if(this.projectile != null)
        {
            // The break sight is attached to the projectile only while it exists.
            BreakingSightManager.Instance.ShowMissileBreakSight(this.projectile);
        }
        SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_PANZER_01_THROW");
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));

        if (projectile != null)
        {
            // From here FlyTowardsTarget steers toward the target instead of rising.
            mode = 1;
        }

        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));

        // Removes every break sight, including ones that an impact has not already cleared.
        BreakingSightManager.Instance.DestroyAllBreakingSight();

        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.3f));

        if (projectile != null)
        {
            // Resulted is set only when a projectile was spawned and still exists at this point.
            this.enemyController.status = AbilityController.AbilityStatus.Resulted;
        }
        // エフェクトを消す
        End();

        yield return true;
    }

    /// <summary>
    /// 飛翔体をターゲットに向かわせる
    /// </summary>
    internal override void FlyTowardsTarget()
    {
        // With no projectile, calls do nothing and time does not advance.
        if (projectile == null) return;


        time += Time.deltaTime;
        Vector3 targetPos;
        if (mode == 0)
        {
            // 上に飛んでいく
            targetPos = projectile.transform.position + Vector3.down * (projectile.transform.position.y - 8.0f);
        }
        else
        {
            if (this.target == null)
            {
                // If no target is set, the player's attribute is used, so the homing phase always
                // has a goal.
                this.target = mission.thePlayer.attribute;
            }
            // ターゲットの位置
            targetPos = target.thisCharacter.abilityHitEffectRoot.position;
        }
        // At 0.5 × 1024 and 7/16 × 1024, the projectile spins about 512 degrees per second around
        // x and 448 around y.
        projectile.transform.localRotation = Quaternion.Euler(new Vector3(time * (0.5f * 1024.0f), time * (7.0f / 16.0f * 1024.0f), 0.0f));
        // 随時ターゲットの現在位置に近づける
        projectile.transform.position = Vector3.Lerp(projectile.transform.position, targetPos, Time.deltaTime * projectileSpeed / 6.0f);
        dis = Vector3.Distance(projectile.transform.position, targetPos);
        // ある程度まで近づいたら、目標のエフェクトを出現させる
        if (dis < 1f && mode == 1 && !hit)
        {
            // This runs only in mode 1, within 1 unit, and when no hit has happened yet. Setting
            // hit afterwards keeps the shake and damage to one per launch.
            iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.05f), "isloacl", true, "time", 1.5f));
            StartCoroutine(MakeAbilityEffectOnTarget(target.thisCharacter.abilityHitEffectRoot.position));
            hit = true;
        }
    }

    /// <summary>
    /// 効果付与
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
    {
        // Time left is truncated to an int, so 0.5 s remaining counts as 0 and no damage is dealt.
        int time = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;

        // Normal damage is used when VARIABLE_3 is 0, when the enemy's target is the support
        // character, or when term_no is 1 or less.
        if (time > 0)
        {
            // タイムアウトしていなければダメージ
            if (ability.VARIABLE_3 == 0 || thisEnemy.targetPC == RaidMissionAbility.Instance.supportChar || RaidMissionController.Instance.raid_data.term_no <= 1)
            {
                // VARIABLE_3が0、または相手がサポートキャラ、または第1ターンであれば通常攻撃と同じダメージ
                Damage.MeleeAbilityDamage(Damage.AttackType.Physical, this.ability, thisEnemy.attribute, this.target);
            }
            else
            {
                // 固定ダメージとしてVARIABLE_3を設定する
                if(ability.VARIABLE_3 < 100)
                {
                    // VARIABLE_3が100%未満の場合、パーセントで扱い、PCの最大HPから固定ダメージを計算することにする
                    ability.VARIABLE_3 = target.HP_MAX * ability.VARIABLE_3 / 100;
                }
                else
                {
                    // 100%以上の場合はhpMaxからggの場合のみ倒す固定ダメージにする
                    ability.VARIABLE_3 = (int)(target.HP - 1.0f);
                }
                
                // The converted value is written back into ability.VARIABLE_3 before this.ability
                // is passed on. Below 100 it is a percentage of HP_MAX: for example, HP_MAX 5000
                // and 30 give 5000 × 30 / 100 = 1500. At 100 or more it becomes current HP minus
                // 1: for example, HP 800 gives 799.
                Damage.MeleeAbilityFixDamage(this.ability, thisEnemy.attribute, this.target, 0.0f);
            }
        }

        // ヒットエフェクトを生成する
        if (targetEffectPrefab != null)
        {
            // The hit effect is placed at the position given by FlyTowardsTarget. hitEffect is
            // null when no hit prefab loaded.
            this.hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, this.targetEffectPrefab, pos, Quaternion.identity);
        }
        else
        {
            this.hitEffect = null;
        }

        // hitEffectSound is always set at the start of MakeEffect, so the hit sound plays here.
        if (hitEffectSound != null)
        {
            SoundUtility.PlaySE(thisEnemy.gameObject, hitEffectSound);
        }

        // Removes the break sights as soon as the impact happens, before the main sequence's own
        // cleanup.
        BreakingSightManager.Instance.DestroyAllBreakingSight();
        
        yield return true;
    }

    /// <summary>
    /// 演出を停止させていたものを有効にする
    /// </summary>
    internal override void End()
    {
        // End removes both the root effect and the projectile before base cleanup. It is called at
        // the end of MakeEffect whether or not a hit happened.
        if (rootEffect != null)
        {
            // エフェクトをすべて削除
            GameObject.Destroy(rootEffect);
        }
        if (projectile != null)
        {
            // 飛翔体を削除
            GameObject.Destroy(projectile);
        }

        base.End();
        return;
    }
}
