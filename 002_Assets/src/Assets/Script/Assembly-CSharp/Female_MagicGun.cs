/*
 * Sets up and runs a female avatar armed with a magical gun. Initialization looks up its attach
 * points by joint name on the avatar controller, or falls back to its own transform when there is
 * none, and marks it as ranged. An auto attack, unless paralysis takes it, only requests the
 * Gun_Shoot animation, so nothing here starts Shot. Shot spawns a muzzle flash and a projectile at
 * the muzzle after a short wait and launches the projectile at the target. isAiming reports the
 * aim loop state.
 */
using System.Collections;
using UnityEngine;

internal class Female_MagicGun : PlayerCharacterOnMission
{
    /// <summary>
    /// Shot loads both prefabs by appending these names to Mission/System/AbilityEffect/; the
    /// projectile prefab must carry MagicGunShot.
    /// </summary>
    [SerializeField]
    internal string muzzleFlashPrefabName;

    [SerializeField]
    internal string projectilePrefabName;

    internal override void InitializeCharacter()
    {
        hasRangedWeapon = true;
        // The Unity object test is false when avatarController is missing, so every point below
        // then becomes this object's own transform.
        transformParent = ((!avatarController) ? base.transform : avatarController.transform);
        animationPivot = ((!avatarController) ? base.transform : avatarController.transform.FindChild("Avatar/pivot"));
        transformHips = ((!avatarController) ? base.transform : avatarController.GetJoint("Hips"));
        damageEffectRoot = ((!avatarController) ? base.transform : avatarController.GetJoint("Spine1"));
        abilityHitEffectRoot = ((!avatarController) ? base.transform : avatarController.GetJoint("Spine1"));
        abilityHeadEffectRoot = ((!avatarController) ? base.transform : avatarController.GetJoint("Head"));
        targetPivot = ((!avatarController) ? base.transform : avatarController.GetJoint("Spine1"));
        attackMagicLauncher = ((!avatarController) ? base.transform : avatarController.GetJoint("LeftHand"));
        magicEffectRoot = ((!avatarController) ? base.transform : avatarController.GetJoint("Hips"));
        magicEffectHandL = ((!avatarController) ? base.transform : avatarController.GetJoint("LeftHand"));
        magicEffectHandR = ((!avatarController) ? base.transform : avatarController.GetJoint("RightHand"));
        magicEffectBody = ((!avatarController) ? base.transform : avatarController.GetJoint("Hips"));
        // The muzzle is the weapon_effect1 joint, so projectiles and muzzle flashes spawn at the
        // gun's effect point.
        muzzle = ((!avatarController) ? base.transform : avatarController.GetJoint("weapon_effect1"));
        attribute.weaponCategory = WeaponCategory.MagicalGun;
        // Ability frame 11 here, against 13 for the spear and 8 for the sword avatar.
        invokeAbilityFrame = 11;
        base.InitializeCharacter();
    }

    internal override void PlayAttackSE()
    {
        int num = UnityEngine.Random.Range(1, 4);
        string seName = "PISTOL_SHOT_0" + num;
        normalAttackHitSE = "PISTOL_HIT_0" + num;
        SoundUtility.PlaySE(base.gameObject, seName);
    }

    internal override void AutoAttacking()
    {
        timeAfterLastAttack = 0f;
        if (IsEnableDebuff(BattleDebuffType.Paralyze))
        {
            // When paralysis takes the attack, it returns before the animation request; the timer
            // has been reset either way.
            Paralyze paralyze = GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
            if (paralyze.IsTemporarilyParalyze(true))
            {
                paralyze.TemporarilyParalyze();
                return;
            }
        }
        // No Shot coroutine is started here, unlike the named gunner classes.
        AttackAnimation();
    }

    internal override void AttackAnimation()
    {
        RequestPlayAnimation(Animation.Gun_Shoot);
    }

    internal override IEnumerator Shot()
    {
        // The target is checked only after this pause-bound 0.2 s wait, so a target lost during it
        // cancels the projectile.
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
        PlayAttackSE();
        GameObject obj = Utility.Instantiate(base.transform.parent.gameObject, Resources.Load("Mission/System/AbilityEffect/" + muzzleFlashPrefabName) as GameObject, muzzle.position, Quaternion.identity);
        obj.transform.rotation = Rotation;
        GameObject obj2 = Utility.Instantiate(base.transform.parent.gameObject, Resources.Load("Mission/System/AbilityEffect/" + projectilePrefabName) as GameObject, muzzle.position, Quaternion.identity);
        obj2.transform.rotation = Rotation;
        if (!(targetEnemy == null))
        {
            MagicGunShot component = obj2.GetComponent<MagicGunShot>();
            component.targetTransform = targetEnemy.targetPivot;
            component.attacker = attribute;
            component.target = targetEnemy.attribute;
            component.hitEffect = meleeHitEffectPrefab;
            component.Launch();
            yield return true;
        }
        else
        {
            // Only the projectile is destroyed when no target remains; the muzzle flash already
            // spawned stays.
            UnityEngine.Object.Destroy(obj2);
        }
    }

    internal override void AnimationController()
    {
        base.AnimationController();
        // This override has no root-motion tracking: it only clears the root flag once a breaking
        // attack is over.
        if (!IsCurrentAnimation(Animation.BreakingAttack) && outFromRoot)
        {
            outFromRoot = false;
        }
        // newPos is not written here, so this copies whatever value it already holds.
        prevPos = newPos;
    }

    internal bool isAiming()
    {
        // True only during Gun_Aim_Loop; the shoot states count as not aiming.
        if (IsCurrentAnimation(Animation.Gun_Aim_Loop))
        {
            return true;
        }
        return false;
    }
}
