/// <summary>
/// Sets up the visual and sound resources for a series of numbered magic effects, with one small
/// class for each, and each class overrides the LoadResources coroutine of one of several shared
/// base classes. Every override starts nested fetches through
/// AbilityEffectDefinition.GetEffectPrefabCoroutine, one after another. Each fetch passes its
/// loaded GameObject to a callback that stores it in an inherited prefab field. After the fetches,
/// the override writes string sound keys into inherited shotSE and, except in the bomb classes,
/// hitSE; the rocket classes also set shotWaitTime and targetPosOffsetY. The base class decides
/// which middle prefab slot is filled: projectile, shotgun, missile or bomb.
/// </summary>
internal class AbilityEffect_1123 : AbilityEffect_ProcessMagicHolyDarkLite
{
	/// <summary>
	/// Runs the hand, projectile and hit fetches in that fixed order and assigns the sound keys
	/// only afterwards. By the time it yields true, every callback that was invoked has already
	/// stored its prefab on this instance.
	/// </summary>
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		// Yielding the object that StartCoroutine returns suspends this coroutine until the nested
		// fetch finishes. This keeps the three loads strictly sequential instead of overlapping.
		// Without the yield, the sound keys and the final true would be produced before any prefab
		// had arrived.
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("HOLY_MAZZLE", delegate(global::UnityEngine.GameObject res)
		{
			// The lambda captures this instance, so the prefab lands on the effect object that
			// started the load. If the fetch never invokes the callback, handEffectPrefab keeps
			// whatever value it held before.
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("FIRE_LITE_PROJECTILE", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("FIRE_LITE", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		// The sound keys are plain string assignments made without yielding, so they are set in
		// the same step that follows the last fetch. They are never awaited or loaded here.
		this.shotSE = "COMBAT_HOLY_SHOT_L";
		this.hitSE = "COMBAT_HOLY_HIT_L";
		// Yielding true gives the caller one last value before the iterator ends at the following
		// yield break. Code stepping this enumerator directly sees true as the final Current.
		yield return true;
		yield break;
	}
}
/// <summary>
/// Rifle layout with the _S blizzard keys. The muzzle, projectile and hit prefabs fill
/// handEffectPrefab, projectileEffectPrefab and hitEffectPrefab, the same three slots that the
/// HolyDarkLite class above fills.
/// </summary>
internal class AbilityEffect_1201 : AbilityEffect_ProcessMagicRF
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_MUZZLE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_PROJECTILE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_HIT_S", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		// The shot and hit keys share the COMBAT_BLIZZARD prefix across the whole _S group from
		// 1201 to 1205, followed by a weapon tag (RF, SHG, ROK, MIS or BOM).
		this.shotSE = "COMBAT_BLIZZARD_RF_SHOT_01";
		this.hitSE = "COMBAT_BLIZZARD_RF_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Shotgun layout: the middle fetch stores into shotgunEffectPrefab rather than
/// projectileEffectPrefab. A class copied from a rifle variant therefore needs its field changed as
/// well as its keys.
/// </summary>
internal class AbilityEffect_1202 : AbilityEffect_ProcessMagicSHG
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_MUZZLE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_PROJECTILE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.shotgunEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_HIT_S", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZARD_SHG_SHOT_01";
		this.hitSE = "COMBAT_BLIZZARD_SHG_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Rocket layout: it fills the same three slots as the rifle layout and then sets the two extra
/// timing and position fields that only rocket classes in this file touch.
/// </summary>
internal class AbilityEffect_1203 : AbilityEffect_ProcessMagicROK
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_MUZZLE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_PROJECTILE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_HIT_S", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZARD_ROK_SHOT_01";
		this.hitSE = "COMBAT_BLIZZARD_ROK_HIT_01";
		// Every rocket class here uses 0.1 for shotWaitTime, and only the offset varies by size.
		// Blizzard _S and _M use 0.2, blizzard _L and _LL use 0.1, and thunder _S uses 0.15.
		this.shotWaitTime = 0.1f;
		this.targetPosOffsetY = 0.2f;
		yield return true;
		yield break;
	}
}
/// <summary>
/// Missile layout: the middle fetch fills missileEffectPrefab; the hand and hit slots match the
/// other three-fetch layouts.
/// </summary>
internal class AbilityEffect_1204 : AbilityEffect_ProcessMagicMIS
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_MUZZLE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_PROJECTILE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.missileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_HIT_S", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZARD_MIS_SHOT_01";
		this.hitSE = "COMBAT_BLIZZARD_MIS_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Bomb layout: a single fetch into bombEffectPrefab, so only one nested coroutine is awaited
/// before the final true. No hand, projectile or hit prefab is requested.
/// </summary>
internal class AbilityEffect_1205 : AbilityEffect_ProcessMagicBOM
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_BOM_ROOT_S", delegate(global::UnityEngine.GameObject res)
		{
			this.bombEffectPrefab = res;
		}));
		// Bomb classes set shotSE only, so hitSE keeps whatever value it already had on this
		// instance.
		this.shotSE = "COMBAT_BLIZZARD_BOM_SHOT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Starts the _M group, 1206 to 1210, which repeats the base classes of 1201 to 1205 in the same
