/*
 * Plays a six-missile volley from an enemy. MakeEffect loads up to three prefabs, then fires three
 * left/right pairs of missiles 0.2 s apart from points near the WaistSlide object, re-creating a
 * muzzle effect with each pair. While they fly, FlyTowardsTarget steers each missile toward the
 * target's hit point plus a per-pair offset read from the missileTarget tables at index mode,
 * which MakeEffect raises step by step so the fan closes in. MissileHit does its work once,
 * whether the lead missile comes within 1.5 units or the timed call in MakeEffect reaches it,
 * spawning hit effects and starting the damage coroutine. End destroys the objects still held.
 */
using System.Collections;
using ELLATEC.Common;
using UnityEngine;

/// <summary>
/// Ability effect generator (non-AMS side wrapper) used to control enemy ability rendering
/// </summary>
class AbilityEffect_3000431 : AbilityEffectEx
{
    EnemyCommonData thisEnemy;       	// attacker's data
    GameObject[] projectileSub;   		// missile object
    GameObject[] hitEffectSub;    		// hit effect object
    float dis;         					// ammunition target distance
    Vector3[] missileTarget1;  			// pitch first missile target coordinates 
    Vector3[] missileTarget2;  			// pitch second missile target coordinates 
    Vector3[] missileTarget3;  			// pitch third missile target coordinates 
    /// <summary>
    /// Index into the three missileTarget tables. It starts from its default of 0 and, when the
    /// missile prefab loaded, MakeEffect raises it four times, so it reaches 4, the last entry of
    /// each five-entry table.
    /// </summary>
    int mode; 

