/*
 * Grows the user and then buffs its attack. ProcessStart records the parent's local scale and
 * plays Ability1. Between frames 20 and 35, ProcessUpdate spawns a body effect once, raises the
 * scale linearly up to 0.5 above the recorded value on each axis, and resizes the
 * CharacterController to match. When the animation is no longer current, it destroys the effect,
 * multiplies ATTACK_POWER and MAGIC_ATTACK_POWER by (VARIABLE_1 + 120) / 100, and ends. The effect
 * prefab is loaded in LoadResources and dropped in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 爆弾の増大アビリティ
/// </summary>
internal class AbilityEffect_5100112 : AbilityEffect_ProcessBase
{
    //エフェクト
    private GameObject bodyEffectPrefab;       //増大エフェクトプレハブ
    /// <summary>
    /// Created at most once because of the null check at spawn; destroyed when the buff is applied
    /// or in ReleaseResources.
    /// </summary>
    private GameObject bodyEffectObject;       //増大エフェクトオブジェクト

    //大きさ変更パラメータ
    private Vector3 startScale = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// Added to the recorded scale, not multiplied: a start of (1,1,1) grows to (1.5,1.5,1.5), and
    /// a start of (2,2,2) grows to (2.5,2.5,2.5).
    /// </summary>
    readonly float AddScale = 0.5f;

    //アニメーションID
    readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;    //増大モーション

    /***********************************************************
    オブジェクト破棄時処理
     ***********************************************************/
    internal override void OnDestroy()
    {
        // The prefab reference is cleared before base.OnDestroy runs.
        bodyEffectPrefab = null;

        base.OnDestroy();
    }

    /***********************************************************
    リソース読込
     ***********************************************************/
    protected override IEnumerator LoadResources()
    {

        //エフェクト
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(ResourcesPath.AbilityEffect.BOMB_ENLARGEMENT, 
            (System.Action<GameObject>)((GameObject res) => { bodyEffectPrefab = res; })));

        yield return true;
    }

    /***********************************************************
    リソース解放
     ***********************************************************/
    protected override void ReleaseResources()
    {
        //エフェクト生成物解放
        if (bodyEffectObject != null)
        {
            GameObject.Destroy(bodyEffectObject);
        }
    }

    /***********************************************************
    アビリティ開始
     ***********************************************************/
    protected override void ProcessStart()
    {
        EnemyCommonData userObj = User as EnemyCommonData;
        userObj.RequestPlayAnimation(AnimationId);
        ProcessState = (int)State.BlowUp;
        IsTargetLook = false;

        //初期スケールを覚えておく
        startScale = userObj.transformParent.localScale;

        SoundUtility.PlaySE(userObj.gameObject, SoundUtility.KeySE.COMBAT_BOMB_BIG);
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
        EnemyCommonData userObj = User as EnemyCommonData;
        bool isCurrentAnimation = userObj.IsCurrentAnimation(AnimationId);
        // If the animation stops early, growth halts at whatever fraction was reached. The WaitEnd
        // case still applies the attack buff in this same update.
        if (!isCurrentAnimation)
        {
            ProcessState = (int)State.WaitEnd;
        }

        switch ((State)ProcessState)
        {
            case State.BlowUp:
                int animStartFrame = 20;
                int animEndFrame = 35;

                // Nothing changes before frame 20; scaling starts on the first update past it.
                if (userObj.IsPassedCurrentAnimationFrame(animStartFrame))
                {
                    //エフェクト生成
                    if (bodyEffectPrefab != null && bodyEffectObject == null)
                    {
                        Transform baseTransform = userObj.abilityHitEffectRoot;
                        bodyEffectObject = Utility.Instantiate(baseTransform.gameObject, bodyEffectPrefab);
                    }

                    // Fetched on every update while growing; the user's object must carry a
                    // CharacterController for the lines below.
                    CharacterController userObjCharakon = userObj.GetComponent<CharacterController>();

                    //ここから数フレームかけて大きくする
                    float framePercent = (float)(userObj.GetCurrentAnimationFrame() - animStartFrame) / (float)(animEndFrame - animStartFrame);
                    // For example, at frame 26 the value is (26 - 20) / 15 = 0.4, giving +0.2 per
                    // axis. Past frame 35 the raw value exceeds 1 and is capped, so the growth
                    // never goes beyond +0.5.
                    framePercent = Mathf.Clamp(framePercent, 0f, 1f);

                    Vector3 addScale = new Vector3(AddScale * framePercent, AddScale * framePercent, AddScale * framePercent);
                    // Rebuilt from startScale on every update rather than added to the current
                    // scale, so repeated updates do not accumulate.
                    userObj.transformParent.localScale = startScale + addScale;

                    //本体のコリジョンとかも変えておく
                    userObjCharakon.center = new Vector3(0f, 0.5f, 0f) * userObj.transformParent.localScale.x;
                    // Only the x scale is used, which keeps the collider proportional under
                    // uniform scaling. For example, at scale 1.5 the center y is 0.75 and the
                    // radius is 0.885.
                    userObjCharakon.radius = 0.59f * userObj.transformParent.localScale.x;

                    // The update that passes frame 35 has already applied the capped, full-size
                    // scale above before leaving BlowUp.
                    if (userObj.IsPassedCurrentAnimationFrame(animEndFrame))
                    {
                        ProcessState = (int)State.WaitEnd;
                    }
                }
                break;
            case State.WaitEnd:
                if (!isCurrentAnimation)
                {
                    //エフェクト消去
                    if (bodyEffectObject != null)
                    {
                        // After the effect is removed, both attack stats are scaled from their
                        // current values and truncated to int. For example, with VARIABLE_1 = 0,
                        // an ATTACK_POWER of 50 becomes 50 * 120 / 100 = 60. Each run of the
                        // ability multiplies the current values again.
                        GameObject.Destroy(bodyEffectObject);
                    }

                    //攻撃力にバフをかける
                    this.User.attribute.ATTACK_POWER = (int)(this.User.attribute.ATTACK_POWER * (ability.VARIABLE_1 + 120) / 100f);
                    //魔法攻撃力にもバフをかける
                    this.User.attribute.MAGIC_ATTACK_POWER = (int)(this.User.attribute.MAGIC_ATTACK_POWER * (ability.VARIABLE_1 + 120) / 100f);

                    SetProcessEnd();
                }
                break;
        }
    }

    internal enum State
    {
        BlowUp,
        WaitEnd,
    }
}
