/*
 * Keeps all behaviour of AbilityEffect_5100210 and overrides only LoadResources, which fills the
 * inherited bombEffectPrefab from its own key.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_5100710 : AbilityEffect_5100210
{
    protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(
            AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "PUDDINF_RANGE_ICE_L",
            (GameObject res) =>
            {
                // Set when the loader calls back; the outer yield waits for that before the method
                // continues.
                bombEffectPrefab = res;
            }
            ));
        yield return true; // 必ずCoroutineメソッドはこれをつけること！
    }
}
