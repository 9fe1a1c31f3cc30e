/*
 * Runs one gun-style shot ability as a state machine that advances once per frame. ProcessStart
 * forces the user's attack animation and enters Shot. ProcessUpdate waits for the animation
 * trigger, then spawns a muzzle effect and a MagicGunShot projectile. It then waits in HitWait
 * until the projectile reports a hit or is gone, and in WaitEnd until the animation has stopped.
 * The projectile's hit callback applies ranged physical damage and sets isProjectileHit, the flag
 * that HitWait polls. The three prefabs come from LoadResources and are instantiated in the Shot
 * step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
class AbilityEffect_2308 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// This animation is forced in ProcessStart and checked every frame. Its trigger 1 releases the
    /// shot, and once it stops playing WaitEnd can start counting.
    /// </summary>
    protected PlayerCharacterOnMission.Animation AnimationId = PlayerCharacterOnMission.Animation.BreakingAttack;

    /// <summary> „π„‚∫¯∑ŸÕ®„«„ﬂ√Èµ¢ </summary>
    protected float ActionTime = 0.25f;

    /// <summary>  È·∆òÊæ„‚∫Ø÷ÂæÔ∆£œ∆§Ó </summary>
    private GameObject shotEffectPrefab;

    /// <summary> ∆›™„ÔˆæÔ∆…¸ˆ¨÷ÂæÔ∆£œ∆§Ó </summary>
    private GameObject projectileEffectPrefab;

    /// <summary> æ¢ þ±≠÷ÂæÔ∆£œ∆§Ó </summary>
    private GameObject hitEffectPrefab;

    /// <summary> √Ë” ÊæÔ∆£œ∆§Ó </summary>
    private GameObject shotEffectObject;

    /// <summary> ∆›™„ÔˆæÔ∆…¸ˆ¨ </summary>
    private GameObject projectileEffectObject;

    /// <summary>  π”√ ”±È ”±„∆√œ•Û÷„∆”±∆ÿ“˘ÍÿÙ‡¯ 'true' </summary>
    private bool isShot;

    /// <summary> ∆›™„ÔˆæÔ∆…¸ˆ¨ÁÿŸ√«ÁÿÂÿÊı°”±∆ÿ“˘ÍÿÙ‡¯ 'true' </summary>
    private bool isProjectileHit;

    /// <summary> º•´ÊÙﬂ‚∆±„√„Æ∆ÿ」 </summary>
    private float waitElapsedTime;

    /// <summary>
    /// Kept as an int in ProcessState. It only moves forward, from Shot to HitWait to WaitEnd,
    /// except that the early abort jumps from Shot straight to WaitEnd.
    /// </summary>
    internal enum State
    {
        Shot,
        HitWait,
        WaitEnd,
    }

    /// <summary>
    /// Clears the three prefab references before the base class runs its own cleanup.
    /// </summary>
    internal override void OnDestroy()
    {
        shotEffectPrefab = null;
        projectileEffectPrefab = null;
        hitEffectPrefab = null;

        base.OnDestroy();
    }

    /// <summary>
    /// ‚∫· •»ﬂ €”ËŸ§Õ÷ÂæÔ∆£œ∆§Óº⁄‘˝”±√«,◊ÈÍÏô±¡†Ê„»Ï–
    /// </summary>
    protected override IEnumerator LoadResources()
    {
        // Each load is awaited before the next one starts, and each callback stores its result in
        // the matching prefab field.
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("MAGIC_GUN_MUZZLE_M", (res) => { shotEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("MAGIC_GUN_PROJECTILE_M", (res) => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("ELECTRIC_BIG_HIT", (res) => { hitEffectPrefab = res; }));

        yield return true;
    }

    /// <summary>
    /// ﬂ″–Êª◊·º´ÊÙﬂ‚æ ∆µÕÙ˘Ë¸º⁄‘˝
    /// </summary>
    protected override void ProcessStart()
    {
        PlayerCharacterOnMission user = User as PlayerCharacterOnMission;
        user.ResetAbilityFlagAll();
        user.PlayAnimationForce(AnimationId);

        // €ÈÍ”§ˆ¯Êæª∆›”±∆÷∆ÿ„Í”
        ProcessState = (int)State.Shot;

        // €ÈÍ”§ˆ¯Êæ◊ÈÍÏ¢’§ÅÆ¨Ù‘ΩôË¸ÚÂÉ–
        IsTargetLook = true;

        isShot = false;

        isProjectileHit = false;
    }

    /// <summary>
    /// ﬂ″–⁄‘˝º´ÊÙﬂ‚æ ∆µÕÙ˘Ë¸º⁄‘˝
    /// </summary>
    protected override void ProcessEnd()
    {
    }

    /// <summary>
    /// ﬂ″–’Á√¢«∏’Â º⁄‘˝º´ÊÙﬂ‚æ ∆µÕÙ˘Ë¸º⁄‘˝
    /// </summary>
    protected override void ProcessUpdate()
    {
        const bool on = true;
        // æ∆«Í„ÎœøÒÊÙﬁ§Æ¯ó˙}Èﬂ“
        PlayerCharacterOnMission user = User as PlayerCharacterOnMission;
        // Read once per frame, so the abort check and WaitEnd both see the same value within a
        // frame.
        bool isCurrentAnimation = (user.IsCurrentAnimation(AnimationId) == on);

        // The abort checks apply only before the shot. Once the projectile is out, the ability
        // keeps waiting for it even if the animation ends or Target becomes null. The switch runs
        // in the same frame, so an abort is handled by WaitEnd right away.
        if (isShot == false)
        {
            if (isCurrentAnimation == false ||
                user.IsDead() ||
                Target == null)
            {
                // ÷ÂæÔ∆£øÊæ‚∫ Ø∆›”±∆÷∆ÿ„ÍÅÿŸÍ⁄´‚Æ ÷∆…’Ÿ§’ÔÊÌŸÍ⁄´‚Æ ∆®’··«
                ProcessState = (int)State.WaitEnd;

                // ◊ÈÍÏô€„”∆£Ÿ˘°…œ´∆ÒÃÆ⁄»¥¨
                IsTargetLook = false;
            }
        }

        switch ((State)ProcessState)
        {
            case State.Shot:
                {
                    // The ability stays in Shot, doing nothing each frame, until the animation
                    // raises trigger 1.
                    if (user.IsAbilityTrigger((int)AnimationId, 1) == false)
                    {
                        break;
                    }

                    SoundUtility.PlaySE(User.gameObject, "COMBAT_STUNGRENADE");

                    var muzzle = user.muzzle;
                    shotEffectObject = Utility.Instantiate(muzzle.gameObject, shotEffectPrefab);
                    shotEffectObject.transform.rotation = user.Rotation;

                    // The projectile is given the user's parent rather than the muzzle. It starts
                    // 0.7 units along the muzzle's local forward axis, converted to world space;
                    // the local point (0,0,0.7) becomes a world position that depends on the
                    // muzzle's pose.
                    var mParent = User.transform.parent.gameObject;
                    projectileEffectObject = Utility.Instantiate(mParent, projectileEffectPrefab,
                        muzzle.TransformPoint(Vector3.forward * 0.7f), Quaternion.identity);
                    projectileEffectObject.transform.rotation = user.Rotation;

                    var shot = projectileEffectObject.GetComponent<MagicGunShot>();
                    shot.targetTransform = AbilityEffect.GetEffectTargetPos(Target, AbilityEffect.VisualEffectTarget.Chest);
                    shot.attacker = User.attribute;
                    shot.target = Target.attribute;
                    shot.ability = ability;
                    shot.hitEffect = hitEffectPrefab;
                    // Runs when the projectile reports a hit. It damages enemies in range of the
                    // projectile's position at that moment, then sets the flag that HitWait polls.
                    shot.callBackEffect = () =>
                    {
                        SoundUtility.PlaySE(Target.gameObject, "COMBAT_STUNGRENADE_HIT");

                        AbilityEffect.EffectParam param = new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.EnemyRange);
                        param.effectPos = shot.transform.position;
                        EffectOnTarget(param);

                        isProjectileHit = true;
                    };

                    shot.Launch();

                    // From here on, the abort checks at the top of ProcessUpdate are skipped for
                    // the rest of the ability.
                    isShot = true;

                    IsTargetLook = false;

                    ProcessState = (int)State.HitWait;
                }
                break;

            case State.HitWait:
                {
                    // Unity's overloaded null check is also true for a destroyed projectile. So a
                    // shot that vanishes without hitting still moves on to WaitEnd.
                    if (isProjectileHit || projectileEffectObject == null)
                    {
                        ProcessState = (int)State.WaitEnd;
                    }
                }
                break;

            case State.WaitEnd:
                {
                    IsTargetLook = false;

                    // Time is counted only on frames where the animation is no longer current. At
                    // 60 fps (about 0.0167 s per frame), the 0.1 s total is reached after roughly
                    // six such frames.
                    if (isCurrentAnimation == false)
                    {
                        waitElapsedTime += Time.deltaTime;
                        if (waitElapsedTime >= 0.1f)
                        {
                            SetProcessEnd();
                        }
                    }
                }
                break;
        }
    }
}
