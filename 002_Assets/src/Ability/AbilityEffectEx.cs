/*
 * AbilityEffectEx adds shared coroutine routines on top of AbilityEffect that concrete ability
 * effects combine: single-target hits, area hits around a point, party-wide heals, buffs and
 * debuff removal, and setup and dialogue for summoned NPCs. One of the two StartEffect overloads
 * must run first, because it stores the user, target, their transforms, the owning controller, the
 * projectile speed and the raid flag that every routine reads. Most routines that finish an
 * ability wait a pause-bound delay, mark the owning controller as Resulted, and then call End,
 * which destroys any leftover projectile before the base cleanup. Update drives FlyTowardsTarget
 * each frame while a launched projectile has not yet hit. It does nothing at all while the mission
 * is paused.
 */
using UnityEngine;
using RAIN.BehaviorTrees;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal class AbilityEffectEx : AbilityEffect
{
    internal GameObject rootEffectPrefab;
    internal GameObject rootEffectPrefab2;
    internal GameObject targetEffectPrefab;
    internal GameObject projectilePrefab;
    internal GameObject rootEffect;
    internal GameObject projectile;
    internal GameObject hitEffect;
    internal string hitEffectSound;
    internal AbilityController controller;
    internal EnemyAbilityController enemyController;
    internal CombatAttributes user;
    internal CombatAttributes target;
    /// <summary>
    /// rootTransform and targetTransform are captured once in StartEffect, so they keep pointing at
    /// the characters that were current when the effect began.
    /// </summary>
    internal Transform rootTransform;
    internal Transform targetTransform;
    internal float projectileSpeed;
    internal MissionController mission;
    internal bool raidMission;
    /// <summary>
    /// Nothing in this class sets launched or hit. Update and the magic gun wait helpers only read
    /// them.
    /// </summary>
    internal bool launched;
    internal bool hit;
    internal bool isCritical;
    internal Vector3 dummyAbilityTargetPos = Vector3.zero;


    internal override void Update()
    {
        // The early return also skips base.Update, so the base class's per-frame work is frozen
        // during a pause as well.
        if (MissionController.Instance.isPause == true) return;

        //If the projectile aim specific target's position doesn't exist then cannot launch and let it die.
        if (projectile != null && launched == true && hit == false)
        {
            // FlyTowardsTarget is empty here, so only a subclass override moves anything. Once hit
            // turns true, these calls stop.
            FlyTowardsTarget();
        }
        AnimationEventProcess();

        base.Update();
    }

    internal override void OnDestroy()
    {
        //Destroy Resources
        rootEffectPrefab = null;
        // Only the four prefab references are cleared here. The spawned projectile is destroyed in
        // End, not in OnDestroy.
        rootEffectPrefab2 = null;
        targetEffectPrefab = null;
        projectilePrefab = null;

        base.OnDestroy();
    }

    /// <summary>
    /// Player-side entry. It fills controller and leaves enemyController unset. The finishing
    /// routines test controller for null to decide which controller receives the Resulted status.
    /// </summary>
    internal override void StartEffect(AbilityController abilityController, Ability thisAbility, CombatAttributes theUser, CombatAttributes theTarget)
    {
        user = theUser;
        controller = abilityController;
        target = theTarget;
        rootTransform = theUser.transform;
        targetTransform = theTarget.transform;
        projectileSpeed = thisAbility.PROJECTILE_SPEED;
        mission = MissionController.Instance;
        // The raid flag is cached here because the area routines read it to swap their radius for
        // 10000000, which puts every opponent in range during a raid.
        raidMission = mission.raidMission;
        base.StartEffect(abilityController, thisAbility, theUser, theTarget);
    }

    /// <summary>
    /// Enemy-side entry. The user is the enemy's attribute component and controller stays null, so
    /// every finishing routine falls through to enemyController.
    /// </summary>
    internal override void StartEffect(EnemyAbilityController abilityController, Ability thisAbility, EnemyCommonData theUser, CombatAttributes theTarget)
    {
        user = theUser.attribute;
        enemyController = abilityController;
        target = theTarget;
        rootTransform = theUser.transform;
        targetTransform = theTarget.transform;
        projectileSpeed = thisAbility.PROJECTILE_SPEED;
        mission = MissionController.Instance;
        raidMission = mission.raidMission;
        base.StartEffect(abilityController, thisAbility, theUser, theTarget);
    }

    /// <summary>
    /// Event processing by receiving messages from animation
    /// example===void RootEffet(){SpawnRootEffect();Spawn2();}
    /// Please write function name event you wish to be called from animated and the process content.
    /// </summary>
    private void AnimationEventProcess()
    {
    }

    /// <summary>
    /// Heals every living member at once, then spawns the visual on each chest 0.2 s later. Members
    /// destroyed during the wait are skipped by the second null check. An empty member list does
    /// nothing. It neither sets Resulted nor calls End, so the caller must finish the ability.
    /// </summary>
    internal IEnumerator HealAll(GameObject healEffectPrefab)
    {
        // Get all characters
        PlayerCharacterOnMission[] targets = PlayerAndFriends.Instance.GetLivingMembers();
        if (targets.Length > 0)
        {
            foreach (PlayerCharacterOnMission friend in targets)
            {
                if (friend != null)
                {
                    CombatAttributes target = friend.attribute;
                    Heal.HealAnother(user, target, ability);
                }
            }

            // The heal values are already applied at this point; only the visuals wait.
            yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.2f));

            foreach (PlayerCharacterOnMission friend in targets)
            {
                if (friend != null)
                {
                    // Create effect
                    Transform effectTransform = AbilityEffect.GetEffectTargetPos(friend, AbilityEffect.VisualEffectTarget.Chest);
                    Utility.Instantiate(effectTransform.gameObject, healEffectPrefab, Vector3.zero, Quaternion.identity);
                }
            }
        }

        yield return true;
    }

    /// <summary>
    /// Reads all Debuff components first and then detaches them. The thank-you check therefore sees
    /// the debuff count as it was before removal: a friendly target other than the caster with at
    /// least one debuff gets a Thanks component that speaks after 0.6 s.
    /// </summary>
    internal IEnumerator RemoveDebuff(CombatAttributes removeTarget)
    {
        Debuff[] allDebuffs = removeTarget.GetComponents<Debuff>();

        //When play chara debuff's removed, thanks.
        if (removeTarget.thisCharacter.IsPlayer() || removeTarget.thisCharacter.IsFriend())
        {
            if (removeTarget != user && allDebuffs.Length > 0)
            {
                Thanks thanks = removeTarget.gameObject.AddComponent<Thanks>();
                // The Thanks coroutine runs on the target's own component, so it keeps going after
                // this effect ends.
                removeTarget.StartCoroutine(thanks.SayThankYouForBuff(0.6f));
            }
        }

        foreach (Debuff debuff in allDebuffs)
        {
            if (debuff != null)
            {
                debuff.Detach();
            }
        }

        yield return true;
    }

    /// <summary>
    /// The 0.2 s wait comes before any work here, which is the opposite order from HealAll. The
    /// member list is taken before the wait, and the null check skips members destroyed in the
    /// meantime.
    /// </summary>
    internal IEnumerator RemoveAllMembersDebuff(GameObject healEffectPrefab)
    {
        // Get all characters
        PlayerCharacterOnMission[] targets = PlayerAndFriends.Instance.GetLivingMembers();
        if (targets.Length > 0)
        {
            yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.2f));

            foreach (PlayerCharacterOnMission friend in targets)
            {
                if (friend != null)
                {
                    // Create effect
                    Transform effectTransform = AbilityEffect.GetEffectTargetPos(friend, AbilityEffect.VisualEffectTarget.Root);
                    Utility.Instantiate(effectTransform.gameObject, healEffectPrefab, Vector3.zero, Quaternion.identity);

                    // RemoveDebuff has no yield before its end, so StartCoroutine performs the
                    // whole removal right inside this loop, one member at a time.
                    StartCoroutine(RemoveDebuff(friend.attribute));
                }
            }
        }

        yield return true;
    }

    /// <summary>
    /// With no muzzle the ability ends silently. Otherwise it plays the attack sound, spawns a
    /// muzzle flash turned to the character's rotation, and then creates and launches a
    /// MagicGunShot. On the success path it does not call End.
    /// </summary>
    internal IEnumerator MagicGunAbility(PlayerCharacterOnMission shooter, MagicGunShot.CallBackEffect callBackAfterHit)
    {
        CombatCharacterData chara = user.thisCharacter;
        // Muzzle
        Transform muzzle = shooter.muzzle;
        if (muzzle != null)
        {
            shooter.PlayAttackSE();
            // Muzzle flash
            GameObject muzzleFlash = Utility.Instantiate(muzzle.gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
            muzzleFlash.transform.rotation = chara.Rotation;
            // Projectile. Diffenent from shotgun creating. It couldn't create projectiles until it's awake
            GameObject projectile = Utility.Instantiate(user.transform.parent.gameObject, projectilePrefab,
                                        muzzle.TransformPoint(Vector3.forward * 0.7f), Quaternion.identity);
            // This local projectile hides the field of the same name, so End does not destroy this
            // shot.
            projectile.transform.rotation = chara.Rotation;
            // Only shooter.targetEnemy is tested, yet the shot is aimed below at the target stored
            // by StartEffect.
            if (shooter.targetEnemy == null)
            {
                // Find on targeted object are not there. Something happend. So, destory and finish this ability.
                Destroy(projectile);
                // Finish effect
                End();
                yield break;
            }

            MagicGunShot shot = projectile.GetComponent<MagicGunShot>();
            shot.targetTransform = AbilityEffect.GetEffectTargetPos(target.thisCharacter, AbilityEffect.VisualEffectTarget.Chest);
            shot.attacker = user;
            shot.target = target;
            shot.hitEffectSound = hitEffectSound;
            shot.ability = ability;
            shot.hitEffect = targetEffectPrefab;
            // The callback is handed to the shot, and the shot invokes it after it hits.
            shot.callBackEffect = callBackAfterHit;
            shot.Launch();

            yield return true;
        }
        else
        {
            End();
            yield break;
        }
    }

    /// <summary>
    /// Resumes one frame at a time until hit is set or the shooter dies, so a dead shooter does not
    /// keep the caller waiting.
    /// </summary>
    internal IEnumerator WaitForMagicGunShotReached(PlayerCharacterOnMission pc)
    {
        while (!hit && !pc.IsDead())
        {
            yield return null;
        }

        yield return true;
    }

    /// <summary>
    /// The loop body returns on its first pass, so it acts as an if. The method returns false while
    /// hit is false and the shooter is alive, and true otherwise.
    /// </summary>
    internal bool IsForMagicGunShotReached(PlayerCharacterOnMission pc)
    {
        while (!hit && !pc.IsDead())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Single-target element hit. It spawns the hit effect at pos, applies damage to the stored
    /// target, waits 0.1 s, marks the ability Resulted and ends it. The sound plays only when a hit
    /// effect was spawned, because the effect object is the sound's source.
    /// </summary>
    internal IEnumerator Rifle(Vector3 pos)
    {
        if (targetEffectPrefab != null)
        {
            // Hitarrow
            hitEffect = Utility.Instantiate(mission.transform.parent.gameObject,
                                    targetEffectPrefab, pos, Quaternion.identity);
            if (hitEffectSound != null)
            {
                SoundUtility.PlaySE(hitEffect, hitEffectSound);
            }
        }

        Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability, user, target, 0.1f, false, false);

        yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.1f));

        //This is a sign to finishe and be deleted. 
        if (controller != null)
        {
            // The status must be set before End; the controller only sees a finished ability
            // through this value.
            controller.status = AbilityController.AbilityStatus.Resulted;
        }
        else
        {
            enemyController.status = AbilityController.AbilityStatus.Resulted;
        }

        // Finish effect
        End();

        //Everything has done. Return true.
        yield return true;
    }

    /// <summary>
    /// Starts Bomb without waiting for it, so Rocket itself completes immediately. Bomb runs with
    /// isAutoEnd true, so it sets Resulted and calls End 0.7 s later.
    /// </summary>
    internal IEnumerator Rocket(Vector3 pos)
    {
        if (targetEffectPrefab != null)
        {
            // Hitarrow
            hitEffect = Utility.Instantiate(mission.transform.parent.gameObject,
                                    targetEffectPrefab, pos, Quaternion.identity);
            if (hitEffectSound != null)
            {
                SoundUtility.PlaySE(hitEffect, hitEffectSound);
            }
        }

        StartCoroutine(Bomb(pos, true));
        yield return true;
    }

    /// <summary>
    /// Unlike Rocket, this yields on PhysicalBomb, so it completes only after the bomb finishes.
    /// The sound plays on the target rather than on the effect, and only when a target exists.
    /// </summary>
    internal IEnumerator PhysicalRocket(bool standAlone, Vector3 pos, bool isAutoEnd = true)
    {
        if (targetEffectPrefab != null)
        {
            // Hitarrow
            hitEffect = Utility.Instantiate(mission.transform.parent.gameObject,
                                    targetEffectPrefab, pos, Quaternion.identity);
            if (hitEffectSound != null && target != null)
            {
                SoundUtility.PlaySE(target.gameObject, hitEffectSound);
            }
        }

        yield return StartCoroutine(PhysicalBomb(standAlone, pos, isAutoEnd));
        yield return true;
    }

    /// <summary>
    /// Attaches unconditionally. Every caller in this class rolls Damage.DebuffHitOrMiss first and
    /// calls this only on a hit.
    /// </summary>
    internal void DebuffOnTarget(BattleDebuffType debuffType, CombatAttributes target)
    {
        //Debuff class is static content and no need to destory manually at the end since
        //it destroys itself when wait is done
        target.thisCharacter.AttachDebuff(debuffType, ability);
    }

    /// <summary>
    /// The visual and sound appear on the chosen body part whether or not the debuff lands. The
    /// debuff is attached only on a successful roll. No damage is dealt, and the ability ends after
    /// 0.3 s.
    /// </summary>
    internal IEnumerator DebuffRifle(AbilityEffect.VisualEffectTarget effectTarget, BattleDebuffType debuffType, GameObject effectPrefab)
    {
        bool hitOrMiss = false;
        //1.Generate Debuff effect on The Target's selected part
        Transform effectTransform = AbilityEffect.GetEffectTargetPos(target.thisCharacter, effectTarget);

        if (effectPrefab != null)
        {
            if (hitEffectSound != null && effectTransform.gameObject != null)
            {
                SoundUtility.PlaySE(effectTransform.gameObject, hitEffectSound);
            }

            Utility.Instantiate(effectTransform.gameObject,
                                effectPrefab, Vector3.zero, Quaternion.identity);

        }

        //2.Instntiated Debuff attach on the target Character if it's hit after hit or miss judge
        hitOrMiss = Damage.DebuffHitOrMiss(ability, debuffType, user, target);
        if (hitOrMiss)
        {
            DebuffOnTarget(debuffType, target);
        }


        yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.3f));

        //This is a sign to finishe and be deleted. 
        if (controller != null)
        {
            controller.status = AbilityController.AbilityStatus.Resulted;
        }
        else
        {
            enemyController.status = AbilityController.AbilityStatus.Resulted;
        }

        // Finish effect
        End();

        //Everything has done. Return true.
        yield return true;
    }

    /// <summary>
    /// Same as DebuffRifle, plus an element hit. The debuff roll and attachment happen before the
    /// damage is applied.
    /// </summary>
    internal IEnumerator RifleWithDebuff(AbilityEffect.VisualEffectTarget effectTarget, BattleDebuffType debuffType, GameObject effectPrefab)
    {
        bool hitOrMiss = false;
        //1.Generate Debuff effect on The Target's selected part
        Transform effectTransform = AbilityEffect.GetEffectTargetPos(target.thisCharacter, effectTarget);

        if (effectPrefab != null)
        {
            if (hitEffectSound != null && effectTransform.gameObject != null)
            {
                SoundUtility.PlaySE(effectTransform.gameObject, hitEffectSound);
            }

            Utility.Instantiate(effectTransform.gameObject,
                                effectPrefab, Vector3.zero, Quaternion.identity);

        }

        //2.Instntiated Debuff attach on the target Character if it's hit after hit or miss judge
        hitOrMiss = Damage.DebuffHitOrMiss(ability, debuffType, user, target);
        if (hitOrMiss)
        {
            DebuffOnTarget(debuffType, target);
        }


        Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability, user, target, 0.1f, false, false);

        yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.3f));

        //This is a sign to finishe and be deleted. 
        if (controller != null)
        {
            controller.status = AbilityController.AbilityStatus.Resulted;
        }
        else
        {
            enemyController.status = AbilityController.AbilityStatus.Resulted;
        }

        // Finish effect
        End();

        //Everything has done. Return true.
        yield return true;
    }

    internal IEnumerator DebuffRocket(Vector3 pos, AbilityEffect.VisualEffectTarget effectTarget, BattleDebuffType debuffType, GameObject debuffEffectPrefab)
    {
        if (targetEffectPrefab != null)
        {
            // Hitarrow
            hitEffect = Utility.Instantiate(mission.transform.parent.gameObject,
                                    targetEffectPrefab, pos, Quaternion.identity);
            if (hitEffectSound != null)
            {
                SoundUtility.PlaySE(hitEffect, hitEffectSound);
            }
        }

        StartCoroutine(DebuffBomb(pos, effectTarget, debuffType, debuffEffectPrefab));
        yield return true;
    }

    /// <summary>
    /// Area debuff around pos. It scans every CombatAttributes in the scene and affects living
    /// opponents, meaning those whose enemyFlag differs from the user's. The distance test is
    /// strict and, unlike Bomb, does not add the target's controller radius. Example: with a radius
    /// of 3, a target exactly 3 units away is not affected.
    /// </summary>
    internal IEnumerator DebuffBomb(Vector3 pos, AbilityEffect.VisualEffectTarget effectTarget, BattleDebuffType debuffType, GameObject effectPrefab)
    {
        bool hitOrMiss = false;
        float radius;
        if (raidMission) radius = 10000000f;
        else
            radius = ability.INFLUENCE_RADIUS;

        CombatAttributes[] targets = FindObjectsOfType(typeof(CombatAttributes)) as CombatAttributes[];
        foreach (CombatAttributes theTarget in targets)
        {
            if (theTarget != null && theTarget.enemyFlag != user.enemyFlag && Vector3.Distance(pos, theTarget.transform.position) < radius && theTarget.HP > 0)
            {
                Transform effectTransform;
                // Both branches pick the same transform. The only difference is that the sound
                // plays only on targets flagged as enemies.
                if (theTarget.enemyFlag == true)
                {
                    effectTransform = AbilityEffect.GetEffectTargetPos(theTarget.thisCharacter, effectTarget);
                    if (hitEffectSound != null)
                    {
                        SoundUtility.PlaySE(theTarget.gameObject, hitEffectSound);
                    }
                }
                else
                    effectTransform = AbilityEffect.GetEffectTargetPos(theTarget.thisCharacter, effectTarget);

                if (effectPrefab != null)
                {
                    Utility.Instantiate(effectTransform.gameObject, effectPrefab, Vector3.zero, Quaternion.identity);
                }

                hitOrMiss = Damage.DebuffHitOrMiss(ability, debuffType, user, theTarget);
                if (hitOrMiss)
                {
                    DebuffOnTarget(debuffType, theTarget);
                }
            }
        }

        // The 0.7 s wait starts after every target has been processed, and only then is the
        // ability finished.
        yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.7f));

        if (controller != null)
        {
            controller.status = AbilityController.AbilityStatus.Resulted;
        }
        else
        {
            enemyController.status = AbilityController.AbilityStatus.Resulted;
        }

        End();

        yield return true;
    }

    /// <summary>
    /// A synchronous hit around the user's own position; it does not end the ability. A target
    /// counts when its distance is below the radius plus its controller radius. Example:
    /// INFLUENCE_RADIUS 2 and a controller radius of 0.5 reach targets closer than 2.5.
    /// </summary>
    internal bool RoundMeleeAttack(bool standAlone, float wait)
    {
        float radius;
        if (raidMission) radius = 10000000f;
        else
            radius = ability.INFLUENCE_RADIUS;

        Damage.AttackResult result;

        CombatAttributes[] allTargets = FindObjectsOfType(typeof(CombatAttributes)) as CombatAttributes[];
        bool isCriticalHitNeeded = false;
        // The filter keeps living opponents within reach; a raid replaces the radius with
        // 10000000.
        IEnumerable<CombatAttributes> availableAttributes = (from theTarget in allTargets where theTarget.HP > 0 where theTarget.enemyFlag != user.enemyFlag where Vector3.Distance(theTarget.transform.position, user.transform.position) < (radius + theTarget.thisCharacter.charaController.radius) select theTarget);
        allTargets = availableAttributes.ToArray();
        foreach (CombatAttributes theTarget in allTargets)
        {
            if (theTarget != null)
            {
                result = Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, user, theTarget, wait, false, false);
                // The return value is true only when the StartEffect target was among those hit
                // and its result was Crit. Crits on other targets are ignored.
                if (theTarget == target && result == Damage.AttackResult.Crit) isCriticalHitNeeded = true;
            }
        }
        return isCriticalHitNeeded;
    }

    /// <summary>
    /// Element damage to living opponents within radius plus controller radius of pos.
    /// </summary>
    internal IEnumerator Bomb(Vector3 pos, bool isAutoEnd = true)
    {
        float radius;
        if (raidMission) radius = 10000000f;
        else
            radius = ability.INFLUENCE_RADIUS;

        CombatAttributes[] targets = FindObjectsOfType(typeof(CombatAttributes)) as CombatAttributes[];
        foreach (CombatAttributes theTarget in targets)
        {
            if (theTarget != null && theTarget.enemyFlag != user.enemyFlag && Vector3.Distance(pos, theTarget.transform.position) < (radius + theTarget.thisCharacter.charaController.radius) && theTarget.HP > 0)
            {
                Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability, user, theTarget, 0.1f, false, false);
            }
        }

        // With isAutoEnd false the method returns right after the damage, with no wait, no
        // Resulted status and no End, so the caller must finish the ability.
        if (isAutoEnd == false) yield break;

        yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.7f));

        if (controller != null)
        {
            controller.status = AbilityController.AbilityStatus.Resulted;
        }
        else
        {
            enemyController.status = AbilityController.AbilityStatus.Resulted;
        }

        End();

        yield return true;
    }

    /// <summary>
    /// Same selection as Bomb, but physical damage with the default extra arguments. When isAutoEnd
    /// is false it skips the finishing steps but still yields true.
    /// </summary>
    internal IEnumerator PhysicalBomb(bool standAlone, Vector3 pos, bool isAutoEnd = true)
    {
        float radius;
        if (raidMission) radius = 10000000f;
        else
            radius = ability.INFLUENCE_RADIUS;

        CombatAttributes[] targets = FindObjectsOfType(typeof(CombatAttributes)) as CombatAttributes[];
        foreach (CombatAttributes theTarget in targets)
        {
            if (theTarget != null && theTarget.enemyFlag != user.enemyFlag && Vector3.Distance(pos, theTarget.transform.position) < (radius + theTarget.thisCharacter.charaController.radius) && theTarget.HP > 0)
            {
                Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, user, theTarget);
            }
        }

        if (isAutoEnd == true)
        {
            yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.7f));

            if (controller != null)
            {
                controller.status = AbilityController.AbilityStatus.Resulted;
            }
            else
            {
                enemyController.status = AbilityController.AbilityStatus.Resulted;
            }

            End();
        }

        yield return true;
    }

    /// <summary>
    /// There is no distance test here: every living opponent in the scene takes physical damage.
    /// The isAutoEnd handling matches Bomb.
    /// </summary>
    internal IEnumerator PhysicalDamageToAll(bool standAlone, bool isAutoEnd = true)
    {
        CombatAttributes[] targets = FindObjectsOfType(typeof(CombatAttributes)) as CombatAttributes[];
        foreach (CombatAttributes theTarget in targets)
        {
            if (theTarget != null && theTarget.enemyFlag != user.enemyFlag && theTarget.HP > 0)
            {
                Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, user, theTarget);
            }
        }

        if (isAutoEnd == false) yield break;

        yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.7f));

        // This is a sign to finishe and be deleted.
        if (controller != null)
        {
            controller.status = AbilityController.AbilityStatus.Resulted;
        }
        else
        {
            enemyController.status = AbilityController.AbilityStatus.Resulted;
        }

        End();
    }

    /// <summary>
    /// The buff is always attached to the user. The visual appears only when a prefab is given, the
    /// sound plays independently of the prefab, and no thank-you follows.
    /// </summary>
    internal void BuffSelf(AbilityEffect.VisualEffectTarget effectTarget, BattleBuffType buffType, GameObject effectPrefab)
    {
        if (effectPrefab != null)
        {
            Transform effectTransform = AbilityEffect.GetEffectTargetPos(user.thisCharacter, effectTarget);

            Utility.Instantiate(effectTransform.gameObject, effectPrefab, Vector3.zero, Quaternion.identity);
        }

        if (hitEffectSound != null)
        {
            SoundUtility.PlaySE(user.gameObject, hitEffectSound);
        }
        user.thisCharacter.AttachBuff(buffType, ability);
    }

    /// <summary>
    /// A null buffTarget does nothing. The sound and visual belong to the prefab branch, but the
    /// buff is attached even without a prefab or a matching joint.
    /// </summary>
    internal void BuffAnother(AbilityEffect.VisualEffectTarget effectTarget, CombatAttributes buffTarget, BattleBuffType buffType, GameObject effectPrefab)
    {
        if (buffTarget != null)
        {
            Transform effectTransform = null;

            if (effectPrefab != null)
            {
                // Get a target position
                effectTransform = AbilityEffect.GetEffectTargetPos(buffTarget.thisCharacter, effectTarget);

                if (hitEffectSound != null)
                {
                    SoundUtility.PlaySE(buffTarget.gameObject, hitEffectSound);
                }

                //Don't crash if the joint for the effect doesn't exist on the model.
                if (effectTransform != null)
                {
                    // Create effect
                    Utility.Instantiate(effectTransform.gameObject, effectPrefab, Vector3.zero, Quaternion.identity);
                }
            }

            buffTarget.thisCharacter.AttachBuff(buffType, ability);

            //When play chara buff's done, thanks. So dirty way to notice who's the buff giver.
            if (buffTarget.thisCharacter.IsPlayer() || buffTarget.thisCharacter.IsFriend())
            {
                //No thanks to self.
                if (buffTarget != user)
                {
                    Thanks thanks = buffTarget.gameObject.AddComponent<Thanks>();
                    buffTarget.StartCoroutine(thanks.SayThankYouForBuff(0.6f));
                }
            }
        }
    }

    /// <summary>
    /// On the player side it scans every PlayerCharacterOnMission in the scene that has HP above 0.
    /// On the enemy side it uses the manager's list of living enemies with no extra HP check. Each
    /// target goes through BuffAnother, so friendly recipients other than the caster say thanks.
    /// </summary>
    internal void BuffAll(AbilityEffect.VisualEffectTarget effectTarget, BattleBuffType buffType, GameObject effectPrefab)
    {
        CombatAttributes attribute;
        if (user.enemyFlag == false)
        {
            //user is player
            PlayerCharacterOnMission[] pcs = FindObjectsOfType(typeof(PlayerCharacterOnMission)) as PlayerCharacterOnMission[];
            foreach (PlayerCharacterOnMission pc in pcs)
            {
                if (pc != null && pc.attribute.HP > 0)
                {
                    attribute = pc.attribute;
                    BuffAnother(effectTarget, attribute, buffType, effectPrefab);
                }
            }
        }
        else
        {
            //user is enemy.
            EnemyCommonData[] enemyAttributes = MissionEnemyManager.Instance.GetAllEnemiesAlive();
            foreach (EnemyCommonData enemy in enemyAttributes)
            {
                if (enemy != null)
                {
                    attribute = enemy.attribute;
                    BuffAnother(effectTarget, attribute, buffType, effectPrefab);
                }
            }
        }
    }

    /// <summary>
    /// When no NPC dialogue is playing, it waits 0.4 s, shows the line on the right-side battle
    /// navigation for 3 s and waits until the line closes. The other branch only waits and shows
    /// nothing.
    /// </summary>
    internal IEnumerator ShowDialogueRequestingBackUp(int npcId, string npcDialogue)
    {
        if (MissionController.Instance.currentPlayNpcDialogueData == null)
        {
            yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.4f));

            yield return StartCoroutine(DispDialog(NavigationID.Battle_Npc_R, npcId, npcDialogue, 3f));
        }
        else
        {
            //If usually NPC dialogue is displayed on the display, summon abilities will be spoken after usually one.
            //This is an important process for effects that continues talking for a while, like "Okita".
            yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.4f));
        }

        yield return true;
    }

    // Display the dialog of the corresponding treating NPC
    internal IEnumerator DispDialog(NavigationID id, int npcId, string text, float dispTime)
    {
        NavigationID eventId = id;
        // These keys carry the text, the voice setting, the NPC id and auto-hide settings into
        // NavigationManager.StartNavi; autoHide 1 together with hideTime makes the line close by
        // itself after dispTime seconds.
        Dictionary<string, object> _wk = new Dictionary<string, object>();
        _wk.Add("text", text);
        _wk.Add("vc", NavigationMenu.Voice.None);
        _wk.Add("npcId", npcId);
        _wk.Add("autoHide", 1);
        _wk.Add("hideTime", dispTime);
        NavigationManager.StartNavi(eventId, null, _wk, false);

        // menuContent is a single field on the manager, so this also waits out any other
        // navigation content that is still showing.
        while (NavigationManager.instance.menuContent != null)
        {
            yield return null;
        }

        // End
        yield return true;
    }

    /// <summary>
    /// Plays an AudioClip through the shared CombatSE instance, whereas the other routines play
    /// sounds by name through SoundUtility.
    /// </summary>
    internal void PlaySE(GameObject target, AudioClip clip)
    {
        CombatSE effectSe = CombatSE.Instance;
        effectSe.PlaySound(target, clip);
        return;
    }

    /// <summary>
    /// The default does nothing. Update calls it only while a launched projectile has not hit.
    /// </summary>
    internal virtual void FlyTowardsTarget()
    {
        return;
    }

    internal virtual IEnumerator MakeAbilityEffectOnTarget(Vector3 targetPos) //This function is used to generate effect on ennemy target position instead of max point of trajectory
    {
        yield return true;
    }

    /// <summary>
    /// The finishing routines call this after setting Resulted. It removes the projectile field and
    /// then runs the base cleanup.
    /// </summary>
    internal override void End()
    {
        //Foots sometimes won't destoried after ended.
        if (projectile != null)
            Destroy(projectile);

        base.End();
    }

    internal void CloneExistingAbilityEffect(string abilityID)
    {
        // The component type is looked up by the name "AbilityEffect_" plus the id. For example,
        // id 12 gives "AbilityEffect_12".
        string abilityEffectName = "AbilityEffect_" + abilityID;
        AbilityEffect effect = base.gameObject.AddComponent(abilityEffectName) as AbilityEffect;
        // The new effect is started with this effect's controller, ability and target, and with
        // the controller's player as user, so it needs the player-side controller to be set.
        effect.StartEffect(controller, ability, controller.thisPlayer.attribute, target);

    }

    internal void CloneEnemyAbilityEffect(string abilityID)
    {
        string abilityEffectName = "AbilityEffect_" + abilityID;
        AbilityEffect effect = base.gameObject.AddComponent(abilityEffectName) as AbilityEffect;
        // Enemy counterpart: the new effect starts with enemyController and its enemy as user.
        effect.StartEffect(enemyController, ability, enemyController.thisEnemy, target);

    }

    /// <summary>
    /// Waits on the caster's own coroutine. It picks the player or enemy side by the user's
    /// enemyFlag, so the matching controller must have been set by StartEffect.
    /// </summary>
    internal IEnumerator WaitForAnimationEventTrigger(int animationID, int eventID)
    {
        if (user.enemyFlag == false)
        {
            PlayerCharacterOnMission pc = controller.thisPlayer;
            yield return pc.StartCoroutine(pc.WaitForAbilityTrigger(animationID, eventID));
        }
        else
        {
            EnemyCommonData enemy = enemyController.thisEnemy;
            yield return enemy.StartCoroutine(enemy.WaitForAbilityTrigger(animationID, eventID));
        }
        yield return true;
    }

    internal IEnumerator WaitForAbilityTrigger(int eventID)
    {
        if (user.enemyFlag == false)
        {
            PlayerCharacterOnMission pc = controller.thisPlayer;
            // An animation id of -1 is passed, so only the event id is given to the wait.
            yield return pc.StartCoroutine(pc.WaitForAbilityTrigger(-1, eventID));
        }
        else
        {
            EnemyCommonData enemy = enemyController.thisEnemy;
            yield return enemy.StartCoroutine(enemy.WaitForAbilityTrigger(-1, eventID));
        }
        yield return true;
    }

    internal IEnumerator WaitForNormalAttackTrigger(int eventID)
    {
        if (user.enemyFlag == false)
        {
            PlayerCharacterOnMission pc = controller.thisPlayer;
            // There is no enemy branch, so for an enemy user this completes immediately.
            yield return pc.StartCoroutine(pc.WaitForNormalAttackTrigger(eventID));
        }
        yield return true;
    }

    /// <summary>
    /// Always returns five entries, in chain slot order 1 to 5. Index i lines up with index i of
    /// GetSummoendNpcAbilityChainLevels for the same chain id.
    /// </summary>
    internal virtual int[] GetSummoendNpcAbilityChainIds(int npcChainId)
    {
        int[] abilityIds = new int[5];
        NpcAbilityChainData chainData = NpcAbilityChainDatabase.Get(npcChainId);
        abilityIds[0] = chainData.ability_1_id;
        abilityIds[1] = chainData.ability_2_id;
        abilityIds[2] = chainData.ability_3_id;
        abilityIds[3] = chainData.ability_4_id;
        abilityIds[4] = chainData.ability_5_id;
        return abilityIds;
    }

    internal virtual int[] GetSummoendNpcAbilityChainLevels(int npcChainId)
    {
        int[] abilityLevels = new int[5];
        NpcAbilityChainData chainData = NpcAbilityChainDatabase.Get(npcChainId);
        abilityLevels[0] = chainData.ability_1_level;
        abilityLevels[1] = chainData.ability_2_level;
        abilityLevels[2] = chainData.ability_3_level;
        abilityLevels[3] = chainData.ability_4_level;
        abilityLevels[4] = chainData.ability_5_level;

        return abilityLevels;
    }

    internal SummonedNpcDialogueData GetDialogueData(SummonedNpcData summonedNpcData, bool isRaidMission, bool isAppear)
    {
        SummonedNpcDialogueData dialogueData = null;
        if (summonedNpcData != null)
        {
            // Situation table: raid and appear give RaidMission, raid and exit give
            // RaidMissionExit, normal and appear give Mission, normal and exit give MissionExit.
            SummonedNpcDialogueSituation situation = SummonedNpcDialogueSituation.Mission;
            if (isRaidMission)
            {
                situation = SummonedNpcDialogueSituation.RaidMission;
                if (isAppear == false)
                {
                    situation = SummonedNpcDialogueSituation.RaidMissionExit;
                }
            }
            else
            {
                situation = SummonedNpcDialogueSituation.Mission;
                if (isAppear == false)
                {
                    situation = SummonedNpcDialogueSituation.MissionExit;
                }
            }

            List<SummonedNpcDialogueData> dialogueDataList = new List<SummonedNpcDialogueData>();
            foreach (SummonedNpcDialogueData dialogueDataLinq in summonedNpcData.dialogueDataList)
            {
                if (dialogueDataLinq.situation_id == situation)
                {
                    dialogueDataList.Add(dialogueDataLinq);
                }
            }

            // Returns null when the NPC data is null or no line matches. Otherwise it picks one
            // match at random; Random.Range with int arguments excludes the upper bound, so three
            // matches give index 0, 1 or 2.
            if (dialogueDataList.Count > 0)
            {
                dialogueData = dialogueDataList[0];
                if (dialogueDataList.Count > 1)
                {
                    int index = Random.Range(0, dialogueDataList.Count);
                    dialogueData = dialogueDataList[index];
                }
            }
        }
        return dialogueData;
    }
    internal IEnumerator InitializeSummonedNpc(GameObject npcObj, SummonedNpcData summonedNpcData)
    {
        PlayerCharacterOnMission npc = npcObj.GetComponent<PlayerCharacterOnMission>();
        npc.SetCharacterType(CombatCharacterData.CharacterType.SummonedNpc);
        // The owner is taken from the player-side controller, so this setup needs a player caster.
        npc.SummonedOwner = controller.thisPlayer;
        MissionController.Instance.summonedNpcList.Add(npc);

        // The added Ability has an empty weapon and an attack power of 50; it is handed to the
        // ability chain below together with this effect.
        Ability bombAbility = npcObj.AddComponent<Ability>();
        bombAbility.weaponID = WeaponCategory.Empty;
        bombAbility.ATTACK_POWER = 50;

        NPCAbilityController npcAbilityController = npcObj.GetComponent<NPCAbilityController>();
        // Only the NPC's first ability chain is read.
        int[] abilityIDs = GetSummoendNpcAbilityChainIds(summonedNpcData.ability_chain_1_id);
        int[] abilityLevels = GetSummoendNpcAbilityChainLevels(summonedNpcData.ability_chain_1_id);

        npcObj.GetComponent<PlayerCharacterOnMission>().InitializeCharacter();

        //Set character data
        npcObj.GetComponent<CombatAttributes>().CopySummonedNpcData(summonedNpcData);

        npcAbilityController.SetNpcAbilityChain(abilityIDs, abilityLevels, this, bombAbility);

        yield return true;
    }
    /// <summary>
    /// 0.4 plus the target's controller radius when the target has EnemyCommonData; other targets
    /// give 0.4. Example: an enemy radius of 0.6 gives 1.0.
    /// </summary>
    internal float GetHitDistance()
    {
        float radius = 0.4f;
        float enemyRadius = 0f;
        if (target != null)
        {
            EnemyCommonData enemyData = target.GetComponent<EnemyCommonData>();
            if (enemyData != null)
            {
                enemyRadius = enemyData.charaController.radius;
            }
        }
        return radius + enemyRadius;
    }

    /// <summary>
    /// Spawns the effect at pos, plays a fixed sound on the NPC, then hits living enemies within 3
    /// units of the NPC's position, not of pos. It does not set a status or end the ability.
    /// </summary>
    internal virtual IEnumerator SummonedNpcBomb(CombatAttributes npc, Vector3 pos, Ability newAbility)
    {
        Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab, pos, Quaternion.identity);
        //Sound Effect
        SoundUtility.PlaySE(npc.gameObject, "SYSTEM_KIZUNA_CLASSZERO_START");


        EnemyCommonData[] allEnemies = MissionEnemyManager.Instance.GetAllEnemiesAlive();
        IEnumerable<CombatAttributes> availableTargets = from theTarget in allEnemies where Vector3.Distance(theTarget.transform.position, npc.transform.position) < 3 select theTarget.GetComponent<CombatAttributes>();
        CombatAttributes[] allTargets = availableTargets.ToArray();
        foreach (CombatAttributes availableOne in allTargets)
        {
            if (availableOne != null)
            {
                Damage.MeleeAbilityDamage(Damage.AttackType.Physical, newAbility, npc, availableOne);

                // The knock-back debuff gets pos as its center, so targets are pushed away from
                // the blast point even though range is measured from the NPC.
                BlownOffTheCenter blownOff = availableOne.thisCharacter.AttachDebuff(BattleDebuffType.BlownOffTheCenter, 2, 1f) as BlownOffTheCenter;
                blownOff.pos = pos;
            }


        }

        yield return true;
    }
}
