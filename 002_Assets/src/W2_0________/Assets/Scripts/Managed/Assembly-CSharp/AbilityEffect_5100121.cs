/*
 * Runs a self-destruct. ProcessStart plays Ability2 and a move sound, spawns a charge effect under
 * the hit-effect root, and enters Explode. Past frame 73, it removes the charge effect, spawns an
 * explosion effect at that root's position, applies element damage to enemies in range around the
 * user, plays two sounds, and moves to Dead. If the animation ends first, it moves to Dead without
 * exploding. In Dead, HP is set to 0 after 0.1 and the ability ends after 1.0.
 * AbilityEffect_5100122 to AbilityEffect_5100125 derive from this class without overriding
 * anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 爆弾の自決アビリティ
/// </summary>
internal class AbilityEffect_5100121 : AbilityEffect_ProcessBase
{
    //エフェクト
    private GameObject bombChargeEffectPrefab;       //溜めエフェクトプレハブ
    private GameObject bombEffectPrefab;             //爆発エフェクトプレハブ
    /// <summary>
    /// Created in ProcessStart when its prefab loaded; destroyed at the explosion or in
    /// ReleaseResources.
    /// </summary>
    private GameObject bombChargeEffectObject;       //溜めエフェクトオブジェクト

    //アニメーションID
    readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;    //自爆モーション

    /***********************************************************
    オブジェクト破棄時処理
     ***********************************************************/
    internal override void OnDestroy()
    {
        // Both prefab references are cleared before base.OnDestroy runs.
        bombChargeEffectPrefab = null;
        bombEffectPrefab = null;

        base.OnDestroy();
    }

    /***********************************************************
    リソース読込
     ***********************************************************/
    protected override IEnumerator LoadResources()
    {

        //エフェクト
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(ResourcesPath.AbilityEffect.FIRE_BOMB_JIBAKU, 
            (System.Action<GameObject>)((GameObject res) => { bombEffectPrefab = res; })));
        // Each yield waits for the previous load to finish, so the explosion prefab is requested
        // before the charge prefab.
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(ResourcesPath.AbilityEffect.FIRE_BOMB_JIBAKU_TAME, 
            (System.Action<GameObject>)((GameObject res) => { bombChargeEffectPrefab = res; }))); ;
        yield return true;
    }

    /***********************************************************
    リソース解放
     ***********************************************************/
    protected override void ReleaseResources()
    {
        //エフェクト生成物解放
        if (bombChargeEffectObject != null)
        {
            GameObject.Destroy(bombChargeEffectObject);
        }
    }

    /***********************************************************
    アビリティ開始
     ***********************************************************/
    protected override void ProcessStart()
    {
        EnemyCommonData userObj = User as EnemyCommonData;
        userObj.RequestPlayAnimation(AnimationId);

        SoundUtility.PlaySE(userObj.gameObject, SoundUtility.KeySE.COMBAT_BOMB_B_MOVE);

        //溜めのエフェクトを生成
        if (bombChargeEffectPrefab != null)
        {
            Transform baseTransform = userObj.abilityHitEffectRoot;
            // Parented to the hit-effect root, so the charge effect follows the user until the
            // explosion removes it.
            bombChargeEffectObject = Utility.Instantiate(baseTransform.gameObject, bombChargeEffectPrefab);
        }

        ProcessState = (int)State.Explode;
        IsTargetLook = false;

    }

    /***********************************************************
    アビリティ終了
     ***********************************************************/
    protected override void ProcessEnd()
    {

    }

    /***********************************************************
    アビリティ更新処理
     ***********************************************************/
    protected override void ProcessUpdate()
    {
        MissionController mcInstance = MissionController.Instance;
        EnemyCommonData userObj = User as EnemyCommonData;
        bool isCurrentAnimation = userObj.IsCurrentAnimation(AnimationId);

        switch ((State)ProcessState)
        {
            case State.Explode:
                // The animation-end test comes first. An interrupted animation skips the explosion
                // and damage, but still reaches Dead and HP 0.
                if (!isCurrentAnimation)
                {
                    //攻撃モーションが終了した。
                    ProcessState = (int)State.Dead;
                }
                else if (userObj.IsPassedCurrentAnimationFrame(73))
                {
                    //ある程度モーションが経過した。爆発を行って死亡する

                    //溜めのエフェクトを削除
                    if (bombChargeEffectObject != null)
                    {
                        GameObject.Destroy(bombChargeEffectObject);
                    }

                    //爆発エフェクトを生成
                    if (bombEffectPrefab != null)
                    {
                        Transform baseTransform = userObj.abilityHitEffectRoot;
                        // Parented outside the user and positioned once, so the explosion stays
                        // where the bomb was instead of following the user.
                        GameObject effectRoot = Utility.Instantiate(mcInstance.transform.parent.gameObject, bombEffectPrefab);
                        effectRoot.transform.position = baseTransform.position;
                    }

                    //効果発生
                    EffectParam effectParam = new EffectParam(EffectType.ElementDamage, EffectTargetType.EnemyRange);
                    // The range damage is centered on the user's position at the moment of the
                    // explosion.
                    effectParam.effectPos = userObj.Position;
                    EffectOnTarget(effectParam);

                    //爆発
                    SoundUtility.PlaySE(userObj.gameObject, SoundUtility.KeySE.COMBAT_BOMB_SUICIDE_ATTACK);
                    SoundUtility.PlaySE(userObj.gameObject, SoundUtility.KeySE.COMBAT_BOMB_SUICIDE_ATTACK_HIT);

                    // Leaving Explode here keeps the explosion, damage and sounds from repeating
                    // on later frames.
                    ProcessState = (int)State.Dead;
                }
                break;
            case State.Dead:
                //演出時間中に攻撃モーションが切り替わったり攻撃を受けて死なないようにここでは死ぬ
                if (this.ProcessStateElapsedTime >= 0.1f)
                {
                    // Written on every update once the elapsed value reaches 0.1. For example, at
                    // 0.05 nothing happens, at 0.3 HP is 0, and at 1.0 the ability also ends.
                    this.User.attribute.HP = 0;
                }

                //すこし立ってからコンティニュー
                if (this.ProcessStateElapsedTime >= (1.0f))
                {
                    // Checked after the HP write, so HP is already 0 on the update that ends the
                    // ability.
                    SetProcessEnd();
                }

                break;
            case State.WaitEnd:
                if (!isCurrentAnimation)
                {
                    SetProcessEnd();
                }
                break;
        }
    }

    internal enum State
    {
        Explode,
        Dead,
        WaitEnd,
    }
}
