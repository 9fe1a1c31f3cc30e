/*
 * Drives one ranged party member in a mission, set up with full HP, a buff and the magical-gun
 * weapon category. An auto attack, unless paralysis takes it, starts the Shot coroutine and
 * requests the attack animation together. Shot waits a full second, plays a fixed sound, spawns
 * the muzzle flash and projectile at the muzzle and launches the projectile at the current target.
 * The per-frame animation code handles running movement and breaking-attack root motion.
 */
using System.Collections;
using UnityEngine;

internal class DeuceOnMission : PlayerCharacterOnMission
{
    /// <summary>
    /// Resolved under Mission/System/AbilityEffect/ in Shot; the projectile prefab needs a
    /// MagicGunShot component.
    /// </summary>
    [SerializeField]
    internal string muzzleFlashPrefabName;

    [SerializeField]
    internal string projectilePrefabName;

    internal override void InitializeCharacter()
    {
        modelType = PlayerCharacterOnMission.ModelType.Deuce;
        attribute.HP = attribute.HP_MAX;
        AttachBuff(BattleBuffType.Ace_FastCast, 100, 0f);
        hasRangedWeapon = true;
        attribute.weaponCategory = WeaponCategory.MagicalGun;
        base.InitializeCharacter();
    }

    internal override void PlayAttackSE()
    {
        // Unlike the pistol classes, this does not set normalAttackHitSE, so the hit sound keeps
        // whatever value it had before.
        SoundUtility.PlaySE(base.gameObject, "EVENT_DEUCE_1");
    }

    internal override void AutoAttacking()
    {
        timeAfterLastAttack = 0f;
        if (IsEnableDebuff(BattleDebuffType.Paralyze))
        {
            Paralyze paralyze = GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
            // If paralysis takes the attack, the method returns without firing or animating; the
            // timer is already reset.
            if (paralyze.IsTemporarilyParalyze(true))
            {
                paralyze.TemporarilyParalyze();
                return;
            }
        }
        StartCoroutine(Shot());
        AttackAnimation();
    }

    internal override void AttackAnimation()
    {
        RequestPlayAnimation(Animation.NormalAttack);
    }

    internal override IEnumerator Shot()
    {
        // This one-second pause-bound wait delays the sound and projectile well behind the
        // animation request made in AutoAttacking.
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(1f));
        PlayAttackSE();
        GameObject obj = Utility.Instantiate(base.transform.parent.gameObject, Resources.Load("Mission/System/AbilityEffect/" + muzzleFlashPrefabName) as GameObject, muzzle.position, Quaternion.identity);
        obj.transform.rotation = Rotation;
        GameObject obj2 = Utility.Instantiate(base.transform.parent.gameObject, Resources.Load("Mission/System/AbilityEffect/" + projectilePrefabName) as GameObject, muzzle.position, Quaternion.identity);
        obj2.transform.rotation = Rotation;
        // The target is checked only after the wait; if it is gone the projectile is destroyed but
        // the muzzle flash remains.
        if (!(targetEnemy == null))
        {
            MagicGunShot component = obj2.GetComponent<MagicGunShot>();
            component.targetTransform = targetEnemy.targetPivot;
            component.attacker = attribute;
            component.target = targetEnemy.attribute;
            component.hitEffect = meleeHitEffectPrefab;
            // Launch runs after target, attacker and hit effect are set, so the projectile starts
            // with all of them.
            component.Launch();
            yield return true;
        }
        else
        {
            UnityEngine.Object.Destroy(obj2);
        }
    }

    internal override void AnimationController()
    {
        base.AnimationController();
        if (IsCurrentAnimation(Animation.Run) && IsFriend() && !MissionController.Instance.raidMission)
        {
            Move(base.transform.forward, attribute.GetMoveSpeed() * Time.deltaTime * 0.8f);
        }
        if (IsCurrentAnimation(Animation.BreakingAttack))
        {
            // The model is offset by the negated pivot position so it stays visually in place
            // while the animation drives the pivot.
            newPos = animationPivot.localPosition;
            transformParent.localPosition = new Vector3(0f - newPos.x, 0f - newPos.y, 0f - newPos.z);
            outFromRoot = true;
            // The root follows the pivot only when it moves forward; for example, z going from 0.4
            // to 0.6 moves the root by that 0.2 step, and only while the target is more than 0.75
            // away.
            if (newPos.z > prevPos.z)
            {
                float distanceToTarget = GetDistanceToTarget();
                if (distanceToTarget > 0.75f)
                {
                    base.transform.position = base.transform.TransformPoint(newPos - prevPos);
                }
            }
        }
        else if (outFromRoot)
        {
            outFromRoot = false;
        }
        // Outside a breaking attack newPos is not refreshed, so this keeps the last pivot
        // position.
        prevPos = newPos;
    }

    internal override bool isPlayingNormalAttackAnimation()
    {
        // Counts the gun-shoot states as well as NormalAttack, so damage reactions are held off
        // through the whole shot.
        if (IsCurrentAnimation(Animation.NormalAttack) || IsCurrentAnimation(Animation.Gun_Shoot) || IsCurrentAnimation(Animation.Gun_Shoot_End))
        {
            return true;
        }
        return false;
    }

    internal override void Damaged()
    {
        if (!isPlayingNormalAttackAnimation())
        {
            base.Damaged();
        }
    }
}
