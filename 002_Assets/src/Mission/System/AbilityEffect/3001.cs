/*
 * Configures debuff abilities and two gravity abilities on shared base classes. Most classes here
 * derive from AbilityEffect_ProcessMagicDebuff and override only Setup, filling inherited fields:
 * single Target or Range, the body point for the visual, the BattleDebuffType, the sound key and
 * two wait times. The Target versions use 0.2 s before the debuff and 0.3 s after it; the Range
 * versions use 0.7 s after. The last two classes build a Gravity debuff parameter in an EffectOn
 * override instead: 3101 centers it on a hit position and 3102 on the user.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class AbilityEffect_3001 : AbilityEffect_ProcessMagicDebuff
{
    /// <summary>
    /// A single-target Slow with its visual at the hip. These assignments are what tell one debuff
    /// class from another; nothing else differs in the Setup bodies here.
    /// </summary>
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        debuffType = BattleDebuffType.Slow;
        shotSE = "COMBAT_SLOW";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }

    /// <summary>
    /// Loads nothing and finishes on the first yield, as every other LoadResources override in the
    /// debuff classes of this file does.
    /// </summary>
    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3002 : AbilityEffect_ProcessMagicDebuff
{
    /// <summary>
    /// The Range counterpart of 3001, using the same Slow debuff. It waits only 0.1 s before
    /// applying and 0.7 s afterwards.
    /// </summary>
    protected override void Setup()
    {
        targetType = TargetType.Range;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        debuffType = BattleDebuffType.Slow;
        shotSE = "COMBAT_SLOWGA";
        debuffStartWaitTime = 0.1f;
        debuffAfterEndWaitTime = 0.7f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3003 : AbilityEffect_ProcessMagicDebuff
{
    /// <summary>
    /// Identical to 3002 except that the start wait is 0.2 s, the value every other debuff class
    /// here uses.
    /// </summary>
    protected override void Setup()
    {
        targetType = TargetType.Range;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        debuffType = BattleDebuffType.Slow;
        shotSE = "COMBAT_SLOWGA";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.7f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3005 : AbilityEffect_ProcessMagicDebuff
{
    /// <summary>
    /// Bind (3005 and 3006) uses the Root visual target instead of Hip.
    /// </summary>
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
        debuffType = BattleDebuffType.Bind;
        shotSE = "COMBAT_BIND";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3006 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Range;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
        debuffType = BattleDebuffType.Bind;
        shotSE = "COMBAT_BINDGA";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.7f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3008 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        // Blind (3008, 3009) and Sleep (3011, 3012) attach their visuals at Head.
        targetType = TargetType.Target;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Head;
        debuffType = BattleDebuffType.Blind;
        shotSE = "COMBAT_BLIND";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }
    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3009 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Range;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Head;
        debuffType = BattleDebuffType.Blind;
        shotSE = "COMBAT_BLINDGA";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.7f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3011 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Head;
        debuffType = BattleDebuffType.Sleep;
        shotSE = "COMBAT_SLEEP";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3012 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Range;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Head;
        debuffType = BattleDebuffType.Sleep;
        shotSE = "COMBAT_SLEEPGA";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.7f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}
class AbilityEffect_3014 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        // Silence follows the same pattern as Bind: Root visual target, with a Target form here
        // and a Range form in 3015.
        targetType = TargetType.Target;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
        debuffType = BattleDebuffType.Silence;
        shotSE = "COMBAT_SILENCE";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3015 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Range;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
        debuffType = BattleDebuffType.Silence;
        shotSE = "COMBAT_SILECE_LV2";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.7f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3017 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        // Paralyze uses the Root visual target too, paired with the Range form in 3018.
        targetType = TargetType.Target;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
        debuffType = BattleDebuffType.Paralyze;
        shotSE = "COMBAT_PARALYZE";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3018 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Range;
        debuffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
        debuffType = BattleDebuffType.Paralyze;
        shotSE = "COMBAT_PARALYGA";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.7f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_3020 : AbilityEffect_ProcessMagicDebuff
{
    /// <summary>
    /// Neither Poison class sets debuffEffectTarget or overrides LoadResources, so both keep the
    /// values and behaviour they inherit.
    /// </summary>
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffType = BattleDebuffType.Poison;
        shotSE = "COMBAT_POISON";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }
}

class AbilityEffect_3021 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Range;
        debuffType = BattleDebuffType.Poison;
        shotSE = "COMBAT_POISOGA";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.7f;
    }
}

class AbilityEffect_3101 : AbilityEffect_ProcessMagicROK
{
    /// <summary>
    /// Both prefabs are loaded synchronously before the first yield. If an asset is missing or is
    /// not a GameObject, the as cast leaves that field null. The shot sound, a 0.10 s shot wait and
    /// a zero vertical target offset are also set here.
    /// </summary>
    protected override IEnumerator LoadResources()
    {
        projectileEffectPrefab = Resources.Load("Mission/System/AbilityEffect/gravitybom/ac_gravity_rok") as GameObject;
        hitEffectPrefab = Resources.Load("Mission/System/AbilityEffect/gravitybom/ac_gravitybom") as GameObject;
        shotSE = "COMBAT_DARKFORCE_ROK";
        hitSE = string.Empty; // hitEffectÇ≈éwíË
        shotWaitTime = 0.10f;
        targetPosOffsetY = 0.0f;

        yield return true;
    }

    /// <summary>
    /// Deals no direct damage, since the type is EffectType.None. The BuffAttach sub-effect carries
    /// the Gravity debuff to enemies in range, centered on the hitPos passed in.
    /// </summary>
    protected override void EffectOn(Vector3 hitPos)
    {
        const AbilityEffect.SubEffectType sub = AbilityEffect.SubEffectType.BuffAttach;
        AbilityEffect.EffectParam param = new AbilityEffect.EffectParam(AbilityEffect.EffectType.None, sub, 
            AbilityEffect.EffectTargetType.EnemyRange, BattleDebuffType.Gravity);
        param.effectPos = hitPos;
        EffectOnTarget(param);
    }
}

class AbilityEffect_3102 : AbilityEffect_ProcessMagicBOM
{
    /// <summary>
    /// Sets only the shot sound, using the same key as 3101, and loads no prefabs.
    /// </summary>
    protected override IEnumerator LoadResources()
    {
        shotSE = "COMBAT_DARKFORCE_ROK";
        yield return true;
    }

    /// <summary>
    /// Builds the same Gravity parameter as 3101, but effectPos is the user's position at call time
    /// rather than a hit point.
    /// </summary>
    protected override void EffectOn()
    {
        const AbilityEffect.SubEffectType sub = AbilityEffect.SubEffectType.BuffAttach;
        AbilityEffect.EffectParam param = new AbilityEffect.EffectParam(AbilityEffect.EffectType.None, sub,
            AbilityEffect.EffectTargetType.EnemyRange, BattleDebuffType.Gravity);
        param.effectPos = User.Position;
        EffectOnTarget(param);
    }
}
