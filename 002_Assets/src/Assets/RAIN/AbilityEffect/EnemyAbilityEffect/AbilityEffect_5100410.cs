/*
 * Keeps all behaviour of AbilityEffect_5101510 and overrides only LoadResources, to choose the
 * prefab placed in the inherited rangeEffectPrefab.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_5100410 : AbilityEffect_5101510
{
    protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(
            AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "PUDDINF_RANGE_FIRE_L",
            (GameObject res) =>
            {
                // Assigned when the coroutine delivers the loaded prefab; the outer yield waits
                // for that before finishing.
                rangeEffectPrefab = res;
            }
            ));
        yield return true; // 必ずCoroutineメソッドはこれをつけること！
    }
}
