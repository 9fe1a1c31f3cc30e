/*
 * Drives one party member that deals hit damage directly rather than firing a projectile.
 * Initialization gives it full HP and a buff. Each auto attack, unless paralysis takes it,
 * requests the attack animation and applies melee damage to the current target in the same call.
 * Its per-frame animation handling pushes it forward while it runs and turns a breaking attack's
 * pivot motion into root movement.
 */
using UnityEngine;

internal class CinqueOnMission : PlayerCharacterOnMission
{
    internal override void InitializeCharacter()
    {
        modelType = PlayerCharacterOnMission.ModelType.Cinque;
        attribute.HP = attribute.HP_MAX;
        AttachBuff(BattleBuffType.Ace_FastCast, 100, 0f);
        base.InitializeCharacter();
    }

    internal override void PlayAttackSE()
    {
        // Range(1, 4) yields 1 to 3, and the hit sound uses the same number as the shot sound.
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
            Paralyze paralyze = GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
            // A triggered paralysis ends the attack here, after the timer reset and before any
            // animation or damage.
            if (paralyze.IsTemporarilyParalyze(true))
            {
                paralyze.TemporarilyParalyze();
                return;
            }
        }
        AttackAnimation();
        // The damage is applied at once, not timed to the animation; 0.7f is passed where the
        // similar Eight and Jack classes pass 0.1f.
        Damage.MeleeAttackDamage(attribute, targetEnemy.attribute, 0.7f);
    }

    internal override void AttackAnimation()
    {
        RequestPlayAnimation(Animation.NormalAttack);
    }

    internal override void AnimationController()
    {
        base.AnimationController();
        if (IsCurrentAnimation(Animation.Run) && IsFriend() && !MissionController.Instance.raidMission)
        {
            // Friendly units outside raid missions step forward at 0.8 of their move speed, scaled
            // by frame time.
            Move(base.transform.forward, attribute.GetMoveSpeed() * Time.deltaTime * 0.8f);
        }
        if (IsCurrentAnimation(Animation.BreakingAttack))
        {
            newPos = animationPivot.localPosition;
            transformParent.localPosition = new Vector3(0f - newPos.x, 0f - newPos.y, 0f - newPos.z);
            outFromRoot = true;
            // The root advances only when the pivot moves forward in z and the target is more than
            // 0.75 away, which stops the lunge short of the enemy.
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
        prevPos = newPos;
    }

    internal override void Damaged()
    {
        // Uses the inherited normal-attack check to skip the damage reaction during an attack.
        if (!isPlayingNormalAttackAnimation())
        {
            base.Damaged();
        }
    }
}
