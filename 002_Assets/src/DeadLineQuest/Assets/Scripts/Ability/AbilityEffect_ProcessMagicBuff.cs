/*
 * Plays a buff spell as a two-state machine run through the base class's ProcessStart and
 * ProcessUpdate. A subclass fills the protected prefab, sound, timing and buff fields in Setup,
 * which ProcessStart calls before entering MagicBuff. After buffStartWaitTime the update spawns
 * the hand and root effects, plays the cast sound and passes one BuffAttach EffectParam to
 * EffectOnTarget. It then waits buffAfterEndWaitTime in WaitEnd before SetProcessEnd. The effect
 * objects it creates are destroyed in ReleaseResources, and SetAbilityControllerResult decides
 * whether the ability controller is marked Resulted.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_ProcessMagicBuff : AbilityEffect_ProcessBase
{
    /// <summary>
    /// Self buffs only the user; All maps to EffectTargetType.CompanyAll, the user's side.
    /// </summary>
    internal enum TargetType
    {
        Self,
        All
    };

    internal enum State
    {
        MagicBuff,
        WaitEnd,
    }

    // プレハブ指定
    // エフェクトリソース

    protected TargetType targetType;
    /// <summary>
    /// Body point where each buffed target's effect is attached; Hip unless Setup changes it.
    /// </summary>
    protected AbilityEffect.VisualEffectTarget buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
    protected GameObject handEffectPrefab;
    protected GameObject rootEffectPrefab;
    protected string shotSE;
    protected GameObject buffEffectPrefab;
    /// <summary>
    /// Stays None unless Setup assigns a type; SetAbilityControllerResult also reads it to decide
    /// whether the controller status is updated.
    /// </summary>
    protected BattleBuffType buffType = BattleBuffType.None;
    protected float buffStartWaitTime;
    protected float buffAfterEndWaitTime;
    protected string buffAttachSE;

    /// <summary>
    /// Live instances created in MagicBuff; they stay null until then, which is why
    /// ReleaseResources checks them before destroying.
    /// </summary>
    protected GameObject handEffectObject;
    protected GameObject rootEffectObject;

    /// <summary>
    /// Hook for subclasses to assign the protected fields; it runs at the start of ProcessStart, so
    /// its values are in place before the first update.
    /// </summary>
    protected virtual void Setup()
    {
    }

    /// <summary>
    /// Drops only the prefab references; instantiated effect objects are destroyed in
    /// ReleaseResources instead.
    /// </summary>
    internal override void OnDestroy()
    {
        handEffectPrefab = null;
        rootEffectPrefab = null;
        buffEffectPrefab = null;
        
        base.OnDestroy();
    }

    /// <summary>
    /// Nothing to load here; prefabs arrive through the fields set in Setup.
    /// </summary>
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

        if (rootEffectObject != null)
        {
            Object.Destroy(rootEffectObject);
        }
    }

    protected override void ProcessStart()
    {
        this.Setup();

        this.ProcessState = (int)State.MagicBuff;
        IsTargetLook = true;
    }

    protected override void ProcessEnd()
    {
    }

    protected override void ProcessUpdate()
    {
        // A dead user is forced to WaitEnd before the switch, so in the same update no effect,
        // sound or buff is applied.
        if (User.IsDead())
        {
            this.ProcessState = (int)State.WaitEnd;
        }

        switch ((State)ProcessState)
        {
            case State.MagicBuff:
                // Runs once: the block ends by switching to WaitEnd, so later updates never
                // re-enter it.
                if (ProcessStateElapsedTime >= this.buffStartWaitTime)
                {
                    if (this.handEffectPrefab != null)
                    {
                        // The hand effect is parented to the user's magic launcher, while the root
                        // effect below is parented to the user's own transform.
                        Transform parent = this.User.attackMagicLauncher;
                        this.handEffectObject = Utility.Instantiate(parent.gameObject, this.handEffectPrefab, Vector3.zero, Quaternion.identity);
                    }

                    if (this.rootEffectPrefab != null)
                    {
                        Transform parent = this.User.transform;
                        this.rootEffectObject = Utility.Instantiate(parent.gameObject, this.rootEffectPrefab, Vector3.zero, Quaternion.identity);
                    }

                    // SE
                    if (!string.IsNullOrEmpty(shotSE))
                    {
                        SoundUtility.PlaySE(this.User.gameObject, shotSE);
                    }

                    AbilityEffect.EffectParam effectParam = null;
                    // Any targetType other than Self, which here means All, takes the CompanyAll
                    // branch.
                    if (this.targetType == TargetType.Self)
                    {
                        effectParam = new AbilityEffect.EffectParam(
                            AbilityEffect.EffectType.None,
                            AbilityEffect.SubEffectType.BuffAttach,
                            AbilityEffect.EffectTargetType.Self,
                            buffType);
                    }
                    else
                    {
                        effectParam = new AbilityEffect.EffectParam(
                            AbilityEffect.EffectType.None,
                            AbilityEffect.SubEffectType.BuffAttach,
                            AbilityEffect.EffectTargetType.CompanyAll,
                            buffType);
                    }
                    // The per-target effect prefab, attach point and sound travel inside the param
                    // so EffectOnTarget can apply them to each buffed character.
                    effectParam.SetupTargetEffect(this.buffEffectPrefab, buffEffectTarget, buffAttachSE);
                    this.EffectOnTarget(effectParam);

                    this.ProcessState = (int)State.WaitEnd;
                }
                break;

            case State.WaitEnd:
                IsTargetLook = false;
                if (ProcessStateElapsedTime >= this.buffAfterEndWaitTime)
                {
                    this.SetProcessEnd();
                }
                break;
        }
    }

    /// <summary>
    /// With an ability controller present, marks it Resulted unless buffType is one of the ten raid
    /// job types listed (five jobs, each also with a FromAnotherPlayer variant); a null controller
    /// or one of those types leaves the status unchanged.
    /// </summary>
    protected override void SetAbilityControllerResult()
    {
        // マスポ計算コマンドからスキルを使用した場合はステータスを更新しない
        if (abilityController != null &&
            buffType != BattleBuffType.RaidJobCover &&
            buffType != BattleBuffType.RaidJobManafont &&
            buffType != BattleBuffType.RaidJobPray &&
            buffType != BattleBuffType.RaidJobBerserker &&
            buffType != BattleBuffType.RaidJobMagicSword &&
            buffType != BattleBuffType.RaidJobCover_FromAnotherPlayer &&
            buffType != BattleBuffType.RaidJobManafont_FromAnotherPlayer &&
            buffType != BattleBuffType.RaidJobPray_FromAnotherPlayer &&
            buffType != BattleBuffType.RaidJobBerserker_FromAnotherPlayer &&
            buffType != BattleBuffType.RaidJobMagicSword_FromAnotherPlayer)
        {
            abilityController.status = AbilityController.AbilityStatus.Resulted;
        }
    }
}
