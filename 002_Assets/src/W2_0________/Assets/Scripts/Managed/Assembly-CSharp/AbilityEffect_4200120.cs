/*
 * Runs a stomp attack as a two-state machine. ProcessStart requests the Ability1 animation, plays
 * the jump sound and enters Attack. On each update, ProcessUpdate keeps IsTargetLook on until
 * frame 27. Once frame 30 is passed, it spawns the ground effect if a prefab is set and deals
 * physical damage only when the target is within 1.0 horizontally of the weapon transform. Hit or
 * miss, it then waits in WaitEnd until the animation is no longer current and calls SetProcessEnd,
 * and ReleaseResources destroys any spawned effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マンモス(雷)通常攻撃
/// アビリティ：振り上げた足を地面に叩きつける攻撃。前方のキャラクターに物理ダメージ。
/// </summary>
internal class AbilityEffect_4200120 : AbilityEffect_ProcessBase
{
    //エフェクト
    private GameObject groundEffectPrefab;       //地上貫通エフェクトプレハブ
    /// <summary>
    /// Parented under the mission controller's parent object rather than the user, and destroyed in
    /// ReleaseResources if it still exists.
    /// </summary>
    private GameObject groundEffectObject;       //地上貫通エフェクトオブジェクト

    //アニメーションID
    readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;    //ジャンプ

    /***********************************************************
    リソース読込
     ***********************************************************/
    protected override IEnumerator LoadResources()
    {
        
        yield return true;
    }

    /***********************************************************
    リソース解放
     ***********************************************************/
    protected override void ReleaseResources()
    {
        //エフェクト生成物解放
        if (groundEffectObject != null)
        {
            GameObject.Destroy(groundEffectObject);
        }
    }

    /***********************************************************
    アビリティ開始
     ***********************************************************/
    protected override void ProcessStart()
    {
        // The "as" cast gives null when User is not an EnemyCommonData, and the next line would
        // then throw, so this ability needs an enemy user.
        EnemyCommonData userObj = User as EnemyCommonData;
        userObj.RequestPlayAnimation(AnimationId);
        ProcessState = (int)State.Attack;

        SoundUtility.PlaySE(userObj.gameObject, "COMBAT_M_SOUHEIMALOW_01_JUMPATTACK_JUMP");
    }

    /***********************************************************
    アビリティ終了
     ***********************************************************/
    protected override void ProcessEnd()
    {
        //アニメーションを戻さない

    }

    /***********************************************************
    アビリティ更新処理
     ***********************************************************/
    protected override void ProcessUpdate()
    {
        MissionController mcInstance = MissionController.Instance;
        EnemyCommonData userObj = User as EnemyCommonData;
        // Read once per update and shared by the look logic, the forced transition and the WaitEnd
        // check, so all three agree within one update.
        bool isCurrentAnimation = userObj.IsCurrentAnimation(AnimationId);
        if (isCurrentAnimation)
        {
            // Tracking runs up to frame 27 and is frozen from then on, three frames before the hit
            // check at frame 30.
            if (!userObj.IsPassedCurrentAnimationFrame(27))
            {
                IsTargetLook = true;
            }
            else
            {
                IsTargetLook = false;
            }
        }

        // If the animation ends or is replaced before frame 30, the state jumps straight to
        // WaitEnd, the Attack case never runs, and no damage is dealt. WaitEnd then calls
        // SetProcessEnd in this same update.
        if (!isCurrentAnimation)
        {
            //戻るアニメーション終了時は遷移する
            ProcessState = (int)State.WaitEnd;
            IsTargetLook = false;
        }

        switch ((State)ProcessState)
        {
            case State.Attack:
                // Fires on the first update past frame 30; moving to WaitEnd at the end of the
                // block keeps the effect and damage from repeating.
                if (userObj.IsPassedCurrentAnimationFrame(30))
                {
                    //30/30
                    if (groundEffectPrefab != null)
                    {
                        groundEffectObject = Utility.Instantiate(mcInstance.transform.parent.gameObject, groundEffectPrefab);
                        groundEffectObject.transform.position = GetRandomPos(Target.abilityHitEffectRoot, 0.3f);
                    }

                    //リーチが足りない
                    Vector3 position = Target.Position - userObj.transformWeapon.position;
                    // Dropping the height makes reach purely horizontal. For example, an offset of
                    // (0.6, 2.0, 0.6) becomes (0.6, 0, 0.6), magnitude about 0.85, which is under
                    // 1.0 and hits.
                    position.y = 0f;
                    float distance = position.magnitude;
                    if (distance < (1.0f))
                    {
                        //ダメージの発生
                        EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));

                        SoundUtility.PlaySE(userObj.gameObject, "COMBAT_M_SOUHEIMALOW_01_JUMPATTACK_HIT_01");
                    }

                    // Set whether or not the target was in reach, so a miss is final and is not
                    // re-checked on later frames.
                    ProcessState = (int)State.WaitEnd;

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

    /// <summary>
    /// Attack holds until the hit frame; WaitEnd holds until the animation stops.
    /// </summary>
    internal enum State
    {
        Attack,
        WaitEnd,
    }
}
