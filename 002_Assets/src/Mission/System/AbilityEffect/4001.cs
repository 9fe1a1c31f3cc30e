/*
 * Defines heal spells on AbilityEffect_ProcessMagicSimple. Each one loads a hand effect and a
 * spell effect, sets the base class's timing fields, and overrides ProcessEffectOnTarget to apply
 * Healing. 4001 targets only the user, while 4002, 4003 and 4007 target CompanyAll. 4002 and 4003
 * differ only in their hit sound, and 4007 loads the CURE_M spell prefab instead of CURE_S. In
 * each class the loaded spell prefab is set on the parameter at the chest, and the sound plays on
 * the user.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ±ﬁÑ°æÔÊ£Œ”Õ‚⁄´‡¯
/// </summary>
class AbilityEffect_4001 : AbilityEffect_ProcessMagicSimple
{
    /// <summary>
    /// The two prefab loads run one after the other. The timing fields are assigned only after both
    /// finish, so until then they keep their earlier values.
    /// </summary>
    protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "CURE_HAND", (res) => { handEffectPrefab = res; }));

        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "CURE_S", (res) => { magicEffectPrefab = res; }));


        // These three timing values are identical in all four heal classes.
        magicEffectStartWaitTime = 0.2f;
        effectOnTargetWaitTime = 0.0f;    // ÿº“”Õÿ‚∆Ì…÷ß›ÍÉ–∫∆¢Ù‚«„‘’„⁄ 
        endWaitTime = 1.2f;

        yield return true;
    }

    /// <summary>
    /// The spell prefab is attached to the parameter, at the chest, before EffectOnTarget is
    /// called. Target type Self limits the heal to the user, and the hit sound plays on the user
    /// afterwards.
    /// </summary>
    protected override void ProcessEffectOnTarget()
    {
        const AbilityEffect.EffectType eType = AbilityEffect.EffectType.Healing;
        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(eType,
            AbilityEffect.EffectTargetType.Self);
        effectParam.SetupTargetEffect(magicEffectPrefab, AbilityEffect.VisualEffectTarget.Chest);
        EffectOnTarget(effectParam);

        SoundUtility.PlaySE(User.gameObject, "COMBAT_CURE_HIT_01");
    }
}

/// <summary>
/// ±ﬁÑ°æÔÊ£Œ”Õ‚⁄´‡¯
/// </summary>
class AbilityEffect_4002 : AbilityEffect_ProcessMagicSimple
{
    protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "CURE_HAND", (res) => { handEffectPrefab = res; }));

        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "CURE_S", (res) => { magicEffectPrefab = res; }));


        magicEffectStartWaitTime = 0.2f;
        effectOnTargetWaitTime = 0.0f;    // ÿº“”Õÿ‚∆Ì…÷ß›ÍÉ–∫∆¢Ù‚«„‘’„⁄ 
        endWaitTime = 1.2f;

        yield return true;
    }

    /// <summary>
    /// Same flow as 4001, but the target type is CompanyAll.
    /// </summary>
    protected override void ProcessEffectOnTarget()
    {
        const AbilityEffect.EffectType eType = AbilityEffect.EffectType.Healing;
        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(eType,
            AbilityEffect.EffectTargetType.CompanyAll);
        effectParam.SetupTargetEffect(magicEffectPrefab, AbilityEffect.VisualEffectTarget.Chest);
        EffectOnTarget(effectParam);

        SoundUtility.PlaySE(User.gameObject, "COMBAT_CURA_HIT");
    }
}

/// <summary>
/// ±ﬁÑ°æÔÊ£Œ”Õ‚⁄´‡¯
/// </summary>
class AbilityEffect_4003 : AbilityEffect_ProcessMagicSimple
{
    protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "CURE_HAND", (res) => { handEffectPrefab = res; }));

        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "CURE_S", (res) => { magicEffectPrefab = res; }));


        magicEffectStartWaitTime = 0.2f;
        effectOnTargetWaitTime = 0.0f;    // ÿº“”Õÿ‚∆Ì…÷ß›ÍÉ–∫∆¢Ù‚«„‘’„⁄ 
        endWaitTime = 1.2f;

        yield return true;
    }

    /// <summary>
    /// Identical to 4002 apart from the sound key.
    /// </summary>
    protected override void ProcessEffectOnTarget()
    {
        const AbilityEffect.EffectType eType = AbilityEffect.EffectType.Healing;
        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(eType,
            AbilityEffect.EffectTargetType.CompanyAll);
        effectParam.SetupTargetEffect(magicEffectPrefab, AbilityEffect.VisualEffectTarget.Chest);
        EffectOnTarget(effectParam);

        SoundUtility.PlaySE(User.gameObject, "COMBAT_CUREGA_HIT_01");
    }
}

/// <summary>
/// ±ﬁÑ°æÔÊ£Œ”Õ‚⁄´‡¯
/// </summary>
class AbilityEffect_4007 : AbilityEffect_ProcessMagicSimple
{
    protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "CURE_HAND", (res) => { handEffectPrefab = res; }));

        // The only heal class here that loads CURE_M as its spell prefab; the hand prefab is
        // shared with the others.
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "CURE_M", (res) => { magicEffectPrefab = res; }));


        magicEffectStartWaitTime = 0.2f;
        effectOnTargetWaitTime = 0.0f;    // ÿº“”Õÿ‚∆Ì…÷ß›ÍÉ–∫∆¢Ù‚«„‘’„⁄ 
        endWaitTime = 1.2f;

        yield return true;
    }

    protected override void ProcessEffectOnTarget()
    {
        const AbilityEffect.EffectType eType = AbilityEffect.EffectType.Healing;
        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(eType,
            AbilityEffect.EffectTargetType.CompanyAll);
        effectParam.SetupTargetEffect(magicEffectPrefab, AbilityEffect.VisualEffectTarget.Chest);
        EffectOnTarget(effectParam);

        SoundUtility.PlaySE(User.gameObject, "COMBAT_CURAGA_HIT");
    }
}
