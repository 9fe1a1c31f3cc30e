/*
 * Configures nine single-target debuff spells on AbilityEffect_ProcessMagicDebuff. Each Setup
 * differs only in BattleDebuffType and sound key, with 0.2 s before the debuff and 0.3 s after.
 * None sets debuffEffectTarget or overrides LoadResources, so both come from what the class
 * inherits.
 */
using UnityEngine;

class AbilityEffect_6114 : AbilityEffect_ProcessMagicDebuff
{
    /// <summary>
    /// Burn on the single Target. To add another debuff with the same timing, copy this block and
    /// change only debuffType and shotSE.
    /// </summary>
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffType = BattleDebuffType.Burn;
        shotSE = "COMBAT_BURN";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }
}

class AbilityEffect_6115 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffType = BattleDebuffType.Frost;
        shotSE = "COMBAT_FROST";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }
}

class AbilityEffect_6116 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffType = BattleDebuffType.Bio;
        shotSE = "COMBAT_BIO";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }
}

class AbilityEffect_6117 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        // Dia uses the same Target type and timing as the rest of this file.
        targetType = TargetType.Target;
        debuffType = BattleDebuffType.Dia;
        shotSE = "COMBAT_DIA";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }
}

class AbilityEffect_6118 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffType = BattleDebuffType.Transfixion;
        shotSE = "COMBAT_TRANSFIXION";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }
}

class AbilityEffect_6119 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffType = BattleDebuffType.Scission;
        shotSE = "COMBAT_SCISSION";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }
}

class AbilityEffect_6120 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffType = BattleDebuffType.Impulsion;
        shotSE = "COMBAT_IMPULSION";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }
}
/// <summary>
/// Shock and Choke (6203, 6204) repeat the 6114 pattern exactly, down to the 0.2 s and 0.3 s waits.
/// </summary>
class AbilityEffect_6203 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffType = BattleDebuffType.Shock;
        shotSE = "COMBAT_SHOCK";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }
}

class AbilityEffect_6204 : AbilityEffect_ProcessMagicDebuff
{
    protected override void Setup()
    {
        targetType = TargetType.Target;
        debuffType = BattleDebuffType.Choke;
        shotSE = "COMBAT_CHOKE";
        debuffStartWaitTime = 0.2f;
        debuffAfterEndWaitTime = 0.3f;
    }
}
