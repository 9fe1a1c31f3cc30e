/*
 * Fires four missiles from the enemy's LeftGun_eff point, 0.2 s apart, each homing straight on the
 * target's hit point. MakeEffect loads the missile and hit-effect prefabs and spawns the missiles
 * into projectileSub. 0.5 s after the last launch it marks the ability Resulted, clears breaking
 * sights and calls End. FlyTowardsTarget moves each live missile and, when one arrives within 1
 * unit, starts MakeAbilityEffectOnTarget, which spawns a hit effect and deals damage, so each
 * arriving missile deals its own hit. End destroys missiles still in flight, which therefore deal
 * no damage.
 */
using System.Collections;
using ELLATEC.Common;
using UnityEngine;

/// <summary>
/// Ability effect generator (non-AMS side wrapper) used to control enemy ability rendering
/// </summary>
class AbilityEffect_3000441 : AbilityEffectEx
{
    float dis;	// Distance to hit
    EnemyCommonData thisEnemy;              // attacker's data
    GameObject[] projectileSub;           // missile object

    /// <summary>
    /// Effect upon execution
    /// </summary>
    /// <returns> enumerator </returns> 
    internal override IEnumerator MakeEffect()
    {
        SoundUtility.PlayRandomNpcVoice("QATOR_ATTACK");
        // Set here so MakeAbilityEffectOnTarget plays this sound on each missile hit.
        hitEffectSound = "COMBAT_M_ARMOR_ZERO_01_ACTION_3_HIT";
        thisEnemy = enemyController.thisEnemy;
        
        projectilePrefab = null;
        targetEffectPrefab = null;
        if (thisEnemy.GetAbilityPrefabKey4a() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
                thisEnemy.GetAbilityPrefabKey4a(), res => projectilePrefab = res));
        }
        if (thisEnemy.GetAbilityPrefabKey4b() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
                thisEnemy.GetAbilityPrefabKey4b(), res => targetEffectPrefab = res));
        }
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.0f));

        // Missiles spawn at this named object's position with no rotation; FlyTowardsTarget turns
        // them toward the target.
        rootTransform = GameObject.Find("LeftGun_eff").transform;
        // Flags are set before any missile exists; hit becomes true only when the fourth missile
        // lands.
        launched = true;
        hit = false;
        projectileSub = new GameObject[4];

        projectileSub[0] = null;
        projectileSub[1] = null;
        projectileSub[2] = null;
        projectileSub[3] = null;
        if (projectilePrefab != null){
            // Each spawn stores the missile in its slot and also in projectile, so projectile ends
            // up holding the last one fired.
            projectileSub[0] = projectile = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransform.position, Quaternion.identity);
        }
        SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_ARMOR_ZERO_01_ACTION_3_SHOT");
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
        if (projectilePrefab != null){
            projectileSub[1] = projectile = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransform.position, Quaternion.identity);
        }
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
        if (projectilePrefab != null){
            projectileSub[2] = projectile = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransform.position, Quaternion.identity);
        }
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
        if (projectilePrefab != null){
            projectileSub[3] = projectile = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransform.position, Quaternion.identity);
        }
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
        SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_ARMOR_ZERO_01_ACTION_3_02_MOVE");
        // 0.5 s after the fourth launch, the ability resolves and End removes any missiles still
        // flying, whether or not they landed.
        enemyController.status = AbilityController.AbilityStatus.Resulted;
        BreakingSightManager.Instance.DestroyAllBreakingSight();
        End();
        yield return true;
    }

    /// <summary>
    /// Missile hit confirmation
    /// </summary>
    /// <returns> enumerator </returns> 
    IEnumerator checkHit()
    {
        if (!hit) {
            yield return false;
        }
    }

    /// <summary>
    /// By targeting
    /// </summary>
    internal override void FlyTowardsTarget()
    {
        // Every live slot aims at the hit point itself and covers Time.deltaTime * projectileSpeed
        // * 2.5 of the remaining gap per call; Lerp clamps that fraction to 1, which lands the
        // missile at once. With a fraction of 0.25, a missile 8 units away is under 1.0 after
        // eight calls (8 × 0.75^8 ≈ 0.80).
        Vector3 targetPos = target.thisCharacter.abilityHitEffectRoot.position;

		for (int i = 0; i < 4 ; ++i)
		{
			if(projectileSub [i] != null)
			{
				projectileSub[i].transform.LookAt(targetPos);
				projectileSub[i].transform.position = Vector3.Lerp(projectileSub[i].transform.position, targetPos, Time.deltaTime * projectileSpeed * 2.5f);
							
				dis = Vector3.Distance(projectileSub[i].transform.position, targetPos);
				if (dis < 1.0f) {					
					StartCoroutine(MakeAbilityEffectOnTarget(target.thisCharacter.abilityHitEffectRoot.position));
					Destroy (projectileSub[i].gameObject);
					projectileSub[i] = null;
					// Only the fourth slot's arrival sets hit, since it fires last; earlier
					// arrivals still deal their own damage.
					if(i == 3){
						hit = true;						
					}
				}
			}
		}		
    }

    /// <summary>
    /// Effect when hit
    /// </summary>
    /// <param name="pos">target position</param>
    /// <returns> enumerator </returns> 
    internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
    {
        // Each hit spawns its own effect at the arrival point and replaces the hitEffect reference
        // with it.
        if (targetEffectPrefab != null)
        {
            hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab, 
                pos, Quaternion.identity);
        }
        else
        {
            hitEffect = null;
        }
        if (hitEffectSound != null) {
            SoundUtility.PlaySE(thisEnemy.gameObject, hitEffectSound);
        }
		// Remaining raid time is truncated to whole seconds, so damage is dealt only when at least
		// one full second remains; a timeLeft of 0.9 becomes 0 and deals none.
		int time = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
		if (time > 0)
		{
			Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, thisEnemy.attribute, target);
		}
        yield return true;
    }

    /// <summary>
    /// End of effect
    /// </summary>
    internal override void End()
    {
        if (projectile != null)
        {
            Destroy(projectile);
        }
        if (hitEffect != null)
        {
            Destroy(hitEffect);
        }
         // projectileSub stays null until MakeEffect allocates it after loading and the first
         // wait, so this check covers End running before that point.
         if (projectileSub != null) 
         {
	        for (int i = 0; i < projectileSub.Length; i++)
	        {
	            if (projectileSub[i] != null)
	            {
	                Destroy(projectileSub[i]);
	            }
	        }
        }
        base.End();
    }
}
