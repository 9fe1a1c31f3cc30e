/*
 * Configures buff spells on AbilityEffect_ProcessMagicBuff by overriding Setup and a LoadResources
 * that loads nothing. Each Setup picks Self or All, the body point for the visual, the
 * BattleBuffType and a sound key. All eleven classes use a 0.0 s start wait and a 0.8 s wait after
 * the buff. 5001, 5005, 5009 and 5013 target Self; the rest target All.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class AbilityEffect_5001 : AbilityEffect_ProcessMagicBuff
{
    /// <summary>
    /// Haste on the caster only. 5002 is the same buff with TargetType.All and its own sound key.
    /// </summary>
    protected override void Setup()
    {
        targetType = TargetType.Self;
        buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        buffType = BattleBuffType.Haste;
        shotSE = "COMBAT_HASTE";
        buffStartWaitTime = 0.0f;
        buffAfterEndWaitTime = 0.8f;
    }

    /// <summary>
    /// Nothing is loaded; the single yield ends the coroutine at once, the same as in every class
    /// here.
    /// </summary>
    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_5002 : AbilityEffect_ProcessMagicBuff
{
    protected override void Setup()
    {
        targetType = TargetType.All;
        buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        buffType = BattleBuffType.Haste;
        shotSE = "COMBAT_HASTEGA";
        buffStartWaitTime = 0.0f;
        buffAfterEndWaitTime = 0.8f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_5005 : AbilityEffect_ProcessMagicBuff
{
    /// <summary>
    /// Protect has one Self form here and two All forms, 5007 and 5008.
    /// </summary>
    protected override void Setup()
    {
        targetType = TargetType.Self;
        buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        buffType = BattleBuffType.Protect;
        shotSE = "COMBAT_PROTECT_HIT_01";
        buffStartWaitTime = 0.0f;
        buffAfterEndWaitTime = 0.8f;
    }
    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_5007 : AbilityEffect_ProcessMagicBuff
{
    protected override void Setup()
    {
        targetType = TargetType.All;
        buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        buffType = BattleBuffType.Protect;
        shotSE = "COMBAT_PROTECTRA";
        buffStartWaitTime = 0.0f;
        buffAfterEndWaitTime = 0.8f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_5008 : AbilityEffect_ProcessMagicBuff
{
    protected override void Setup()
    {
        // Identical to 5007 except for the sound key.
        targetType = TargetType.All;
        buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        buffType = BattleBuffType.Protect;
        shotSE = "COMBAT_PROTECTGA";
        buffStartWaitTime = 0.0f;
        buffAfterEndWaitTime = 0.8f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_5009 : AbilityEffect_ProcessMagicBuff
{
    protected override void Setup()
    {
        // Shell on the caster only, paired with 5011, its All form with a different sound key.
        targetType = TargetType.Self;
        buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        buffType = BattleBuffType.Shell;
        shotSE = "COMBAT_SHELL";
        buffStartWaitTime = 0.0f;
        buffAfterEndWaitTime = 0.8f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_5011 : AbilityEffect_ProcessMagicBuff
{
    protected override void Setup()
    {
        targetType = TargetType.All;
        buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        buffType = BattleBuffType.Shell;
        shotSE = "COMBAT_SHELLRA";
        buffStartWaitTime = 0.0f;
        buffAfterEndWaitTime = 0.8f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_5013 : AbilityEffect_ProcessMagicBuff
{
    protected override void Setup()
    {
        targetType = TargetType.Self;
        // The only class here whose visual is anchored at Root rather than Hip.
        buffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
        buffType = BattleBuffType.Blink;
        shotSE = "COMBAT_BLINK_LV1";
        buffStartWaitTime = 0.0f;
        buffAfterEndWaitTime = 0.8f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_5101 : AbilityEffect_ProcessMagicBuff
{
    /// <summary>
    /// The three elemental buffs (5101 to 5103) share every value except buffType and the sound
    /// key, and each applies to All.
    /// </summary>
    protected override void Setup()
    {
        targetType = TargetType.All;
        buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        buffType = BattleBuffType.Barfire;
        shotSE = "COMBAT_BAFIRE";
        buffStartWaitTime = 0.0f;
        buffAfterEndWaitTime = 0.8f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_5102 : AbilityEffect_ProcessMagicBuff
{
    protected override void Setup()
    {
        targetType = TargetType.All;
        buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        buffType = BattleBuffType.Barblizzard;
        shotSE = "COMBAT_BABRIZARD";
        buffStartWaitTime = 0.0f;
        buffAfterEndWaitTime = 0.8f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}

class AbilityEffect_5103 : AbilityEffect_ProcessMagicBuff
{
    protected override void Setup()
    {
        targetType = TargetType.All;
        buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
        buffType = BattleBuffType.Barthunder;
        shotSE = "COMBAT_BATHUNDER";
        buffStartWaitTime = 0.0f;
        buffAfterEndWaitTime = 0.8f;
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }
}