/// order. The prefab keys end in _M, and the sound keys use the COMBAT_BLIZZARA prefix.
/// </summary>
internal class AbilityEffect_1206 : AbilityEffect_ProcessMagicRF
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_MUZZLE_M", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_PROJECTILE_M", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_HIT_M", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZARA_RF_SHOT_01";
		this.hitSE = "COMBAT_BLIZZARA_RF_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Shotgun layout for _M: the middle fetch again targets shotgunEffectPrefab.
/// </summary>
internal class AbilityEffect_1207 : AbilityEffect_ProcessMagicSHG
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_MUZZLE_M", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_PROJECTILE_M", delegate(global::UnityEngine.GameObject res)
		{
			this.shotgunEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_HIT_M", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZARA_SHG_HIT_01";
		this.hitSE = "COMBAT_BLIZZARA_SHG_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Rocket layout for _M, with the same three fetches as the _S rocket and the _M prefab keys.
/// </summary>
internal class AbilityEffect_1208 : AbilityEffect_ProcessMagicROK
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_MUZZLE_M", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_PROJECTILE_M", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_HIT_M", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZARA_ROK_SHOT_01";
		this.hitSE = "COMBAT_BLIZZARA_ROK_HIT_01";
		// The wait time and offset match the _S rocket exactly (0.1 and 0.2), so only the prefab
		// and sound keys separate these two sizes.
		this.shotWaitTime = 0.1f;
		this.targetPosOffsetY = 0.2f;
		yield return true;
		yield break;
	}
}
/// <summary>
/// Missile layout for _M: the middle fetch fills missileEffectPrefab.
/// </summary>
internal class AbilityEffect_1209 : AbilityEffect_ProcessMagicMIS
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_MUZZLE_M", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_PROJECTILE_M", delegate(global::UnityEngine.GameObject res)
		{
			this.missileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_HIT_M", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZARA_MIS_SHOT_01";
		this.hitSE = "COMBAT_BLIZZARA_MIS_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Bomb layout for _M: a single fetch into bombEffectPrefab and a single sound key.
/// </summary>
internal class AbilityEffect_1210 : AbilityEffect_ProcessMagicBOM
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_BOM_ROOT_M", delegate(global::UnityEngine.GameObject res)
		{
			this.bombEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZARA_BOM_SHOT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Starts the _L group, 1211 to 1215, which uses the same base class order and the COMBAT_BLIZZAGA
/// sound prefix.
/// </summary>
internal class AbilityEffect_1211 : AbilityEffect_ProcessMagicRF
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_MUZZLE_L", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_PROJECTILE_L", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_HIT_L", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZAGA_RF_SHOT_01";
		this.hitSE = "COMBAT_BLIZZAGA_RF_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Shotgun layout for _L, filling handEffectPrefab, shotgunEffectPrefab and hitEffectPrefab in
/// turn.
/// </summary>
internal class AbilityEffect_1212 : AbilityEffect_ProcessMagicSHG
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_MUZZLE_L", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_PROJECTILE_L", delegate(global::UnityEngine.GameObject res)
		{
			this.shotgunEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_HIT_L", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZAGA_SHG_SHOT_01";
		this.hitSE = "COMBAT_BLIZZAGA_SHG_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Rocket layout for _L, with the _L prefab keys.
/// </summary>
internal class AbilityEffect_1213 : AbilityEffect_ProcessMagicROK
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_MUZZLE_L", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_PROJECTILE_L", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_HIT_L", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZAGA_ROK_SHOT_01";
		this.hitSE = "COMBAT_BLIZZAGA_ROK_HIT_01";
		this.shotWaitTime = 0.1f;
		// From this size on, the blizzard rocket offset is 0.1 instead of the 0.2 used by _S and
		// _M.
		this.targetPosOffsetY = 0.1f;
		yield return true;
		yield break;
	}
}
/// <summary>
/// Missile layout for _L, filling missileEffectPrefab in the middle.
/// </summary>
internal class AbilityEffect_1214 : AbilityEffect_ProcessMagicMIS
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_MUZZLE_L", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_PROJECTILE_L", delegate(global::UnityEngine.GameObject res)
		{
			this.missileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_HIT_L", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZAGA_MIS_SHOT_01";
		this.hitSE = "COMBAT_BLIZZAGA_MIS_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Bomb layout for _L: one fetch and one sound key.
/// </summary>
internal class AbilityEffect_1215 : AbilityEffect_ProcessMagicBOM
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_BOM_ROOT_L", delegate(global::UnityEngine.GameObject res)
		{
			this.bombEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZAGA_BOM_SHOT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Starts the _LL group, 1216 to 1220, with the COMBAT_BLIZZAJA sound prefix. It completes the four
/// sizes of the blizzard series, which is five classes per size.
/// </summary>
internal class AbilityEffect_1216 : AbilityEffect_ProcessMagicRF
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_MUZZLE_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_PROJECTILE_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_RIFLE_HIT_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZAJA_RF_SHOT_01";
		this.hitSE = "COMBAT_BLIZZAJA_RF_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Shotgun layout for _LL, filling shotgunEffectPrefab in the middle.
/// </summary>
internal class AbilityEffect_1217 : AbilityEffect_ProcessMagicSHG
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_MUZZLE_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_PROJECTILE_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.shotgunEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_SHOTGUN_HIT_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZAJA_SHG_HIT_01";
		this.hitSE = "COMBAT_BLIZZAJA_SHG_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Rocket layout for _LL, with the _LL prefab keys.
/// </summary>
internal class AbilityEffect_1218 : AbilityEffect_ProcessMagicROK
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_MUZZLE_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_PROJECTILE_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_ROCKET_HIT_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZAJA_ROK_SHOT_01";
		this.hitSE = "COMBAT_BLIZZAJA_ROK_HIT_01";
		// The values are the same as for _L (0.1 wait, 0.1 offset).
		this.shotWaitTime = 0.1f;
		this.targetPosOffsetY = 0.1f;
		yield return true;
		yield break;
	}
}
/// <summary>
/// Missile layout for _LL.
/// </summary>
internal class AbilityEffect_1219 : AbilityEffect_ProcessMagicMIS
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_MUZZLE_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_PROJECTILE_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.missileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_MISSILE_HIT_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZAJA_MIS_SHOT_01";
		this.hitSE = "COMBAT_BLIZZAJA_MIS_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Bomb layout for _LL: one fetch and one sound key.
/// </summary>
internal class AbilityEffect_1220 : AbilityEffect_ProcessMagicBOM
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BLIZZARD_BOM_ROOT_LL", delegate(global::UnityEngine.GameObject res)
		{
			this.bombEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_BLIZZAJA_BOM_SHOT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Same HolyDarkLite layout as class 1123: the HOLY_MAZZLE hand prefab and the same COMBAT_HOLY
/// shot and hit keys. Only the projectile and hit prefab keys differ between the two classes.
/// </summary>
internal class AbilityEffect_1223 : AbilityEffect_ProcessMagicHolyDarkLite
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("HOLY_MAZZLE", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BRIZZAR_LITE_PROJECTILE", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BRIZZAR_LITE", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_HOLY_SHOT_L";
		this.hitSE = "COMBAT_HOLY_HIT_L";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Starts the thunder _S group, 1301 to 1305, which follows the blizzard base class order (rifle,
/// shotgun, rocket, missile, bomb) with COMBAT_THUNDER sound keys.
/// </summary>
internal class AbilityEffect_1301 : AbilityEffect_ProcessMagicRF
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_MUZZLE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_PROJECTILE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_HIT_S", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_THUNDER_RF_SHOT_01";
		this.hitSE = "COMBAT_THUNDER_RF_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Shotgun layout for thunder _S, filling shotgunEffectPrefab in the middle.
/// </summary>
internal class AbilityEffect_1302 : AbilityEffect_ProcessMagicSHG
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_MUZZLE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_PROJECTILE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.shotgunEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_HIT_S", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_THUNDER_SHG_SHOT_01";
		this.hitSE = "COMBAT_THUNDER_SHG_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Rocket layout for thunder _S: three fetches, then the timing and offset fields.
/// </summary>
internal class AbilityEffect_1303 : AbilityEffect_ProcessMagicROK
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_MUZZLE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_PROJECTILE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_HIT_S", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_THUNDER_ROK_SHOT_01";
		this.hitSE = "COMBAT_THUNDER_ROK_HIT_01";
		// Thunder _S keeps the 0.1 wait but uses an offset of 0.15, which lies between the
		// blizzard _S value of 0.2 and the blizzard _L value of 0.1.
		this.shotWaitTime = 0.1f;
		this.targetPosOffsetY = 0.15f;
		yield return true;
		yield break;
	}
}
/// <summary>
/// Missile layout for thunder _S.
/// </summary>
internal class AbilityEffect_1304 : AbilityEffect_ProcessMagicMIS
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_MUZZLE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_PROJECTILE_S", delegate(global::UnityEngine.GameObject res)
		{
			this.missileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_HIT_S", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_THUNDER_MIS_SHOT_01";
		this.hitSE = "COMBAT_THUNDER_MIS_HIT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Bomb layout for thunder _S: one fetch into bombEffectPrefab.
/// </summary>
internal class AbilityEffect_1305 : AbilityEffect_ProcessMagicBOM
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		// Unlike the blizzard bomb keys, this prefab key spells out BOMB. Each string is passed to
		// the fetch unchanged, so copying between families needs the exact key.
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_BOMB_ROOT_S", delegate(global::UnityEngine.GameObject res)
		{
			this.bombEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_THUNDER_BOM_SHOT_01";
		yield return true;
		yield break;
	}
}
/// <summary>
/// Starts the thunder _M size with _M prefab keys and the COMBAT_THUNDARA sound prefix. It uses the
/// same rifle layout and slots as 1301.
/// </summary>
internal class AbilityEffect_1306 : AbilityEffect_ProcessMagicRF
{
	protected override global::System.Collections.IEnumerator LoadResources()
	{
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_MUZZLE_M", delegate(global::UnityEngine.GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_PROJECTILE_M", delegate(global::UnityEngine.GameObject res)
		{
			this.projectileEffectPrefab = res;
		}));
		yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_HIT_M", delegate(global::UnityEngine.GameObject res)
		{
			this.hitEffectPrefab = res;
		}));
		this.shotSE = "COMBAT_THUNDARA_RF_SHOT_01";
		this.hitSE = "COMBAT_THUNDARA_RF_HIT_01";
		yield return true;
		yield break;
	}
}
