/*
 * Sets up a female avatar wielding a spear and gives it spear attack sounds. Initialization finds
 * its attach points by joint name on the avatar controller, or uses its own transform for every
 * one when there is no controller. Attacking and damage handling are inherited. The per-frame
 * animation override only clears the root flag after a breaking attack.
 */
using UnityEngine;

internal class Female_Spear : PlayerCharacterOnMission
{
    internal override void InitializeCharacter()
    {
        // With no avatar controller, every attach point below falls back to this object's own
        // transform.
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
        // The melee weapon effect attaches at weapon_effect1, where the sword avatar uses
        // weapon_effect2.
        meleeWeaponEffectRoot = ((!avatarController) ? base.transform : avatarController.GetJoint("weapon_effect1"));
        attribute.weaponCategory = WeaponCategory.Spear;
        // The spear avatar's ability frame is 13, later than the gun's 11 and the sword's 8.
        invokeAbilityFrame = 13;
        base.InitializeCharacter();
    }

    internal override void PlayAttackSE()
    {
        // The random number 1 to 3 picks matching swish and hit sounds, such as SPEAR_SWISH_03
        // with SPEAR_HIT_03.
        int num = UnityEngine.Random.Range(1, 4);
        string seName = "SPEAR_SWISH_0" + num;
        normalAttackHitSE = "SPEAR_HIT_0" + num;
        SoundUtility.PlaySE(base.gameObject, seName);
    }

    internal override void AnimationController()
    {
        base.AnimationController();
        // Clears outFromRoot once the breaking attack has ended; no root motion is applied in this
        // class.
        if (!IsCurrentAnimation(Animation.BreakingAttack) && outFromRoot)
        {
            outFromRoot = false;
        }
        prevPos = newPos;
    }
}
