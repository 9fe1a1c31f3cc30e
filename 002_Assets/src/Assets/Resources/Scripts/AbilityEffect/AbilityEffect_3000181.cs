/*
 * Plays one enemy discharge ability. It loads a prefab and spawns it 4.75 units above the enemy,
 * then turns on the raid extra camera with fixed offsets for one second. After that it plays a
 * sound and shakes the camera. It then hits the player's hit-effect root through
 * MakeAbilityEffectOnTarget, which bombs only while raid time remains. End destroys the spawned
 * effects and any non-null entries of commonHitEffect.
 */
using UnityEngine;
using System.Collections;

class AbilityEffect_3000181 : AbilityEffectEx
{
	private EnemyCommonData thisEnemy;
	private GameObject[] commonHitEffect;

	internal override void OnDestroy()
	{
		rootEffectPrefab = null;
		base.OnDestroy();
	}

	internal override IEnumerator MakeEffect()
	{
		// 384 slots (24 × 16), allocated first because End walks the whole array.
		commonHitEffect = new GameObject[24 * 16];

		thisEnemy = enemyController.thisEnemy;

		this.rootEffectPrefab = null;

		// Load Effect
		if (thisEnemy.GetAbilityPrefabKey5a() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetAbilityPrefabKey5a(),
				(res) => { rootEffectPrefab = res; }));
		}

		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));

		//Instantiate Chant Effect
		if (rootEffectPrefab != null)
		{
			//-------------------------------------------------------
			// Spawn effect on thisEnemy, without projectile.
			this.rootEffect = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab, 
				thisEnemy.transform.position + Vector3.up * 4.75f, Quaternion.identity);
		}
		else
		{
			this.rootEffect = null;
		}

		//-------------------------------------------------------
		// Extra Camera.
		MissionCamera mCamera = MissionCamera.Instance;

		mCamera.raidExtraCameraPosOffset.x = 0.0f;
		mCamera.raidExtraCameraPosOffset.y = 10.0f;
		mCamera.raidExtraCameraPosOffset.z = -30.0f;
		mCamera.raidExtraCameraRotOffset.x = 5.0f;
		mCamera.raidExtraCameraRotOffset.y = 0.0f;
		mCamera.raidExtraCamera = true;

		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.0f));

		SoundUtility.PlaySE(MissionCamera.Instance.gameObject, "COMBAT_M_PANZER_01_BIG_DISCHARGE");

		MissionCamera.Instance.raidExtraCamera = false;

		// The shake begins 0.65 seconds after this call and lasts 2 seconds, so it overlaps the
		// 0.75-second wait and the hit that follows.
		iTween.ShakePosition(MissionCamera.Instance.gameObject,
				iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.05f),
					"isloacl", true,
					"time", 2.0f,
					"delay", 0.65f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.75f));

		//-------------------------------------------------------
		// Make Damage Effect without direction.
		target = MissionController.Instance.thePlayer.attribute;

		// Started without yielding, so the bomb runs alongside the 1.5-second wait instead of
		// delaying it.
		StartCoroutine(MakeAbilityEffectOnTarget(target.thisCharacter.abilityHitEffectRoot.position));

		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.5f));

		//---------------------------------
		//領域演出削除フラグ
		enemyController.status = AbilityController.AbilityStatus.Resulted;
		End();

		yield return true;
	}

	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
	{
		// The cast truncates, so 0.9 seconds left becomes 0 and no bomb is made.
		int time = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;

		if (time > 0)
		{
			yield return StartCoroutine(Bomb(pos, true));
		}

		yield return true;
	}

	internal override void End()
	{
		if (rootEffect != null) { GameObject.Destroy(rootEffect); }
		if (projectile != null)	{ GameObject.Destroy(projectile); }
		if (hitEffect != null) { GameObject.Destroy(hitEffect); }

		// Every slot is checked, and only non-null entries are destroyed.
		for (int discharge = 0; discharge < commonHitEffect.Length; discharge++)
		{
			if (commonHitEffect[discharge] != null) { GameObject.Destroy(commonHitEffect[discharge]); }
		}

		base.End();
	}

}
