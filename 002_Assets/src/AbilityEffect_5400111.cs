/*
 * Runs an enemy's final ability as one long coroutine. MakeEffect hides the surrender control and
 * forces the mission into compulsory idling. It waits for the enemy to reach Idle, loads chant,
 * drop and camera prefabs from keys the enemy supplies, then waits out the charge time and for the
 * player, friends and summon attacks to settle. It then disables all player-side AI, moves the
 * enemy and the effects to fixed positions, and starts MakeAbilityEffectOnTarget without awaiting
 * it. That coroutine waits through the timed sequence, restores the enemy and mission state,
 * destroys the effects, runs Bomb at the player's position and calls End.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_5400111 : AbilityEffectEx
{

    // 最低限待たなければならない時間
    private const float MINIMUM_WAIT_TIME = 2.5f;
    /// <summary>
    /// Looked up by name at the start and reactivated at the end; if no such object exists, both
    /// steps are skipped.
    /// </summary>
    private GameObject interruptWindow;
    private GameObject cameraPrefab;
    private GameObject cameraData;
    private GameObject chantEffect;
    /// <summary>
    /// Cached from enemyController at the start of MakeEffect; every later step, including
    /// MakeAbilityEffectOnTarget, reads it.
    /// </summary>
    private EnemyCommonData thisEnemy;

    // 詠唱開始位置
    private Vector3 tmpPos;

    /// <summary>
    /// 析构时的处理
    /// </summary>
    internal override void OnDestroy()
    {
        // 参照へのnullの代入
        cameraPrefab = null;
        // rootEffectPrefab and targetEffectPrefab are inherited fields; they are cleared together
        // with the local prefab reference before the base teardown.
        rootEffectPrefab = null;
        targetEffectPrefab = null;
        base.OnDestroy();
    }

    // 効果発動
    internal override IEnumerator MakeEffect()
    {
        interruptWindow = GameObject.Find("Surrender Button");
        if (interruptWindow != null)
        {
            interruptWindow.SetActive(false);
        }
        // mission is assigned here, and playerAbilityEndWait and MakeAbilityEffectOnTarget both
        // read it, so they depend on MakeEffect having run first.
        mission = MissionController.Instance;
        thisEnemy = enemyController.thisEnemy;
        // 連続攻撃中ならその攻撃が終了するまで待つ
        MissionController.Instance.compulsionIdling = true;
        // compulsionIdling is set before waiting for Idle and is cleared only in
        // MakeAbilityEffectOnTarget.
        yield return StartCoroutine(checkAttackEnd());
        thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.Ability1);

        // Cleared so that a null key leaves its effect skipped rather than reusing a prefab from
        // an earlier run.
        rootEffectPrefab = null;
        targetEffectPrefab = null;
        cameraPrefab = null;
        cameraData = null;
        chantEffect = null;

        if (thisEnemy.GetChantPrefabKey() != null) {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
                thisEnemy.GetChantPrefabKey(),	
                (res) => { rootEffectPrefab = res; }));
            // The chant prefab is stored in rootEffectPrefab, so the same prefab is instantiated
            // again later as rootEffect at the attack position.
            chantEffect = Utility.Instantiate(rootTransform.gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
        }

        if (thisEnemy.GetFinalPrefabKey1() != null) {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
                thisEnemy.GetFinalPrefabKey1(),	// ボム自身の落下
                (res) => { targetEffectPrefab = res; }));
        }

        if (thisEnemy.GetFinalPrefabKey2() != null) {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
                thisEnemy.GetFinalPrefabKey2(),	// カメラ演出のやつ
                (res) => { cameraPrefab = res; }));
        }

        SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_BOSS_CHARGE");
        // チャージ時間ある場合に待つ
        if (0 < ability.DURATION - MINIMUM_WAIT_TIME)
        {
            // The total wait before positioning is the larger of DURATION and 2.5 seconds. For
            // example, a DURATION of 4.0 waits 1.5 here and 2.5 below, while a DURATION of 2.0
            // skips this and waits only 2.5.
            yield return StartCoroutine(WaitForSecondsAndBoundByPause(ability.DURATION - MINIMUM_WAIT_TIME));
        }

        // 使って何秒かは制御できないため、最低時間を設けてそれまでは待つ
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(MINIMUM_WAIT_TIME));

        // 詠唱開始位置
        tmpPos = thisEnemy.transform.position;

        // 連続攻撃などが終わるまで待つ
        yield return StartCoroutine(playerAbilityEndWait());
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.1f));

        // 入力をできなくする
        mission.nowState = MissionController.playState.finalAbility;
        // Player and friend AI stay off through the whole sequence and are re-enabled in
        // MakeAbilityEffectOnTarget.
        mission.thePlayer.SetAIEnabled(false);
        if (mission.friendA != null)
        {
            mission.friendA.SetAIEnabled(false);
        }
        if (mission.friendB != null)
        {
            mission.friendB.SetAIEnabled(false);
        }

        // 攻撃
        thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.BehemothMeteo);
        // The enemy is moved to a fixed point; its pre-attack position is saved in tmpPos and
        // restored afterwards.
        thisEnemy.transform.position = new Vector3(0f, 0f, 35f);

        if (chantEffect != null)
        {
            // The chant effect is only hidden here; it is destroyed during cleanup.
            chantEffect.SetActive(false);
        }

        if (rootEffectPrefab != null) {
            rootEffect = Utility.Instantiate(
                rootTransform.gameObject,
                rootEffectPrefab,
                Vector3.zero, Quaternion.identity
            );
            rootEffect.transform.position = new Vector3(0f, 0f, 35f);
        } else {
            rootEffect = null;
        }

        if (targetEffectPrefab != null) {
            hitEffect = Utility.Instantiate(
                mission.transform.parent.gameObject,
                targetEffectPrefab,
                mission.thePlayer.transform.position, Quaternion.identity
            );
            // The spawn position passed to Instantiate is overridden with the fixed point (0, 0,
            // -25); the camera effect below is placed the same way.
            hitEffect.transform.position = new Vector3(0f, 0f, -25f);
        } else {
            hitEffect = null;
        }

        if (cameraPrefab != null) {
            cameraData = Utility.Instantiate(mission.transform.parent.gameObject, cameraPrefab, mission.thePlayer.transform.position, Quaternion.identity);
            cameraData.transform.position = new Vector3(0f, 0f, -25f);
        }

        SoundUtility.PlaySE("RAIDBOSS_BEHEMOTH_METEO_01");

        thisEnemy.transform.LookAt(thisEnemy.targetPC.transform);	// メテオを落とす方向に対して敵の向きを調整
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.1f));
        // Not awaited: MakeEffect returns its final value while the follow-up coroutine carries on
        // by itself.
        StartCoroutine(MakeAbilityEffectOnTarget(mission.thePlayer.transform.position));
        yield return true;
    }

    private IEnumerator checkAttackEnd()
    {
        // Yielding a plain value waits one frame in a Unity coroutine; this loop has no timeout if
        // Idle never plays.
        while (!thisEnemy.IsCurrentAnimation(EnemyCommonData.Animation.Idle))
        {
            yield return false;
        }
    }

    private IEnumerator playerAbilityEndWait()
    {
        // フレンド１の攻撃終了待ち
        if (mission.friendA != null && 0 < mission.friendA.attribute.HP)
        {
            // A friend counts as settled when its HP reaches 0, or when it plays an idle or
            // concentration animation and is AutoAttacking or Neutral. Because HP is re-checked
            // inside the loop, a friend who dies during the wait releases it.
            while (0 < mission.friendA.attribute.HP && ((!mission.friendA.isPlayingIdleAnimation() && !mission.friendA.isPlayingConcentrationAnimation()) ||
                   (mission.friendA.state != PlayerCharacterOnMission.PlayerState.AutoAttacking &&
                    mission.friendA.state != PlayerCharacterOnMission.PlayerState.Neutral)))
            {
                yield return false;
            }
        }

        // フレンド２の攻撃終了待ち
        if (mission.friendB != null && 0 < mission.friendB.attribute.HP)
        {
            while (0 < mission.friendB.attribute.HP && ((!mission.friendB.isPlayingIdleAnimation() && !mission.friendB.isPlayingConcentrationAnimation()) ||
                   (mission.friendB.state != PlayerCharacterOnMission.PlayerState.AutoAttacking &&
                    mission.friendB.state != PlayerCharacterOnMission.PlayerState.Neutral)))
            {
                yield return false;
            }
        }

        //自身の攻撃の終了待ち
        MissionController.Instance.finalAbilityNow = true;
        // finalAbilityNow is set before this wait. The player must leave the ability state, play
        // an idle or concentration animation, and be in one of the four listed states.
        while (MissionController.Instance.nowState == MissionController.playState.ability ||
               (!mission.thePlayer.isPlayingIdleAnimation() && !mission.thePlayer.isPlayingConcentrationAnimation()) ||
               (mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.AutoAttacking &&
                mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.Neutral &&
                mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.ChangingTarget &&
                mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.PrepareAbility))
        {
            yield return false;
        }

        //きずな召喚の終了待ち
        while (RaidMissionController.Instance.kizunaSummonAttackFlag)
        {
            yield return false;
        }
    }

    /// <summary>
    /// アビリティのエフェクトをターゲットに対して起こす
    /// </summary>
    /// <param name="pos">起こす中心座標</param>
    internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
    {
        // The sequence lasts 11.5 seconds from this point: 4.5 seconds before the second sound,
        // then 7.0 more before cleanup.
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(4.5f));
        SoundUtility.PlaySE("RAIDBOSS_BEHEMOTH_METEO_02");
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(7.0f));
        thisEnemy.abilityController.status = AbilityController.AbilityStatus.Resulted;
        thisEnemy.transform.position = tmpPos;
        thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.Idle);
        thisEnemy.abilityController.ABILITY_DEPENDENCY = 0;
        // The enemy's ability state is reset and its attack timer zeroed, so its normal attack
        // cycle restarts from here.
        thisEnemy.abilityController.SetAbilities(false);
        thisEnemy.timeAfterLastAttack = 0;
        MissionController.Instance.compulsionIdling = false;

        MissionController.Instance.finalAbilityNow = false;
        if (interruptWindow != null)
        {
            interruptWindow.SetActive(true);
        }

        // 入力ロック解除
        mission.thePlayer.SetAIEnabled(true);
        if (mission.friendA != null)
        {
            mission.friendA.SetAIEnabled(true);
        }
        if (mission.friendB != null)
        {
            mission.friendB.SetAIEnabled(true);
        }

        // データ消す
        if (cameraData != null)
        {
            Destroy(cameraData);
        }
        if (rootEffect != null) {
            Destroy(rootEffect);
        }
        if (hitEffect != null) {
            Destroy(hitEffect);
        }
        if (chantEffect != null)
        {
            Destroy(chantEffect);
        }

        // Only a state still set to finalAbility is returned to normal, so a state changed
        // elsewhere in the meantime is left alone.
        if (mission.nowState == MissionController.playState.finalAbility)
        {
            mission.nowState = MissionController.playState.normal;
        }
        // The player's position is read at this point, after the timed wait, not when the meteor
        // started.
        yield return StartCoroutine(Bomb(mission.thePlayer.transform.position, true));
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.0f));

        // 終了処理
        End();

        yield return true;
    }
}
