/*
 * Plays a debuff spell with the same two-state flow as the buff process. Setup fills the fields,
 * then after debuffStartWaitTime the update spawns the hand effect, plays the cast sound and sends
 * one EffectParam carrying debuffType to EffectOnTarget. Target applies it to the current Target
 * only, while Range applies it to enemies in range around the Target's position. WaitEnd then
 * holds for debuffAfterEndWaitTime before SetProcessEnd.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 魔法系弱体.
/// </summary>
internal class AbilityEffect_ProcessMagicDebuff : AbilityEffect_ProcessBase
{
    /// <summary>
    /// Chooses between the single current target and an area of enemies centred on it.
    /// </summary>
    internal enum TargetType
    {
        Target,
        Range,    // 射程範囲に指定
    };

    internal enum State
    {
        MagicDebuff,
        WaitEnd,
    }

    // プレハブ指定
    // エフェクトリソース

    protected TargetType targetType;
    protected AbilityEffect.VisualEffectTarget debuffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
    protected GameObject handEffectPrefab;
    protected string shotSE;
    protected GameObject debuffEffectPrefab;
    protected BattleDebuffType debuffType = BattleDebuffType.None;
    protected float debuffStartWaitTime;
    protected float debuffAfterEndWaitTime;
    protected string debuffAttachSE;

    /// <summary>
    /// Only the hand effect is instantiated by this class, so it is the only object
    /// ReleaseResources destroys.
    /// </summary>
    protected GameObject handEffectObject;

    /// <summary>
    /// Subclass hook run first in ProcessStart to assign prefabs, sounds, timings and debuffType
    /// before the state machine starts.
    /// </summary>
    protected virtual void Setup()
    {
    }

    internal override void OnDestroy()
    {
        handEffectPrefab = null;
        debuffEffectPrefab = null;
        
        base.OnDestroy();
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }

    protected override void ReleaseResources()
    {
        if (handEffectObject != null)
        {
            Object.Destroy(handEffectObject);
        }
    }

    protected override void ProcessStart()
    {
        this.Setup();

        this.ProcessState = (int)State.MagicDebuff;
        IsTargetLook = true;
    }

    protected override void ProcessEnd()
    {
    }

    protected override void ProcessUpdate()
    {
        // A dead user jumps to WaitEnd in this update, skipping the debuff entirely.
        if (User.IsDead())
        {
            this.ProcessState = (int)State.WaitEnd;
        }

        switch ((State)ProcessState)
        {
            case State.MagicDebuff:
                // Runs once, then leaves for WaitEnd at the end of the block.
                if (ProcessStateElapsedTime >= this.debuffStartWaitTime)
                {
                    if (this.handEffectPrefab != null)
                    {
                        Transform parent = this.User.attackMagicLauncher;
                        this.handEffectObject = Utility.Instantiate(parent.gameObject, this.handEffectPrefab, Vector3.zero, Quaternion.identity);
                    }

                    // SE
                    if (!string.IsNullOrEmpty(shotSE))
                    {
                        SoundUtility.PlaySE(this.User.gameObject, shotSE);
                    }

                    AbilityEffect.EffectParam effectParam = null;
                    // Range is the only other value, so every non-Target type takes the EnemyRange
                    // branch.
                    if (this.targetType == TargetType.Target)
                    {
                        effectParam = new AbilityEffect.EffectParam(
                            AbilityEffect.EffectType.None,
                            AbilityEffect.SubEffectType.BuffAttach,
                            AbilityEffect.EffectTargetType.Target,
                            debuffType);
                    }
                    else
                    {
                        effectParam = new AbilityEffect.EffectParam(
                            AbilityEffect.EffectType.None,
                            AbilityEffect.SubEffectType.BuffAttach,
                            AbilityEffect.EffectTargetType.EnemyRange,
                            debuffType);
                        // The area centre is the Target's position copied at the moment of
                        // casting, so the Vector3 does not follow the target afterwards.
                        effectParam.effectPos = this.Target.Position;
                    }
                    // The attach effect, attach point and sound ride in the param so each debuffed
                    // character receives them.
                    effectParam.SetupTargetEffect(this.debuffEffectPrefab, debuffEffectTarget, debuffAttachSE);
                    this.EffectOnTarget(effectParam);

                    this.ProcessState = (int)State.WaitEnd;
                }
                break;

            case State.WaitEnd:
                IsTargetLook = false;
                if (ProcessStateElapsedTime >= this.debuffAfterEndWaitTime)
                {
                    this.SetProcessEnd();
                }
                break;
        }
    }
}
