/*
 * Caches effect prefabs by effect key. Each entry records the load level (player, friend or enemy)
 * that first loaded it, plus a release mark. Loading walks an ability's effect keys one at a time,
 * taking each prefab from PreloadManager when present and otherwise from
 * AbilityEffectDefinition.GetExternalEffectPrefab. For summon-NPC abilities it then recurses into
 * the abilities of the summoned NPC's chains. Release is two-step: PreRelease marks one level's
 * entries, a later load of the same key clears the mark, and Release drops whatever is still
 * marked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class AbilityEffectPrefabManager : MonoBehaviour
{
    /// <summary>
    /// An entry keeps the level of its first load; loading the same key again at another level
    /// leaves the level unchanged.
    /// </summary>
    private Dictionary<string, StatusData> AbilityEffect_Dictionary = new Dictionary<string, StatusData>();

    internal enum LOAD_LEVEL
    {
        PLAYER = 0,
        FRIEND = 1,
        ENEMY = 2,
    }

    private class StatusData
    {
        internal LOAD_LEVEL LoadLevel;
        internal GameObject Prefab;
        internal bool ReleaseFlag;
    }

    /// <summary>
    /// Only sets marks; nothing is removed until Release runs.
    /// </summary>
    internal void PreRelease(LOAD_LEVEL level)
    {
        foreach (var keyValue in this.AbilityEffect_Dictionary)
        {
            if (level != keyValue.Value.LoadLevel) continue;
            keyValue.Value.ReleaseFlag = true;
        }
    }

    internal IEnumerator LoadPlayerAbilityPrefab(int ability, bool isFriend)
    {
        // Defaults the ability level to 1.
        yield return this.LoadPlayerAbilityPrefab(ability, 1, isFriend);
    }

    internal IEnumerator LoadPlayerAbilityPrefab(int ability, int level, bool isFriend)
    {
        bool isEnd = false;

        // Runs the callback version on this component and polls a local flag each frame until it
        // reports completion.
        this.StartCoroutine(LoadPlayerAbilityPrefab(ability, level, isFriend, () => isEnd = true));

        while (!isEnd)
        {
            yield return null;
        }
    }

    internal IEnumerator LoadPlayerAbilityPrefab(int ability, int level, bool isFriend, System.Action onComleted)
    {
        // For example, ID 1234 becomes 51234 and 9999 becomes 59999, while 10000 stays 10000
        // because 60000 fails the test.
        if (ability + 50000 < 60000)	// Ability.GetOffsetAbilityID と同じ：ID 60000 以上のアビリティはずらさない
        ability += 50000;

        // isFriend picks FRIEND instead of PLAYER as the level tag for newly cached entries.
        yield return StartCoroutine(LoadAbilityPrefab(Database<AbilityDatabase, AbilityData>.Get(ability), isFriend ? LOAD_LEVEL.FRIEND : LOAD_LEVEL.PLAYER, onComleted));
    }

    internal IEnumerator LoadEnemyAbilityPrefab(int ability)
    {
        bool isEnd = false;

        // Enemy abilities come from their own database and are tagged ENEMY.
        this.StartCoroutine(LoadAbilityPrefab(Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(ability), LOAD_LEVEL.ENEMY, () => isEnd = true));

        while (!isEnd)
        {
            yield return null;
        }
    }
    
    internal IEnumerator LoadAbilityPrefab(CommonAbilityData abilityData, LOAD_LEVEL level)
    {
        bool isEnd = false;

        this.StartCoroutine(LoadAbilityPrefab(abilityData, 1, level, () => isEnd = true));

        while (!isEnd)
        {
            yield return null;
        }
    }

    internal IEnumerator LoadAbilityPrefab(CommonAbilityData abilityData, LOAD_LEVEL level, System.Action onComleted)
    {
        yield return StartCoroutine(LoadAbilityPrefab(abilityData, 1, level, onComleted));
    }

    internal IEnumerator LoadAbilityPrefab(CommonAbilityData abilityData, int abilityLevel, LOAD_LEVEL level, System.Action onComleted)
    {
        // Keys load strictly one after another; a null or empty key completes at once.
        for (int i = 0; i < CommonAbilityData.EFFECT_KEY_NUM; i++)
        {
            string key = abilityData.GetEffectKey(i);
            bool isEnd = false;

            this.StartCoroutine(LoadEffectKey(key, level, () => isEnd = true));

            while (!isEnd)
            {
                yield return null;
            }
        }

        if (abilityData.category_id == AbilityCategory.SummonNpc)
        {
            // For example, reinforcement_group_id 3 at ability level 2 gives NPC ID 3002.
            int npcID = 1000 * abilityData.reinforcement_group_id + abilityLevel;
            SummonedNpcData summonedNpcData = Database<SummonedNpcDatabase, SummonedNpcData>.Get(npcID);
            // With no NPC entry for that ID, the chain abilities are skipped and only the
            // ability's own keys are loaded.
            if (summonedNpcData != null)
            {
                int[] npcChains = new[]{ summonedNpcData.ability_chain_1_id, summonedNpcData.ability_chain_2_id, summonedNpcData.ability_chain_3_id, summonedNpcData.ability_chain_4_id };
                foreach (var chainId in npcChains)
                {
                    // Chain slots holding INVALID_ID are unused and skipped.
                    if (chainId == GlobalDefinition.INVALID_ID) continue;

                    NpcAbilityChainData npcChain = Database<NpcAbilityChainDatabase, NpcAbilityChainData>.Get(chainId);
                    int[] abilities = new[]{ npcChain.ability_1_id, npcChain.ability_2_id, npcChain.ability_3_id, npcChain.ability_4_id, npcChain.ability_5_id };
                    int[] levels = new[]{ npcChain.ability_1_level, npcChain.ability_2_level, npcChain.ability_3_level, npcChain.ability_4_level, npcChain.ability_5_level };
                    for (int i = 0; i < abilities.Length; ++i)
                    {
                        if (abilities[i] == GlobalDefinition.INVALID_ID) continue;

                        AbilityData data = Database<AbilityDatabase, AbilityData>.Get(abilities[i]);
                        if (data != null)
                        {
                            bool isEnd = false;

                            // Each chain ability loads with its own level from the chain and the
                            // caller's load level; a nested summon ability recurses again.
                            this.StartCoroutine(LoadAbilityPrefab(data, levels[i], level, () => isEnd = true));

                            while (!isEnd)
                            {
                                yield return null;
                            }
                        }
                    }
                }
            }
        }

        // Called only after every key and every nested ability has finished.
        onComleted();
    }

    internal IEnumerator LoadEffectKey(string effectKey, LOAD_LEVEL level)
    {
        // Supplies a no-op callback for callers that just yield.
        yield return StartCoroutine(LoadEffectKey(effectKey, level, () => { }));
    }

    internal IEnumerator LoadEffectKey(string effectKey, LOAD_LEVEL level, System.Action onComleted)
    {
        string key = effectKey;

        if (string.IsNullOrEmpty(key))
        {
            onComleted();
            yield break;
        }

        // Clearing the mark keeps an entry flagged by PreRelease from being dropped by the next
        // Release.
        if (AbilityEffect_Dictionary.ContainsKey(key))
        {
            AbilityEffect_Dictionary[key].ReleaseFlag = false;
            onComleted();
            yield break;
        }

        // A preloaded prefab is cached directly without any external load.
        GameObject cache = PreloadManager.GetPreloadedEffectKey(key);
        if (cache != null)
        {
            StatusData data = new StatusData();
            data.LoadLevel = level;
            data.Prefab = cache;
            data.ReleaseFlag = false;

            AbilityEffect_Dictionary.Add(key, data);

        }
        else
        {
            GameObject prefab = null;

            // Waits until a non-null prefab has been delivered before caching it.
            this.StartCoroutine(AbilityEffectDefinition.GetExternalEffectPrefab(key, (GameObject res) => prefab = res));

            while (prefab == null)
            {
                yield return null;
            }

            StatusData data = new StatusData();
            data.LoadLevel = level;
            data.Prefab = prefab;
            data.ReleaseFlag = false;

            AbilityEffect_Dictionary.Add(key, data);
        }


        onComleted();
    }

    internal void Release()
    {
        // Keys are collected first because removing from a Dictionary while enumerating it throws.
        List<string> releaseList = new List<string>();
        foreach (KeyValuePair<string, StatusData> keyValue in AbilityEffect_Dictionary)
        {
            if (keyValue.Value.ReleaseFlag)
            {
                releaseList.Add(keyValue.Key);
            }
        }
        foreach (string key in releaseList)
        {
            AbilityEffect_Dictionary[key].Prefab = null;
            AbilityEffect_Dictionary.Remove(key);
        }
    }

    internal void ReleaseAll()
    {
        // Only the stored objects are changed here, not the dictionary, so enumerating Keys stays
        // valid until Clear.
        foreach (string key in AbilityEffect_Dictionary.Keys)
        {
            AbilityEffect_Dictionary[key].Prefab = null;
        }

        AbilityEffect_Dictionary.Clear();
    }

    internal GameObject GetEffectPrefab(string key)
    {
        // An uncached key logs an error and returns null, which makes AbilityEffectDefinition fall
        // back to loading.
        if (!AbilityEffect_Dictionary.ContainsKey(key))
        {
            Debug.LogError("Prefab is not loaded:" + key);
            return null;
        }
        return AbilityEffect_Dictionary[key].Prefab;
    }
}
