/*
 * Keeps all behaviour of AbilityEffect_5101610 and overrides only LoadResources, which fills the
 * inherited rangeEffectPrefab from its own key.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_5100810 : AbilityEffect_5101610
{
    protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(
            AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "PUDDINF_RANGE_THUNDER_L",
            (GameObject res) =>
            {
                // Set by the loader callback; the outer yield holds LoadResources until that has
                // run.
                rangeEffectPrefab = res;
            }
            ));
        yield return true; // 必ずCoroutineメソッドはこれをつけること！
    }
}