    /// <summary>
    /// Effect upon execution
    /// </summary>
    /// <returns> enumerator </returns> 
    internal override IEnumerator MakeEffect()
    {
        SoundUtility.PlayNpcVoice("QATOR_ATTACK_BIG");
        hitEffectSound = null;
        thisEnemy = enemyController.thisEnemy;
        // Five missile slots plus projectile make six missiles in three left/right pairs; the two
        // hit-effect slots match the two friend characters that MissileHit can mark.
        projectileSub = new GameObject[5];
        hitEffectSub = new GameObject[2];
        projectileSub[0] = null;
        projectileSub[1] = null;
        projectileSub[2] = null;
        projectileSub[3] = null;
        projectileSub[4] = null;
        // Offset tables, one per pair, indexed by mode: each row is added to the target's hit
        // point, with x negated for the left missile of the pair. Rows shrink as mode rises, so
        // aim points close in; for missileTarget3, mode 0 aims at hit point + (32, 7, 12) and
        // (-32, 7, 12), mode 4 at (2, -3, 0) and (-2, -3, 0). The widest table goes to the
        // widest-spawned pair.
        missileTarget1 = new Vector3[5];
        missileTarget1[0].Set(8.0f,9.0f,12.0f);
        missileTarget1[1].Set(4.0f,8.0f,9.0f);
        missileTarget1[2].Set(2.0f,6.0f,6.0f);
        missileTarget1[3].Set(1.0f,3.0f,3.0f);
        missileTarget1[4].Set(0.0f,-2.0f,0.0f);
        missileTarget2 = new Vector3[5];
        missileTarget2[0].Set(16.0f,8.5f,12.0f);
        missileTarget2[1].Set(8.0f,7.5f,9.0f);
        missileTarget2[2].Set(4.0f,5.5f,6.0f);
        missileTarget2[3].Set(2.0f,2.0f,3.0f);
        missileTarget2[4].Set(1.0f,-2.5f,0.0f);
        missileTarget3 = new Vector3[5];
        missileTarget3[0].Set(32.0f,7.0f,12.0f);
        missileTarget3[1].Set(16.0f,6.0f,9.0f);
        missileTarget3[2].Set(8.0f,4.0f,6.0f);
        missileTarget3[3].Set(4.0f,1.0f,3.0f);
        missileTarget3[4].Set(2.0f,-3.0f,0.0f);
        
        projectilePrefab = null;
        rootEffectPrefab = null;
        targetEffectPrefab = null;
        // A prefab is loaded only if its key exists; a missing key leaves the prefab null, and
        // every later step that would spawn that object is skipped.
        if (thisEnemy.GetAbilityPrefabKey3a() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
                thisEnemy.GetAbilityPrefabKey3a(), res => projectilePrefab = res));
        }
        if (thisEnemy.GetAbilityPrefabKey3b() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
                thisEnemy.GetAbilityPrefabKey3b(), res => rootEffectPrefab = res));
        }
        if (thisEnemy.GetAbilityPrefabKey3c() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
                thisEnemy.GetAbilityPrefabKey3c(), res => targetEffectPrefab = res));
        }
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.5f));
        // The spawn point is looked up by object name on each run; every muzzle effect and missile
        // below is placed relative to its position.
        rootTransform = GameObject.Find("WaistSlide").transform;
        if (projectilePrefab != null)
        {
            // Flight flags are set only when a missile prefab loaded; hit stays false until
            // MissileHit runs.
            launched = true;
            hit = false;
        }
        if (rootEffectPrefab != null)
        {
            // Muzzle effect sits 0.3 units left, 1.5 up and 6 forward of the spawn point; it is
            // destroyed and re-created with each pair, so one flash shows per shot.
            rootEffect = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab,
                    rootTransform.position + Vector3.left * 0.3f + Vector3.up * 1.5f + Vector3.forward * 6.0f, Quaternion.identity);
        }
        else
        {
            rootEffect = null;
        }
        SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_ARMOR_ZERO_01_ACTION_1_SHOT");
        if (projectilePrefab != null)
        {
            // First pair: projectile spawns 0.6 units left of projectileSub[0], then each is
            // turned toward, and moved by, a mirrored offset. Traced: projectile goes from root +
            // (-0.6, 1.5, 6) to root + (-2.1, 3.5, 8); projectileSub[0] goes from root + (0, 1.5,
            // 6) to root + (1.5, 3.5, 8).
            projectile = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab,
                    rootTransform.position + Vector3.left * 0.6f + Vector3.up * 1.5f + Vector3.forward * 6.0f, Quaternion.identity);
            projectileSub[0] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab,
                    rootTransform.position + Vector3.up * 1.5f + Vector3.forward * 6.0f, Quaternion.identity);

            projectile.transform.LookAt(projectile.transform.position + Vector3.left * 1.5f + Vector3.up * 2.0f 
            	+ Vector3.forward * 2.0f);
            projectileSub[0].transform.LookAt(projectileSub[0].transform.position + Vector3.right * 1.5f + Vector3.up * 2.0f 
            	+ Vector3.forward * 2.0f);
            projectile.transform.position += Vector3.left * 1.5f + Vector3.up * 2.0f + Vector3.forward * 2.0f;
            projectileSub[0].transform.position += Vector3.right * 1.5f + Vector3.up * 2.0f + Vector3.forward * 2.0f;
        }
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
        if (rootEffect != null)
        {
            Destroy(rootEffect);
        }
        if (rootEffectPrefab != null)
        {
            rootEffect = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab,
                    rootTransform.position + Vector3.left * 0.3f + Vector3.up * 1.5f + Vector3.forward * 6.0f, Quaternion.identity);
        }
        else
        {
            rootEffect = null;
        }
        if (projectilePrefab != null)
        {
            // Second pair spreads wider, 2.5 units sideways and 1.8 up; projectileSub[1] ends at
            // root + (-3.1, 3.3, 8).
            projectileSub[1] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab,
                    rootTransform.position + Vector3.left * 0.6f + Vector3.up * 1.5f + Vector3.forward * 6.0f, Quaternion.identity);
            projectileSub[2] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab,
                    rootTransform.position + Vector3.up * 1.5f + Vector3.forward * 6.0f, Quaternion.identity);

            projectileSub[1].transform.LookAt(projectileSub[1].transform.position + Vector3.left * 2.5f + Vector3.up * 1.8f 
            	+ Vector3.forward * 2.0f);
            projectileSub[2].transform.LookAt(projectileSub[2].transform.position + Vector3.right * 2.5f + Vector3.up * 1.8f 
            	+ Vector3.forward * 2.0f);
            projectileSub[1].transform.position += Vector3.left * 2.5f + Vector3.up * 1.8f + Vector3.forward * 2.0f;
            projectileSub[2].transform.position += Vector3.right * 2.5f + Vector3.up * 1.8f + Vector3.forward * 2.0f;
            // mode becomes 1 here, moving every missile's aim to the next, closer row of its
            // table.
            mode ++;
        }
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
        if (rootEffect != null)
        {
            Destroy(rootEffect);
        }
        if (rootEffectPrefab != null)
        {
            rootEffect = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab,
                    rootTransform.position + Vector3.left * 0.3f + Vector3.up * 1.5f + Vector3.forward * 6.0f, Quaternion.identity);
        }
        else
        {
            rootEffect = null;
        }
        if (projectilePrefab != null)
        {
            // Third pair spreads 4 units sideways and 1.5 up, the widest fan of the three.
            projectileSub[3] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab,
                    rootTransform.position + Vector3.left * 0.6f + Vector3.up * 1.5f + Vector3.forward * 6.0f, Quaternion.identity);
            projectileSub[4] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab,
                    rootTransform.position + Vector3.up * 1.5f + Vector3.forward * 6.0f, Quaternion.identity);
            
            projectileSub[3].transform.LookAt(projectileSub[3].transform.position + Vector3.left * 4.0f + Vector3.up * 1.5f 
            	+ Vector3.forward * 2.0f);
            projectileSub[4].transform.LookAt(projectileSub[4].transform.position + Vector3.right * 4.0f + Vector3.up * 1.5f 
            	+ Vector3.forward * 2.0f);
            projectileSub[3].transform.position += Vector3.left * 4.0f + Vector3.up * 1.5f + Vector3.forward * 2.0f;
            projectileSub[4].transform.position += Vector3.right * 4.0f + Vector3.up * 1.5f + Vector3.forward * 2.0f;
            // mode becomes 2.
            mode ++;
        }
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
        if (projectilePrefab != null)
        {
            // No new missiles here; these two steps only raise mode to 3 and then 4, tightening
            // the aim at 0.2 s intervals.
            mode ++;
        }
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
        if (projectilePrefab != null)
        {
            mode ++;
        }
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
        // Timed hit: MissileHit runs 0.5 s after the last aim change even if no missile came
        // close; if the distance check already triggered it, the hit flag makes this call do
        // nothing.
        MissileHit();
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
        // The ability resolves 0.5 s after the hit, then End removes whatever remains.
        enemyController.status = AbilityController.AbilityStatus.Resulted;
        End();
        yield return true;
    }

    /// <summary>
    /// Missile hit confirmation
    /// </summary>
    /// <returns> enumerator </returns> 
    IEnumerator checkHit()
    {
        // Yields a single false while no hit is recorded; once hit is true the sequence is empty.
        if (!hit) {
            yield return false;
        }
    }
    
    

    /// <summary>
    /// Flies the missile pairs along their fanned paths towards the target.
    /// </summary>
    internal override void FlyTowardsTarget()
    {
        // Each call advances all six missiles by one step. Each missile looks at its own aim point
        // and covers a fraction of the remaining gap: Time.deltaTime * projectileSpeed divided by
        // 8 for the outer pair, 10 for the middle and 12 for the inner, so outer missiles close
        // fastest. With a fraction of 0.1, a missile keeps 90% of its gap after each call.
        Vector3 missileTargetTempPos = missileTarget3[mode];
        Vector3 targetPos = target.thisCharacter.abilityHitEffectRoot.position + missileTargetTempPos;
        if (projectileSub[4] != null)
        {
            projectileSub[4].transform.LookAt(targetPos);
            projectileSub[4].transform.position = Vector3.Lerp(projectileSub[4].transform.position, targetPos,
                Time.deltaTime * projectileSpeed / 8.0f);
        }


        // Negating x mirrors the same row for the left missile of the pair. Slots [4], [2] and [0]
        // take +x, the right side; slots [3], [1] and projectile take -x.
        missileTargetTempPos.x = -missileTargetTempPos.x;
        targetPos = target.thisCharacter.abilityHitEffectRoot.position + missileTargetTempPos;
        if (projectileSub[3] != null)
        {
            projectileSub[3].transform.LookAt(targetPos);
            projectileSub[3].transform.position = Vector3.Lerp(projectileSub[3].transform.position, targetPos,
                Time.deltaTime * projectileSpeed / 8.0f);
        }

        missileTargetTempPos = missileTarget2[mode];
        targetPos = target.thisCharacter.abilityHitEffectRoot.position + missileTargetTempPos;
        if (projectileSub[2] != null)
        {
            projectileSub[2].transform.LookAt(targetPos);
            projectileSub[2].transform.position = Vector3.Lerp(projectileSub[2].transform.position, targetPos,
                Time.deltaTime * projectileSpeed / 10.0f);
        }


        missileTargetTempPos.x = -missileTargetTempPos.x;
        targetPos = target.thisCharacter.abilityHitEffectRoot.position + missileTargetTempPos;
        if (projectileSub[1] != null)
        {
            projectileSub[1].transform.LookAt(targetPos);
            projectileSub[1].transform.position = Vector3.Lerp(projectileSub[1].transform.position, targetPos,
                Time.deltaTime * projectileSpeed / 10.0f);
        }

        missileTargetTempPos = missileTarget1[mode];
        targetPos = target.thisCharacter.abilityHitEffectRoot.position + missileTargetTempPos;
        projectileSub[0].transform.LookAt(targetPos);
        projectileSub[0].transform.position = Vector3.Lerp(projectileSub[0].transform.position, targetPos,
            Time.deltaTime * projectileSpeed / 12.0f);


        missileTargetTempPos.x = -missileTargetTempPos.x;
        targetPos = target.thisCharacter.abilityHitEffectRoot.position + missileTargetTempPos;
        projectile.transform.LookAt(targetPos);
        projectile.transform.position = Vector3.Lerp(projectile.transform.position, targetPos,
            Time.deltaTime * projectileSpeed / 12.0f);

        // Only the projectile's distance to the hit point itself, not to its offset aim point, is
        // tested against 1.5. Its aim at mode 4 is hit point + (0, -2, 0), so a projectile
        // settling there stays 2 units away, and the hit then comes from the timed call in
        // MakeEffect.
        dis = Vector3.Distance(projectile.transform.position, target.thisCharacter.abilityHitEffectRoot.position);
        if (dis < 1.5f)
        {
            MissileHit();
        }
    }

    /// <summary>
    /// The body runs once per launch: hit is set last, so later calls from the distance check or
    /// from MakeEffect do nothing.
    /// </summary>
    internal void MissileHit(){
        if (!hit) {
            if (targetEffectPrefab != null)
            {
                // A hit effect is spawned on each friend that exists and has HP above 0; a slot
                // whose friend is missing or at 0 HP is left unchanged.
                if (mission.friendA != null && mission.friendA.attribute.HP > 0){
                    hitEffectSub[0] = Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab,
                        mission.friendA.abilityHitEffectRoot.position, Quaternion.identity);
                }
                
                if (mission.friendB != null && mission.friendB.attribute.HP > 0){
                    hitEffectSub[1] = Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab,
                        mission.friendB.abilityHitEffectRoot.position, Quaternion.identity);
                }
            }
            else
            {
                hitEffectSub[0] = null;
                hitEffectSub[1] = null;
            }

            // The damage coroutine starts at the target's hit point. Every missile is then
            // destroyed and its slot nulled, so End skips it.
            StartCoroutine(MakeAbilityEffectOnTarget(target.thisCharacter.abilityHitEffectRoot.position));
            for (int i = 0; i < projectileSub.Length; i++)
            {
                if (projectileSub[i] != null)
                {
                    Destroy(projectileSub[i]);
                    projectileSub[i] = null;
                }
            }
            Destroy(projectile);
            projectile = null;
            hit = true;
        }
    }

    /// <summary>
    /// Effect when hit
    /// </summary>
    /// <param name="pos">target position</param>
    /// <returns> enumerator </returns> 
    internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
    {
        SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_ARMOR_ZERO_01_ACTION_1_HIT");
        // Remaining raid time is truncated to whole seconds. A timeLeft of 0.7 becomes 0 and the
        // rocket step is skipped, while 1.2 becomes 1 and it runs. The hit sound plays either way.
        int time = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
		if (time > 0)
		{
			yield return StartCoroutine(PhysicalRocket(true, pos, true));
		}
        yield return true;
    }
    /// <summary>
    /// End of effect
    /// </summary>
    internal override void End()
    {
        // Destroys what is still held, including the friend hit effects from MissileHit, before
        // the base cleanup.
        if (rootEffect != null)
        {
            Destroy(rootEffect);
        }
        if (projectile != null)
        {
            Destroy(projectile);
        }
        if (hitEffect != null)
        {
            Destroy(hitEffect);
        }
        for (int i = 0; i < projectileSub.Length; i++)
        {
            if (projectileSub[i] != null)
            {
                Destroy(projectileSub[i]);
            }
        }
        for (int i = 0; i < hitEffectSub.Length; i++)
        {
            if (hitEffectSub[i] != null)
            {
                Destroy(hitEffectSub[i]);
            }
        }
        base.End();
    }
}
