/*
 * Front end for all sound effects, voices and background music. Callers pass master-data keys, and
 * the code resolves them to resource paths and hands the loaded clips to SoundManager for
 * playback. Clips come from several sources tried in order: long-lived resident caches,
 * reference-counted per-content caches filled by LoadCacheCoroutine, direct Resources.Load for
 * installed SE, and two SoundResourceUtility play caches that load on demand and play once ready.
 * Static fields hold the cache, listener-stack and voice-suppression state, and the singleton
 * instance runs every coroutine, so OnInitialize must run before any load or play call. Update
 * runs each frame: it keeps BGM in step with the save setting, ticks both play caches and the
 * voice-repeat timers, and empties the SE or voice caches once that sound type is fully disabled.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
internal class SoundUtility : SingletonMonoBehaviour<SoundUtility>
{
	/// <summary>
	/// Minimum distance handed to SoundManager for every positional SE and voice; the maximum
	/// distances below are picked per SE from its roll_off string in the positional PlaySE.
	/// </summary>
	private static readonly int AUDIOSOURCE_DEFAULT_MIN_DISTANCE = 1;

	/// <summary>
	/// Maximum distance used when roll_off is null, "normal" or an unrecognised string, and for all
	/// positional voices.
	/// </summary>
	private static readonly int AUDIOSOURCE_DEFAULT_MAX_DISTANCE = 35;

	/// <summary>
	/// Maximum distance for roll_off "near".
	/// </summary>
	private static readonly int AUDIOSOURCE_NEAR_DISTANCE = 15;

	/// <summary>
	/// Maximum distance for roll_off "far".
	/// </summary>
	private static readonly int AUDIOSOURCE_FAR_DISTANCE = 60;

	/// <summary>
	/// Maximum distance for roll_off "infinity", 10000 against 35 for the normal case.
	/// </summary>
	private static readonly int AUDIOSOURCE_DISABLE_3DSOUND_DISTANCE = 10000;

	/// <summary>
	/// Capacity argument given to the SE play cache when OnInitialize builds it.
	/// </summary>
	private static readonly int SE_CACHE_MAX = 256;

	/// <summary>
	/// Capacity argument given to the voice play cache when OnInitialize builds it.
	/// </summary>
	private static readonly int VOICE_CACHE_MAX = 256;

	/// <summary>
	/// On-demand play cache for downloadable SE, created in OnInitialize and ticked every Update.
	/// It is separate from the resident and contents dictionaries below, which this class fills
	/// itself.
	/// </summary>
	private static SoundResourceUtility seCache = null;

	/// <summary>
	/// On-demand play cache for voices, used after the resident and contents voice dictionaries
	/// miss.
	/// </summary>
	private static SoundResourceUtility voiceCache = null;

	/// <summary>
	/// Resident SE clips keyed by resource path. Their reference maps use string.Empty as the
	/// content key, and they are dropped only by ClearRegidentCache or when SE is fully disabled.
	/// </summary>
	private static Dictionary<string, SoundUtility.SECacheInfo> seRegidentCacheDict = new Dictionary<string, SoundUtility.SECacheInfo>();

	/// <summary>
	/// SE clips preloaded for named contents, keyed by resource path. Each entry's
	/// contentsReference counts requests per content key, and ClearContentsCache drops the entry
	/// once no key remains.
	/// </summary>
	private static Dictionary<string, SoundUtility.SECacheInfo> seContentsCacheDict = new Dictionary<string, SoundUtility.SECacheInfo>();

	/// <summary>
	/// Resident voice clips keyed by resource path, with string.Empty as the content key.
	/// </summary>
	private static Dictionary<string, SoundUtility.SECacheInfo> voiceRegidentCacheDict = new Dictionary<string, SoundUtility.SECacheInfo>();

	/// <summary>
	/// Voice clips preloaded for named contents, keyed by resource path and reference-counted per
	/// content key like the SE version.
	/// </summary>
	private static Dictionary<string, SoundUtility.SECacheInfo> voiceContentsCacheDict = new Dictionary<string, SoundUtility.SECacheInfo>();

	/// <summary>
	/// Resident SE loads still in flight: pairs of coroutine ID and cache info whose clip is null.
	/// LoadCacheCoroutine moves an entry into the matching dictionary by its ID when the load
	/// finishes.
	/// </summary>
	private static LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>> seRegidentCacheLoadingList = new LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>>();

	/// <summary>
	/// In-flight SE loads for named contents; ClearContentsCache prunes them so finished loads that
	/// nobody references are released.
	/// </summary>
	private static LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>> seContentsCacheLoadingList = new LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>>();

	/// <summary>
	/// In-flight resident voice loads.
	/// </summary>
	private static LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>> voiceRegidentCacheLoadingList = new LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>>();

	/// <summary>
	/// In-flight voice loads for named contents.
	/// </summary>
	private static LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>> voiceContentsCacheLoadingList = new LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>>();

	/// <summary>
	/// Next ID for SE loads. Both SE loading lists draw from this one counter, so an ID is unique
	/// within either list; with post-increment the first load gets 0.
	/// </summary>
	private static int seCacheLoadCoroutineID = 0;

	/// <summary>
	/// Next ID for voice loads, kept apart from the SE counter because voice loads live in their
	/// own lists.
	/// </summary>
	private static int voiceCacheLoadCoroutineID = 0;

	/// <summary>
	/// Stack of audio-listener owners, with the last node as the active listener. The push calls
	/// add to the end and PopAudioListener removes from it.
	/// </summary>
	private static LinkedList<GameObject> listenerStacList = new LinkedList<GameObject>();

	/// <summary>
	/// Random SE groups looked up by PlayRandomSE; a key absent from this dictionary makes those
	/// calls return false.
	/// </summary>
	private static Dictionary<string, SoundUtility.DumyRandomGroup> seRandomGroupDict = new Dictionary<string, SoundUtility.DumyRandomGroup>();

	/// <summary>
	/// Suppression records of recently requested voice paths. There is one shared record for 2D
	/// voices (hasTargetObj false) and one per GameObject for positional voices.
	/// </summary>
	private static LinkedList<SoundUtility.ObjVoiceIgnoreInfo> listVoiceIgnoreInfo = new LinkedList<SoundUtility.ObjVoiceIgnoreInfo>();

	/// <summary>
	/// Seconds a voice path stays blocked for the same target after it was let through.
	/// </summary>
	private static readonly float voiceIgnoreSec = 2f;

	/// <summary>
	/// Label from the latest PlayBGMSub call. It is set even when playback is then refused because
	/// BGM download is off.
	/// </summary>
	private static string lastPlayBgmLabel = null;

	protected override void OnInitialize()
	{
		// Registers the singleton under ResidentRoot, then builds both play caches; they must
		// exist before Update or any play call touches them.
		ResidentRoot.Add(SingletonMonoBehaviour<SoundUtility>.Instance);
		SoundUtility.seCache = new SoundResourceUtility("SECache", this, SoundUtility.SE_CACHE_MAX);
		SoundUtility.voiceCache = new SoundResourceUtility("VoiceCache", this, SoundUtility.VOICE_CACHE_MAX);
		// Queues the menu SE as resident entries under the empty content key. Installed ones are
		// loaded at once and the rest by coroutine on this instance.
		SoundUtility.LoadRegidentSECacheAsync("MENU_SYSTEM_OK");
		SoundUtility.LoadRegidentSECacheAsync("MENU_SYSTEM_CANCEL");
		SoundUtility.LoadRegidentSECacheAsync("MENU_SYSTEM_BEEP");
		SoundUtility.LoadRegidentSECacheAsync("MENU_SYSTEM_SCROLL_TOUCH");
		SoundUtility.LoadRegidentSECacheAsync("MENU_SYSTEM_SCROLL_RELEASE");
		SoundUtility.LoadRegidentSECacheAsync("MENU_SYSTEM_BUY");
		SoundUtility.LoadRegidentSECacheAsync("MENU_SYSTEM_SCROLL_TURN");
		SoundUtility.LoadRegidentSECacheAsync("MENU_WINDOW_OPEN");
		SoundUtility.LoadRegidentSECacheAsync("MENU_WINDOW_CLOSE");
		SoundUtility.LoadRegidentSECacheAsync("MENU_GAGE_UP");
		SoundUtility.LoadRegidentSECacheAsync("SYSTEM_MENU_SYSTEM_OK2");
	}

	internal void Update()
	{
		float deltaTime = Time.deltaTime;
		SaveData instance = SaveDataManager.SaveData;
		bool evlatroBgm = instance.evlatroBgm;
		bool playingBgmOnSong = SoundManager.PlayingBgmOnSong;
		// Fires when the saved song flag and the flag SoundManager reports for the playing BGM
		// disagree. PlayBGMSub, called with complusion false, then starts the variant that matches
		// the save flag if that variant is not already playing.
		if ((playingBgmOnSong && !evlatroBgm) || (!playingBgmOnSong && evlatroBgm))
		{
			// Only labels with a song variant are restarted. A null or empty label, or one whose
			// BgmData has no song variant, is left alone.
			if (SoundUtility.HasBgmOnSong(SoundManager.PlayingBgmLabel))
			{
				SoundUtility.PlayBGMSub(SoundManager.PlayingBgmLabel, false, false);
			}
		}
		// The double-speed fix applies only while the current content is a mission or raid mission
		// and the saved battle speed is Fast; any other content turns it off each frame.
		bool flag = false;
		IStandardContent nowContent = ContentManager.NowContent;
		if (null != (nowContent as SampleMissionContent))
		{
			flag = true;
		}
		if (null != (nowContent as SampleRaidMissionContent))
		{
			flag = true;
		}
		if (flag)
		{
			SoundManager.DoubleSpeedFixEnable = (instance.battleSpeed == BattleSpeed.Fast);
		}
		else
		{
			SoundManager.DoubleSpeedFixEnable = false;
		}
		// Both play caches are ticked every frame, before the disable checks below, so their
		// pending work advances even while sound is disabled.
		SoundUtility.seCache.Update();
		SoundUtility.voiceCache.Update();
		// Ages every voice-repeat timer by this frame's delta and drops records whose target was
		// destroyed.
		SoundUtility.UpdateVoiceIgnoreInfo(SoundUtility.listVoiceIgnoreInfo, deltaTime);
		// While all SE is disabled, any filled SE dictionary is emptied, and SEClearCache runs on
		// every such frame.
		if (SoundManager.IsAllDisableSE())
		{
			if (SoundUtility.seRegidentCacheDict.Count > 0)
			{
				SoundUtility.ClearRegidentCache(true, false);
			}
			// ClearContentsCache replaces seContentsCacheDict with a rebuilt dictionary. So each
			// pass takes only the first entry, clears every content key it holds, breaks out and
			// starts over on the new dictionary. Each pass removes at least that entry, since all
			// its keys go; for example, an entry referenced by "A" and "B" causes two clears and
			// then vanishes.
			if (SoundUtility.seContentsCacheDict.Count > 0)
			{
				do
				{
					foreach (KeyValuePair<string, SoundUtility.SECacheInfo> current in SoundUtility.seContentsCacheDict)
					{
						SoundUtility.SECacheInfo value = current.Value;
						// Keys are copied first because ClearContentsCache removes them from this
						// same contentsReference while it runs.
						List<string> list = new List<string>();
						foreach (KeyValuePair<string, int> current2 in value.contentsReference)
						{
							list.Add(current2.Key);
						}
						foreach (string current3 in list)
						{
							SoundUtility.ClearContentsCache(current3, true, false);
						}
						break;
					}
				}
				while (SoundUtility.seContentsCacheDict.Count > 0);
			}
			SoundUtility.SEClearCache();
		}
		// Same teardown for voices when every voice is disabled.
		if (SoundManager.IsAllDisableVoice())
		{
			if (SoundUtility.voiceRegidentCacheDict.Count > 0)
			{
				SoundUtility.ClearRegidentCache(false, true);
			}
			// Mirrors the SE loop above but clears with checkSE false, so the SE caches are
			// untouched.
			if (SoundUtility.voiceContentsCacheDict.Count > 0)
			{
				do
				{
					foreach (KeyValuePair<string, SoundUtility.SECacheInfo> current4 in SoundUtility.voiceContentsCacheDict)
					{
						SoundUtility.SECacheInfo value2 = current4.Value;
						List<string> list2 = new List<string>();
						foreach (KeyValuePair<string, int> current5 in value2.contentsReference)
						{
							list2.Add(current5.Key);
						}
						foreach (string current6 in list2)
						{
							SoundUtility.ClearContentsCache(current6, false, true);
						}
						break;
					}
				}
				while (SoundUtility.voiceContentsCacheDict.Count > 0);
			}
			SoundUtility.VoiceClearCache();
		}
	}

	/// <summary>
	/// Registers a resident SE by master-data key. The empty content key marks the reference as
	/// resident, and repeated calls only raise its count.
	/// </summary>
	internal static void LoadRegidentSECacheAsync(string seKey)
	{
		SoundUtility.LoadCacheAsyncSub(string.Empty, seKey, SoundUtility.seRegidentCacheDict, SoundUtility.seRegidentCacheLoadingList);
	}

	/// <summary>
	/// Resident voice load; for PC voice keys the player's own sex and voice type are used.
	/// </summary>
	internal static void LoadRegidentVoiceCacheAsync(string voiceKey)
	{
		SoundUtility.LoadVoiceCacheAsyncSub(string.Empty, voiceKey, SoundUtility.voiceRegidentCacheDict, SoundUtility.voiceRegidentCacheLoadingList);
	}

	/// <summary>
	/// Resident voice load with an explicit sex and voice type, used in place of the player's saved
	/// ones.
	/// </summary>
	internal static void LoadRegidentVoiceCacheAsync(string voiceKey, Sex sex, int voiceType)
	{
		SoundUtility.LoadVoiceCacheAsyncSub(string.Empty, voiceKey, sex, voiceType, SoundUtility.voiceRegidentCacheDict, SoundUtility.voiceRegidentCacheLoadingList);
	}

	/// <summary>
	/// True while any resident SE or voice load is still in flight, so callers can poll it after
	/// the LoadRegident calls.
	/// </summary>
	internal static bool IsLoadingRegidentCache()
	{
		return SoundUtility.IsLoadingRegidentCache(true, true);
	}

	/// <summary>
	/// Only the loading lists are checked. A load counts as in flight until its coroutine callback
	/// removes it from the list.
	/// </summary>
	internal static bool IsLoadingRegidentCache(bool checkSE, bool checkVoice)
	{
		return (checkSE && SoundUtility.seRegidentCacheLoadingList.Count > 0) || (checkVoice && SoundUtility.voiceRegidentCacheLoadingList.Count > 0);
	}

	internal static void ClearRegidentCache()
	{
		SoundUtility.ClearRegidentCache(true, true);
	}

	/// <summary>
	/// Empties the chosen resident dictionaries, then asks Unity to unload unreferenced assets and
	/// runs a full GC. Entries still in the resident loading lists are not touched, so loads in
	/// flight still land in the dictionary when they finish.
	/// </summary>
	internal static void ClearRegidentCache(bool checkSE, bool checkVoice)
	{
		if (checkSE)
		{
			SoundUtility.seRegidentCacheDict.Clear();
		}
		if (checkVoice)
		{
			SoundUtility.voiceRegidentCacheDict.Clear();
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// Loads an SE for a named content. An empty or null contentsKey is only logged, and the call
	/// continues regardless.
	/// </summary>
	internal static void LoadContentsSECacheAsync(string contentsKey, string seKey)
	{
		if (string.IsNullOrEmpty(contentsKey))
		{
			Debug.PrintError("SoundUtility.LoadContentsSECacheAsync() : コンテンツ識別子に不正な文字列が指定されました");
		}
		SoundUtility.LoadCacheAsyncSub(contentsKey, seKey, SoundUtility.seContentsCacheDict, SoundUtility.seContentsCacheLoadingList);
	}

	/// <summary>
	/// Voice counterpart for a named content, using the player's sex and voice type for PC keys; an
	/// empty key is only logged.
	/// </summary>
	internal static void LoadContentsVoiceCacheAsync(string contentsKey, string voiceKey)
	{
		if (string.IsNullOrEmpty(contentsKey))
		{
			Debug.PrintError("SoundUtility.LoadContentsVoiceCacheAsync() : コンテンツ識別子に不正な文字列が指定されました");
		}
		SoundUtility.LoadVoiceCacheAsyncSub(contentsKey, voiceKey, SoundUtility.voiceContentsCacheDict, SoundUtility.voiceContentsCacheLoadingList);
	}

	/// <summary>
	/// Voice counterpart with an explicit sex and voice type; an empty key is only logged.
	/// </summary>
	internal static void LoadContentsVoiceCacheAsync(string contentsKey, string voiceKey, Sex sex, int voiceType)
	{
		if (string.IsNullOrEmpty(contentsKey))
		{
			Debug.PrintError("SoundUtility.LoadContentsVoiceCacheAsync() : コンテンツ識別子に不正な文字列が指定されました");
		}
		SoundUtility.LoadVoiceCacheAsyncSub(contentsKey, voiceKey, sex, voiceType, SoundUtility.voiceContentsCacheDict, SoundUtility.voiceContentsCacheLoadingList);
	}

	internal static bool IsLoadingContentsCache(string contentsKey)
	{
		return SoundUtility.IsLoadingContentsCache(contentsKey, true, true);
	}

	/// <summary>
	/// Scans the loading lists for any in-flight entry that the given content still references, and
	/// returns at the first match. Entries already moved into the dictionaries are not considered.
	/// </summary>
	internal static bool IsLoadingContentsCache(string contentsKey, bool checkSE, bool checkVoice)
	{
		if (checkSE)
		{
			using (LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>>.Enumerator enumerator = SoundUtility.seContentsCacheLoadingList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					SoundUtility.SECacheInfo value = enumerator.Current.Value;
					if (value.contentsReference.ContainsKey(contentsKey))
					{
						return true;
					}
				}
			}
		}
		if (checkVoice)
		{
			using (LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>>.Enumerator enumerator2 = SoundUtility.voiceContentsCacheLoadingList.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					if (enumerator2.Current.Value.contentsReference.ContainsKey(contentsKey))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	internal static void ClearContentsCache(string contentsKey)
	{
		SoundUtility.ClearContentsCache(contentsKey, true, true);
	}

	/// <summary>
	/// Drops one content's claim on every SE and/or voice cache entry, whatever its count. A key
	/// requested three times is removed in one call, not decremented.
	/// </summary>
	internal static void ClearContentsCache(string contentsKey, bool checkSE, bool checkVoice)
	{
		if (checkSE)
		{
			// In-flight loads come first. The key is removed from each pending entry, and an entry
			// left with no keys is taken out of the loading list; its coroutine then finds no
			// matching ID when the clip arrives and releases the clip instead of caching it.
			LinkedListNode<KeyValuePair<int, SoundUtility.SECacheInfo>> linkedListNode = SoundUtility.seContentsCacheLoadingList.First;
			while (linkedListNode != null)
			{
				KeyValuePair<int, SoundUtility.SECacheInfo> value = linkedListNode.Value;
				SoundUtility.SECacheInfo value2 = value.Value;
				if (value2.contentsReference.ContainsKey(contentsKey))
				{
					// Next is read before Remove because a removed node no longer links into the
					// list.
					LinkedListNode<KeyValuePair<int, SoundUtility.SECacheInfo>> next = linkedListNode.Next;
					value2.contentsReference.Remove(contentsKey);
					if (value2.contentsReference.Count == 0)
					{
						SoundUtility.seContentsCacheLoadingList.Remove(linkedListNode);
					}
					linkedListNode = next;
				}
				else
				{
					linkedListNode = linkedListNode.Next;
				}
			}
			// The dictionary is rebuilt so nothing is removed from the one being enumerated. Only
			// entries with at least one remaining content key are copied over.
			Dictionary<string, SoundUtility.SECacheInfo> dictionary = new Dictionary<string, SoundUtility.SECacheInfo>();
			foreach (KeyValuePair<string, SoundUtility.SECacheInfo> current in SoundUtility.seContentsCacheDict)
			{
				SoundUtility.SECacheInfo value3 = current.Value;
				if (value3.contentsReference.ContainsKey(contentsKey))
				{
					value3.contentsReference.Remove(contentsKey);
				}
				if (value3.contentsReference.Count > 0)
				{
					dictionary[current.Key] = value3;
				}
			}
			SoundUtility.seContentsCacheDict = dictionary;
		}
		if (checkVoice)
		{
			// Same pruning of pending voice loads as for SE above.
			LinkedListNode<KeyValuePair<int, SoundUtility.SECacheInfo>> linkedListNode2 = SoundUtility.voiceContentsCacheLoadingList.First;
			while (linkedListNode2 != null)
			{
				KeyValuePair<int, SoundUtility.SECacheInfo> value4 = linkedListNode2.Value;
				SoundUtility.SECacheInfo value5 = value4.Value;
				if (value5.contentsReference.ContainsKey(contentsKey))
				{
					LinkedListNode<KeyValuePair<int, SoundUtility.SECacheInfo>> next2 = linkedListNode2.Next;
					value5.contentsReference.Remove(contentsKey);
					if (value5.contentsReference.Count == 0)
					{
						SoundUtility.voiceContentsCacheLoadingList.Remove(linkedListNode2);
					}
					linkedListNode2 = next2;
				}
				else
				{
					linkedListNode2 = linkedListNode2.Next;
				}
			}
			// Voice dictionary rebuilt the same way, keeping entries that some content still
			// references.
			Dictionary<string, SoundUtility.SECacheInfo> dictionary2 = new Dictionary<string, SoundUtility.SECacheInfo>();
			foreach (KeyValuePair<string, SoundUtility.SECacheInfo> current2 in SoundUtility.voiceContentsCacheDict)
			{
				SoundUtility.SECacheInfo value6 = current2.Value;
				if (value6.contentsReference.ContainsKey(contentsKey))
				{
					value6.contentsReference.Remove(contentsKey);
				}
				if (value6.contentsReference.Count > 0)
				{
					dictionary2[current2.Key] = value6;
				}
			}
			SoundUtility.voiceContentsCacheDict = dictionary2;
		}
		// Runs once per call even if nothing matched: unloads unreferenced assets and forces a GC.
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// Variant without sex and voice type. Sex.LimitValue and -1 are placeholders: they are
	/// replaced below by the player's data when the key is a PC voice, and left unused for NPC
	/// keys.
	/// </summary>
	private static void LoadVoiceCacheAsyncSub(string contentsKey, string voiceKey, Dictionary<string, SoundUtility.SECacheInfo> target, LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>> loadingList)
	{
		SoundUtility.LoadVoiceCacheAsyncSub(contentsKey, voiceKey, false, Sex.LimitValue, -1, target, loadingList);
	}

	private static void LoadVoiceCacheAsyncSub(string contentsKey, string voiceKey, Sex sex, int voiceType, Dictionary<string, SoundUtility.SECacheInfo> target, LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>> loadingList)
	{
		SoundUtility.LoadVoiceCacheAsyncSub(contentsKey, voiceKey, true, sex, voiceType, target, loadingList);
	}

	/// <summary>
	/// Resolves a voice key to one or more resource paths and registers each in target under
	/// contentsKey. Lookup order is PC voice, NPC voice, PC random group, NPC random group. Random
	/// groups expand to every candidate path so any later pick can be served from cache. A key
	/// found in none yields no paths and does nothing.
	/// </summary>
	private static void LoadVoiceCacheAsyncSub(string contentsKey, string voiceKey, bool hasSexVoiceType, Sex sex, int voiceType, Dictionary<string, SoundUtility.SECacheInfo> target, LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>> loadingList)
	{
		List<string> list = new List<string>();
		// PC voices depend on sex and voice type; without explicit values the player's UserData
		// supplies them.
		if (PcVoiceDatabase.IsExistKey(voiceKey) || PcRandomVoiceDatabase.IsExistKey(voiceKey))
		{
			if (!hasSexVoiceType)
			{
				UserData value = GameManager.UserData.Value;
				sex = value.sex;
				voiceType = value.voice;
				hasSexVoiceType = true;
			}
		}
		if (PcVoiceDatabase.IsExistKey(voiceKey))
		{
			PcVoiceData fromKey = PcVoiceDatabase.GetFromKey(voiceKey);
			string pcVoiceResourcePath = fromKey.GetPcVoiceResourcePath(sex, voiceType);
			list.Add(pcVoiceResourcePath);
		}
		else
		{
			if (NpcVoiceDatabase.IsExistKey(voiceKey))
			{
				NpcVoiceData fromKey2 = NpcVoiceDatabase.GetFromKey(voiceKey);
				string npcVoiceResourcePath = fromKey2.GetNpcVoiceResourcePath();
				list.Add(npcVoiceResourcePath);
			}
			else
			{
				if (PcRandomVoiceDatabase.IsExistKey(voiceKey))
				{
					PcRandomVoiceData fromKey3 = PcRandomVoiceDatabase.GetFromKey(voiceKey);
					// Only the first N of the four candidate key fields are used, N being the
					// group's candidate count; for example, a count of 2 caches voice_keyname_1
					// and voice_keyname_2.
					int pcRandomVoiceCandidateKeyNum = fromKey3.GetPcRandomVoiceCandidateKeyNum();
					string[] array = new string[]
					{
						fromKey3.voice_keyname_1,
						fromKey3.voice_keyname_2,
						fromKey3.voice_keyname_3,
						fromKey3.voice_keyname_4
					};
					for (int i = 0; i < pcRandomVoiceCandidateKeyNum; i++)
					{
						PcVoiceData fromKey4 = PcVoiceDatabase.GetFromKey(array[i]);
						string pcVoiceResourcePath2 = fromKey4.GetPcVoiceResourcePath(sex, voiceType);
						list.Add(pcVoiceResourcePath2);
					}
				}
				else
				{
					if (NpcRandomVoiceDatabase.IsExistKey(voiceKey))
					{
						NpcRandomVoiceData fromKey5 = NpcRandomVoiceDatabase.GetFromKey(voiceKey);
						// NPC random groups expand the same way, taking the first N candidate
						// keys; NPC paths need no sex or voice type.
						int npcRandomVoiceCandidateyKeNum = fromKey5.GetNpcRandomVoiceCandidateyKeNum();
						string[] array2 = new string[]
						{
							fromKey5.voice_keyname_1,
							fromKey5.voice_keyname_2,
							fromKey5.voice_keyname_3,
							fromKey5.voice_keyname_4
						};
						for (int j = 0; j < npcRandomVoiceCandidateyKeNum; j++)
						{
							NpcVoiceData fromKey6 = NpcVoiceDatabase.GetFromKey(array2[j]);
							string npcVoiceResourcePath2 = fromKey6.GetNpcVoiceResourcePath();
							list.Add(npcVoiceResourcePath2);
						}
					}
				}
			}
		}
		// For each path there are three cases. If it is already cached, this content's count goes
		// up. If it is already loading, the pending entry's count goes up and the entry moves to
		// the end of the list. Otherwise a new load starts. Example: two requests for one path
		// under "A" during a single load leave {A:2} on the pending entry, which is copied into
		// target when the clip arrives.
		for (int k = 0; k < list.Count; k++)
		{
			string path = list[k];
			if (target.ContainsKey(path))
			{
				SoundUtility.SECacheInfo value2 = target[path];
				if (value2.contentsReference.ContainsKey(contentsKey))
				{
					int num = value2.contentsReference[contentsKey];
					value2.contentsReference[contentsKey] = num + 1;
				}
				else
				{
					value2.contentsReference[contentsKey] = 1;
				}
				// SECacheInfo is a struct, so this writes the copy back; the count change itself
				// already went through the shared dictionary reference.
				target[path] = value2;
				continue;
			}
			bool isLoading = false;
			using (LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>>.Enumerator enumerator = loadingList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, SoundUtility.SECacheInfo> current = enumerator.Current;
					SoundUtility.SECacheInfo value3 = current.Value;
					int key = current.Key;
					if (value3.path == path)
					{
						if (value3.contentsReference.ContainsKey(contentsKey))
						{
							int num2 = value3.contentsReference[contentsKey];
							value3.contentsReference[contentsKey] = num2 + 1;
						}
						else
						{
							value3.contentsReference[contentsKey] = 1;
						}
						// Remove and re-add at the end to store the updated pair. The loop breaks
						// right after, so the enumerator is never advanced past the change.
						loadingList.Remove(current);
						loadingList.AddLast(new KeyValuePair<int, SoundUtility.SECacheInfo>(key, value3));
						isLoading = true;
						break;
					}
				}
			}
			if (isLoading)
			{
				continue;
			}
			// Voice loads take IDs from their own counter and always go through the coroutine,
			// unlike installed SE, which are loaded synchronously.
			int value4 = SoundUtility.voiceCacheLoadCoroutineID++;
			SoundUtility.SECacheInfo sECacheInfo = default(SoundUtility.SECacheInfo);
			sECacheInfo.contentsReference = new Dictionary<string, int>();
			sECacheInfo.contentsReference[contentsKey] = 1;
			sECacheInfo.path = path;
			// A null clip marks the entry as pending until LoadCacheCoroutine fills it in.
			sECacheInfo.clip = null;
			loadingList.AddLast(new KeyValuePair<int, SoundUtility.SECacheInfo>(value4, sECacheInfo));
			SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(SoundUtility.LoadCacheCoroutine(value4, path, contentsKey, target, loadingList));
		}
	}

	/// <summary>
	/// SE counterpart of the voice loader, for the single path of one SeData. It has the same three
	/// cases (cached, loading, new), except that a new Install-category SE skips the loading list.
	/// </summary>
	private static void LoadCacheAsyncSub(string contentsKey, string seKey, Dictionary<string, SoundUtility.SECacheInfo> target, LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>> loadingList)
	{
		SeData fromKey = SeDatabase.GetFromKey(seKey);
		string seResourcePath = fromKey.GetSeResourcePath();
		if (target.ContainsKey(seResourcePath))
		{
			SoundUtility.SECacheInfo value = target[seResourcePath];
			if (value.contentsReference.ContainsKey(contentsKey))
			{
				int num = value.contentsReference[contentsKey];
				value.contentsReference[contentsKey] = num + 1;
			}
			else
			{
				value.contentsReference[contentsKey] = 1;
			}
			target[seResourcePath] = value;
			return;
		}
		using (LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>>.Enumerator enumerator = loadingList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, SoundUtility.SECacheInfo> current = enumerator.Current;
				SoundUtility.SECacheInfo value2 = current.Value;
				int key = current.Key;
				if (value2.path == seResourcePath)
				{
					if (value2.contentsReference.ContainsKey(contentsKey))
					{
						int num2 = value2.contentsReference[contentsKey];
						value2.contentsReference[contentsKey] = num2 + 1;
					}
					else
					{
						value2.contentsReference[contentsKey] = 1;
					}
					loadingList.Remove(current);
					loadingList.AddLast(new KeyValuePair<int, SoundUtility.SECacheInfo>(key, value2));
					return;
				}
			}
		}
		SoundUtility.SECacheInfo sECacheInfo = default(SoundUtility.SECacheInfo);
		// Installed SE are loaded synchronously and added to target at once with a count of 1, so
		// no coroutine or ID is needed.
		if (fromKey.place == SECategory.Install)
		{
			sECacheInfo.contentsReference = new Dictionary<string, int>();
			sECacheInfo.contentsReference[contentsKey] = 1;
			sECacheInfo.path = seResourcePath;
			sECacheInfo.clip = (Resources.Load(seResourcePath) as AudioClip);
			target.Add(seResourcePath, sECacheInfo);
		}
		else
		{
			// Downloadable SE get an ID from the SE counter and a pending entry before the
			// coroutine starts, so the coroutine can find that entry by ID.
			int value3 = SoundUtility.seCacheLoadCoroutineID++;
			SoundUtility.SECacheInfo sECacheInfo2 = default(SoundUtility.SECacheInfo);
			sECacheInfo2.contentsReference = new Dictionary<string, int>();
			sECacheInfo2.contentsReference[contentsKey] = 1;
			sECacheInfo2.path = seResourcePath;
			sECacheInfo2.clip = null;
			loadingList.AddLast(new KeyValuePair<int, SoundUtility.SECacheInfo>(value3, sECacheInfo2));
			SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(SoundUtility.LoadCacheCoroutine(value3, seResourcePath, contentsKey, target, loadingList));
		}
	}

	/// <summary>
	/// Waits for SoundResourceUtility.LoadAssetSE and, in its callback, claims the pending entry
	/// that carries this loadCoroutineID. When the callback runs, the entry is removed from the
	/// loading list. A non-null clip goes into target only if the entry was still pending;
	/// otherwise, because ClearContentsCache removed it meanwhile, the clip is released back to
	/// SoundResourceUtility.
	/// </summary>
	private static IEnumerator LoadCacheCoroutine(int loadCoroutineID, string path, string contentsKey, Dictionary<string, SoundUtility.SECacheInfo> target, LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>> loadingList)
	{
		yield return SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(SoundResourceUtility.LoadAssetSE(SingletonMonoBehaviour<SoundUtility>.Instance, path, false, delegate(AudioClip clip)
		{
			bool flag = false;
			SoundUtility.SECacheInfo sECacheInfo = new SoundUtility.SECacheInfo();
			using (LinkedList<KeyValuePair<int, SoundUtility.SECacheInfo>>.Enumerator enumerator = loadingList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Matching is by ID, not path. A new load for the same path, started after a
					// clear, has its own ID and cannot be claimed by an older coroutine.
					if (enumerator.Current.Key == loadCoroutineID)
					{
						flag = true;
						sECacheInfo = enumerator.Current.Value;
						loadingList.Remove(enumerator.Current);
						break;
					}
				}
			}
			if (clip != null)
			{
				if (flag)
				{
					sECacheInfo.clip = clip;
					target.Add(path, sECacheInfo);
				}
				else
				{
					SoundResourceUtility.ReleaseAssetSE(clip);
				}
			}
		}));
		yield break;
	}

	/// <summary>
	/// Resident entries win over contents entries for the same path. Returns null when neither has
	/// the path or the stored clip is null.
	/// </summary>
	private static AudioClip GetSERegidentConentsCache(string path)
	{
		if (SoundUtility.seRegidentCacheDict.ContainsKey(path))
		{
			return SoundUtility.seRegidentCacheDict[path].clip;
		}
		if (SoundUtility.seContentsCacheDict.ContainsKey(path))
		{
			return SoundUtility.seContentsCacheDict[path].clip;
		}
		return null;
	}

	/// <summary>
	/// Voice lookup with the same precedence: resident first, then contents, else null.
	/// </summary>
	private static AudioClip GetVoiceRegidentConentsCache(string path)
	{
		if (SoundUtility.voiceRegidentCacheDict.ContainsKey(path))
		{
			return SoundUtility.voiceRegidentCacheDict[path].clip;
		}
		if (SoundUtility.voiceContentsCacheDict.ContainsKey(path))
		{
			return SoundUtility.voiceContentsCacheDict[path].clip;
		}
		return null;
	}

	/// <summary>
	/// Empties only the on-demand SE play cache; the resident and contents dictionaries are
	/// untouched.
	/// </summary>
	internal static void SEClearCache()
	{
		SoundUtility.seCache.ClearPlayCache();
	}

	/// <summary>
	/// Empties only the on-demand voice play cache.
	/// </summary>
	internal static void VoiceClearCache()
	{
		SoundUtility.voiceCache.ClearPlayCache();
	}

	/// <summary>
	/// Makes SoundManager's own GameObject the listener, pushing it so a later pop restores
	/// whatever was active before.
	/// </summary>
	internal static void PushAudioListener2D()
	{
		SoundUtility.listenerStacList.AddLast(SingletonMonoBehaviour<SoundManager>.Instance.gameObject);
		SoundManager.SetAudioListener(SoundUtility.listenerStacList.Last.Value);
	}

	/// <summary>
	/// Same as PushAudioListener2D.
	/// </summary>
	internal static void PushAudioListener()
	{
		SoundUtility.PushAudioListener2D();
	}

	/// <summary>
	/// Pushes a scene object as the listener. Pushes and pops must pair up, since each pop removes
	/// only the most recent entry.
	/// </summary>
	internal static void PushAudioListener3D(GameObject targetObj)
	{
		SoundUtility.listenerStacList.AddLast(targetObj);
		SoundManager.SetAudioListener(SoundUtility.listenerStacList.Last.Value);
	}

	/// <summary>
	/// Popping the last entry hands control back to SoundManager.ResetAudioListener; popping an
	/// empty stack only logs.
	/// </summary>
	internal static void PopAudioListener()
	{
		if (SoundUtility.listenerStacList.Count <= 0)
		{
			Debug.PrintErrorIfCNEnabled("SoundUtility PopAudioListener : invalid pop audiolistener");
			return;
		}
		SoundUtility.listenerStacList.RemoveLast();
		if (SoundUtility.listenerStacList.Count > 0)
		{
			SoundManager.SetAudioListener(SoundUtility.listenerStacList.Last.Value);
		}
		else
		{
			SoundManager.ResetAudioListener();
		}
	}

	/// <summary>
	/// Returns false when SE is globally disabled or BGM download is off, and true otherwise,
	/// including when the label is already playing and nothing is done. For labels with a song
	/// variant, the playing check includes the variant, so a label playing in the other variant
	/// counts as not playing and is reloaded. complusion restarts an already-playing label through
	/// SoundManager.ReplayBGM at the variant's volume and returns its result.
	/// </summary>
	private static bool PlayBGMSub(string label, bool complusion, bool autoFadeIn)
	{
		if (GlobalDefinition.DISABLE_SE)
		{
			return false;
		}
		SoundUtility.lastPlayBgmLabel = label;
		SaveData instance = SaveDataManager.SaveData;
		bool enableBGMDownload = instance.enableBGMDownload;
		if (!enableBGMDownload)
		{
			return false;
		}
		bool evlatroBgm = instance.evlatroBgm;
		BgmData fromKey = BgmDatabase.GetFromKey(label);
		bool flag = SoundManager.IsPlayingBGMLabel(label);
		if (fromKey.HasBgmOnSong())
		{
			flag = SoundManager.IsPlayingBGMLabel(label, evlatroBgm);
		}
		if (!flag)
		{
			SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(SingletonMonoBehaviour<SoundUtility>.Instance.PlayBGMAsync(label, fromKey, autoFadeIn, evlatroBgm));
		}
		else
		{
			if (complusion)
			{
				float fixedBgmVolume = fromKey.GetFixedBgmVolume(evlatroBgm);
				return SoundManager.ReplayBGM(label, fixedBgmVolume, evlatroBgm);
			}
		}
		return true;
	}

	/// <summary>
	/// Loads the BGM bytes as a TextAsset, copies them into a block from Marshal.AllocHGlobal and
	/// passes the pointer to SoundManager.PlayBGM; this method does not free the block. A null
	/// asset ends the coroutine without touching the current BGM.
	/// </summary>
	private IEnumerator PlayBGMAsync(string label, BgmData bgmData, bool autoFadeIn, bool useSong)
	{
		if (GlobalDefinition.DISABLE_SE)
		{
			yield break;
		}
		string path = bgmData.GetFixedBgmResourcePath(useSong);
		float volume = bgmData.GetFixedBgmVolume(useSong);
		SoundManager.SoundLog("**Path=" + path);
		TextAsset textAsset = null;
		bool isInternal = false;
		yield return base.StartCoroutine(this.LoadAssetBGM(path, isInternal, delegate(TextAsset _asset)
		{
			textAsset = _asset;
		}));
		if (null == textAsset)
		{
			yield break;
		}
		byte[] scdBytes = textAsset.bytes;
		IntPtr scdBin = System.Runtime.InteropServices.Marshal.AllocHGlobal(textAsset.bytes.Length);
		System.Runtime.InteropServices.Marshal.Copy(scdBytes, 0, scdBin, textAsset.bytes.Length);
		// One frame passes after the copy before the current BGM is stopped and the new one
		// started.
		yield return 0;
		SoundManager.StopBGM(SoundManager.PlayingBgmLabel, null);
		SoundManager.PlayBGM(label, scdBin, volume, autoFadeIn, useSong);
		yield break;
	}

	/// <summary>
	/// Builds the ".bytes" path used for both the editor and pack lookups, plus the bare file name,
	/// and lets ExternalResourceManager.FunctionalLoad fetch the asset. The callback fires once
	/// that load finishes, with null if it produced nothing.
	/// </summary>
	private IEnumerator LoadAssetBGM(string path, bool isInternal, Action<TextAsset> callback)
	{
		TextAsset asset = null;
		string editorPath = path + ".bytes";
		string packPath = editorPath;
		string fileName = Path.GetFileName(path);
		SoundManager.SoundLog("editorPath=" + editorPath);
		SoundManager.SoundLog("packPath=" + packPath);
		SoundManager.SoundLog("fileName=" + fileName);
		yield return SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(ExternalResourceManager.FunctionalLoad<TextAsset>(path, editorPath, packPath, fileName, null, delegate(TextAsset _asset)
		{
			asset = _asset;
		}, isInternal));
		callback(asset);
		yield break;
	}

	/// <summary>
	/// Public entry points; omitted complusion and autoFadeIn default to false.
	/// </summary>
	internal static bool PlayBGM(string label, bool complusion, bool autoFadeIn)
	{
		return SoundUtility.PlayBGMSub(label, complusion, autoFadeIn);
	}

	internal static bool PlayBGM(string label, bool complusion)
	{
		return SoundUtility.PlayBGMSub(label, complusion, false);
	}

	internal static bool PlayBGM(string label)
	{
		return SoundUtility.PlayBGMSub(label, false, false);
	}

	/// <summary>
	/// Stop and pause calls forward straight to SoundManager and leave lastPlayBgmLabel as it was.
	/// </summary>
	internal static bool StopBGM(string label, Action onComplete)
	{
		return SoundManager.StopBGM(label, onComplete);
	}

	internal static bool StopBGM(string label)
	{
		return SoundUtility.StopBGM(label, null);
	}

	internal static bool StopAllBGM(Action onComplete)
	{
		return SoundManager.StopAllBGM(onComplete);
	}

	internal static bool StopAllBGM()
	{
		return SoundUtility.StopAllBGM(null);
	}

	internal static bool PauseBGM(string label, bool pause)
	{
		return SoundManager.PauseBGM(label, pause);
	}

	internal static bool PauseAllBGM(bool pause)
	{
		return SoundManager.PauseAllBGM(pause);
	}

	/// <summary>
	/// Temporary volume and mute are set straight on SoundManager properties.
	/// </summary>
	internal static void SetBGMTemporaryVolume(float volume)
	{
		SoundManager.BGMTemporaryVolume = volume;
	}

	internal static void SetBGMTemporaryMute(bool mute)
	{
		SoundManager.BGMTemporaryMute = mute;
	}

	/// <summary>
	/// Used by Update to decide whether a label can be switched between its song and non-song
	/// variants.
	/// </summary>
	private static bool HasBgmOnSong(string label)
	{
		return !string.IsNullOrEmpty(label) && BgmDatabase.GetFromKey(label).HasBgmOnSong();
	}

	internal static string GetLastPlayBGMLabel()
	{
		return SoundUtility.lastPlayBgmLabel;
	}

	/// <summary>
	/// Coroutine reporting an SE's length in seconds through callback. Non-download SE are loaded
	/// synchronously from Resources. Download SE come from the play cache if present, else through
	/// LoadAssetSE, and the callback is skipped when that load yields no clip. The resident and
	/// contents dictionaries are not consulted.
	/// </summary>
	internal static IEnumerator GetSELength(string key, Action<float> callback)
	{
		SeData seData = SeDatabase.GetFromKey(key);
		string path = seData.GetSeResourcePath();
		AudioClip sound = null;
		if (seData.place != SECategory.Download)
		{
			sound = (Resources.Load(path) as AudioClip);
			callback(sound.length);
		}
		else
		{
			sound = SoundUtility.seCache.GetPlayCache(path);
			if (sound != null)
			{
				callback(sound.length);
			}
			else
			{
				yield return SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(SoundResourceUtility.LoadAssetSE(SingletonMonoBehaviour<SoundUtility>.Instance, path, false, delegate(AudioClip ac)
				{
					sound = ac;
					if (sound != null)
					{
						callback(sound.length);
					}
				}));
			}
		}
		yield break;
	}

	/// <summary>
	/// Plays a 2D SE; when all SE is disabled it returns true without playing. Sources are tried in
	/// order: resident/contents caches, Resources.Load for Install SE, the SE play cache, and
	/// finally PlaySEAsync. For that last case true is returned before anything is heard.
	/// </summary>
	internal static bool PlaySE(string key, string label, bool loop)
	{
		if (SoundManager.IsAllDisableSE())
		{
			return true;
		}
		SoundManager.SoundLog(MethodBase.GetCurrentMethod().Name + " request SE label:" + label);
		SeData fromKey = SeDatabase.GetFromKey(key);
		string seResourcePath = fromKey.GetSeResourcePath();
		AudioClip aClip = null;
		// Pitch is drawn per call, so repeated plays of the same SE can differ slightly.
		float sEVoicePitch = SoundUtility.GetSEVoicePitch(fromKey);
		aClip = SoundUtility.GetSERegidentConentsCache(seResourcePath);
		if (aClip != null)
		{
			return SoundManager.PlaySE(label, aClip, fromKey.volume, sEVoicePitch, loop);
		}
		if (fromKey.place == SECategory.Install)
		{
			aClip = (Resources.Load(seResourcePath) as AudioClip);
			return SoundManager.PlaySE(label, aClip, fromKey.volume, sEVoicePitch, loop);
		}
		aClip = SoundUtility.seCache.GetPlayCache(seResourcePath);
		if (aClip != null)
		{
			return SoundManager.PlaySE(label, aClip, fromKey.volume, sEVoicePitch, loop);
		}
		SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(SingletonMonoBehaviour<SoundUtility>.Instance.PlaySEAsync(seResourcePath, label, fromKey.volume, sEVoicePitch, loop));
		return true;
	}

	/// <summary>
	/// Rechecks the disable flag and the play cache, then hands the path and play parameters to
	/// seCache.ReqPlayCacheLoadAndPlay with callImmediately false.
	/// </summary>
	private IEnumerator PlaySEAsync(string path, string label, float masterDataVolume, float pitch, bool loop)
	{
		if (SoundManager.IsAllDisableSE())
		{
			yield break;
		}
		AudioClip sound = SoundUtility.seCache.GetPlayCache(path);
		if (sound != null)
		{
			SoundManager.PlaySE(label, sound, masterDataVolume, pitch, loop);
		}
		else
		{
			SoundResourceUtility.DelayPlayInfo2DSE delayInfo = new SoundResourceUtility.DelayPlayInfo2DSE();
			delayInfo.callImmediately = false;
			delayInfo.label = label;
			delayInfo.masterDataVolume = masterDataVolume;
			delayInfo.pitch = pitch;
			delayInfo.loop = loop;
			SoundUtility.seCache.ReqPlayCacheLoadAndPlay(path, delayInfo);
		}
		yield break;
	}

	/// <summary>
	/// The key doubles as the label.
	/// </summary>
	internal static bool PlaySE(string key, bool loop)
	{
		return SoundUtility.PlaySE(key, key, loop);
	}

	internal static bool PlaySE(string key)
	{
		return SoundUtility.PlaySE(key, key, false);
	}

	/// <summary>
	/// Positional variant; a null key returns false before any lookup. After the Install case it
	/// goes straight to PlaySEAsync, which checks the play cache itself.
	/// </summary>
	internal static bool PlaySE(GameObject targetObj, string key, string label, bool loop)
	{
		if (SoundManager.IsAllDisableSE())
		{
			return true;
		}
		SoundManager.SoundLog(MethodBase.GetCurrentMethod().Name + " request SE label:" + label);
		if (key == null)
		{
			return false;
		}
		SeData fromKey = SeDatabase.GetFromKey(key);
		string seResourcePath = fromKey.GetSeResourcePath();
		AudioClip aClip = null;
		float sEVoicePitch = SoundUtility.GetSEVoicePitch(fromKey);
		float num = (float)SoundUtility.AUDIOSOURCE_DEFAULT_MIN_DISTANCE;
		float num2 = (float)SoundUtility.AUDIOSOURCE_DEFAULT_MAX_DISTANCE;
		// roll_off picks the maximum distance. For example, "far" gives 1 to 60, "infinity" 1 to
		// 10000, and null or any other string keeps 1 to 35.
		if (fromKey.roll_off != null)
		{
			switch (fromKey.roll_off)
			{
			case "near":
				num2 = (float)SoundUtility.AUDIOSOURCE_NEAR_DISTANCE;
				break;
			case "far":
				num2 = (float)SoundUtility.AUDIOSOURCE_FAR_DISTANCE;
				break;
			case "normal":
				num2 = (float)SoundUtility.AUDIOSOURCE_DEFAULT_MAX_DISTANCE;
				break;
			case "infinity":
				num2 = (float)SoundUtility.AUDIOSOURCE_DISABLE_3DSOUND_DISTANCE;
				break;
			}
		}
		aClip = SoundUtility.GetSERegidentConentsCache(seResourcePath);
		if (aClip != null)
		{
			return SoundManager.PlaySE(targetObj, label, aClip, fromKey.volume, sEVoicePitch, loop, num, num2);
		}
		if (fromKey.place == SECategory.Install)
		{
			aClip = (Resources.Load(seResourcePath) as AudioClip);
			return SoundManager.PlaySE(targetObj, label, aClip, fromKey.volume, sEVoicePitch, loop, num, num2);
		}
		SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(SingletonMonoBehaviour<SoundUtility>.Instance.PlaySEAsync(seResourcePath, targetObj, label, fromKey.volume, sEVoicePitch, loop, num, num2));
		return true;
	}

	/// <summary>
	/// Positional delayed play: the target and distance range travel with the request so they apply
	/// once the clip is loaded.
	/// </summary>
	private IEnumerator PlaySEAsync(string path, GameObject targetObj, string label, float masterDataVolume, float pitch, bool loop, float minDistance, float maxDistance)
	{
		if (SoundManager.IsAllDisableSE())
		{
			yield break;
		}
		AudioClip sound = SoundUtility.seCache.GetPlayCache(path);
		if (sound != null)
		{
			SoundManager.PlaySE(targetObj, label, sound, masterDataVolume, pitch, loop, minDistance, maxDistance);
		}
		else
		{
			SoundResourceUtility.DelayPlayInfo3DSE delayInfo = new SoundResourceUtility.DelayPlayInfo3DSE();
			delayInfo.callImmediately = false;
			delayInfo.target = targetObj;
			delayInfo.label = label;
			delayInfo.masterDataVolume = masterDataVolume;
			delayInfo.pitch = pitch;
			delayInfo.loop = loop;
			delayInfo.minDistance = minDistance;
			delayInfo.maxDistance = maxDistance;
			SoundUtility.seCache.ReqPlayCacheLoadAndPlay(path, delayInfo);
		}
		yield break;
	}

	internal static bool PlaySE(GameObject targetObj, string key, bool loop)
	{
		return SoundUtility.PlaySE(targetObj, key, key, loop);
	}

	internal static bool PlaySE(GameObject targetObj, string key)
	{
		return SoundUtility.PlaySE(targetObj, key, key, false);
	}

	/// <summary>
	/// Plays a random member of a registered group, avoiding last time's pick when the group has
	/// more than one key; label is passed through unchanged.
	/// </summary>
	internal static bool PlayRandomSE(string key, string label, bool loop)
	{
		if (SoundManager.IsAllDisableSE())
		{
			return true;
		}
		if (SoundUtility.seRandomGroupDict.ContainsKey(key))
		{
			SoundUtility.DumyRandomGroup dumyRandomGroup = SoundUtility.seRandomGroupDict[key];
			return SoundUtility.PlaySE(dumyRandomGroup.GetRandomedKey(true), label, loop);
		}
		return false;
	}

	internal static bool PlayRandomSE(string key, bool loop)
	{
		return SoundUtility.PlayRandomSE(key, key, loop);
	}

	internal static bool PlayRandomSE(string key)
	{
		return SoundUtility.PlayRandomSE(key, key, false);
	}

	/// <summary>
	/// Positional random SE with the same group lookup; an unregistered key returns false.
	/// </summary>
	internal static bool PlayRandomSE(GameObject targetObj, string key, string label, bool loop)
	{
		if (SoundManager.IsAllDisableSE())
		{
			return true;
		}
		if (SoundUtility.seRandomGroupDict.ContainsKey(key))
		{
			SoundUtility.DumyRandomGroup dumyRandomGroup = SoundUtility.seRandomGroupDict[key];
			return SoundUtility.PlaySE(targetObj, dumyRandomGroup.GetRandomedKey(true), label, loop);
		}
		return false;
	}

	internal static bool PlayRandomSE(GameObject targetObj, string key, bool loop)
	{
		return SoundUtility.PlayRandomSE(targetObj, key, key, loop);
	}

	internal static bool PlayRandomSE(GameObject targetObj, string key)
	{
		return SoundUtility.PlayRandomSE(targetObj, key, key, false);
	}

	internal static bool FadeSE(string label, float startFadeVolumeRate, float endFadeVolumeRate, float duration)
	{
		return SoundManager.FadeSE(label, startFadeVolumeRate, endFadeVolumeRate, duration);
	}

	internal static bool StopSE(string label)
	{
		return SoundManager.StopSE(label);
	}

	internal static bool StopAllSE()
	{
		return SoundManager.StopAllSE();
	}

	internal static bool PauseAllSE()
	{
		return SoundManager.PauseAllSE();
	}

	internal static bool PauseCancelAllSE()
	{
		return SoundManager.PauseCancelAllSE();
	}

	/// <summary>
	/// An SE counts as existing while it waits in seCache for a delayed play, not only once
	/// SoundManager is playing it.
	/// </summary>
	internal static bool IsExistSE(string label)
	{
		return SoundUtility.seCache.IsExistDelayPlayInfo(label) || SoundManager.IsExistSE(label);
	}

	internal static void SetSETemporaryVolume(float volume)
	{
		SoundManager.SETemporaryVolume = volume;
	}

	internal static void SetSETemporaryMute(bool mute)
	{
		SoundManager.SETemporaryMute = mute;
	}

	/// <summary>
	/// Dispatches by which database holds the key, checked in the order PC, NPC, PC random, NPC
	/// random; a key in none returns false. The targets return true once a play coroutine is
	/// started, not when sound is heard.
	/// </summary>
	internal static bool PlayVoice(string key)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		if (PcVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayPcVoice(key);
		}
		if (NpcVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayNpcVoice(key);
		}
		if (PcRandomVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayRandomPcVoice(key);
		}
		return NpcRandomVoiceDatabase.IsExistKey(key) && SoundUtility.PlayRandomNpcVoice(key);
	}

	internal static bool PlayVoice(string key, string label)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		if (PcVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayPcVoice(key, label);
		}
		if (NpcVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayNpcVoice(key, label);
		}
		if (PcRandomVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayRandomPcVoice(key, label);
		}
		return NpcRandomVoiceDatabase.IsExistKey(key) && SoundUtility.PlayRandomNpcVoice(key, label);
	}

	/// <summary>
	/// Synchronous length lookup for the player's own PC voice through Resources.Load; the voice
	/// caches are not used.
	/// </summary>
	internal static float GetPcVoiceLength(string key)
	{
		PcVoiceData fromKey = PcVoiceDatabase.GetFromKey(key);
		int voice = GameManager.UserData.Value.voice;
		Sex sex = GameManager.UserData.Value.sex;
		string pcVoiceResourcePath = fromKey.GetPcVoiceResourcePath(sex, voice);
		AudioClip audioClip = Resources.Load(pcVoiceResourcePath) as AudioClip;
		return audioClip.length;
	}

	/// <summary>
	/// Positional dispatch in the same database order, with mode passed through to SoundManager.
	/// </summary>
	internal static bool PlayVoice(GameObject target, string key, SoundManager.PlayAudioMode mode)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		if (PcVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayPcVoice(target, key, mode);
		}
		if (NpcVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayNpcVoice(target, key, mode);
		}
		if (PcRandomVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayRandomPcVoice(target, key, mode);
		}
		return NpcRandomVoiceDatabase.IsExistKey(key) && SoundUtility.PlayRandomNpcVoice(target, key, mode);
	}

	internal static bool PlayVoice(GameObject target, string key, string label, SoundManager.PlayAudioMode mode)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		if (PcVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayPcVoice(target, key, label, mode);
		}
		if (NpcVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayNpcVoice(target, key, label, mode);
		}
		if (PcRandomVoiceDatabase.IsExistKey(key))
		{
			return SoundUtility.PlayRandomPcVoice(target, key, label, mode);
		}
		return NpcRandomVoiceDatabase.IsExistKey(key) && SoundUtility.PlayRandomNpcVoice(target, key, label, mode);
	}

	/// <summary>
	/// Overloads without sex and voice type read them from the player's UserData at call time.
	/// </summary>
	internal static bool PlayPcVoice(string key)
	{
		int voice = GameManager.UserData.Value.voice;
		Sex sex = GameManager.UserData.Value.sex;
		return SoundUtility.PlayPcVoice(key, key, sex, voice);
	}

	internal static bool PlayPcVoice(string key, string label)
	{
		int voice = GameManager.UserData.Value.voice;
		Sex sex = GameManager.UserData.Value.sex;
		return SoundUtility.PlayPcVoice(key, label, sex, voice);
	}

	internal static bool PlayPcVoice(string key, Sex sex, int voiceType)
	{
		return SoundUtility.PlayPcVoice(key, key, sex, voiceType);
	}

	/// <summary>
	/// Starts PlayPcVoiceAsync and returns true at once; repeat suppression and loading happen
	/// inside the coroutine.
	/// </summary>
	internal static bool PlayPcVoice(string key, string label, Sex sex, int voiceType)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		SoundManager.SoundLog(MethodBase.GetCurrentMethod().Name + " request Voice key:" + key);
		SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(SoundUtility.PlayPcVoiceAsync(key, label, sex, voiceType));
		return true;
	}

	/// <summary>
	/// Resolves path and volume for the given sex and voice type. The request is dropped if the
	/// same path was let through within the last voiceIgnoreSec seconds. Otherwise it plays from
	/// the resident/contents cache, then the voice play cache, or else queues a delayed play. A
	/// blocked request does not extend the window; only a request that passes starts a new one.
	/// </summary>
	private static IEnumerator PlayPcVoiceAsync(string key, string label, Sex sex, int voiceType)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			yield break;
		}
		PcVoiceData pcVoiceData = PcVoiceDatabase.GetFromKey(key);
		string path = pcVoiceData.GetPcVoiceResourcePath(sex, voiceType);
		float masterDataVolume = pcVoiceData.GetPcVoiceVolume(sex, voiceType);
		if (!SoundUtility.CheckVoiceNotIgnore(path))
		{
			yield break;
		}
		AudioClip sound = SoundUtility.GetVoiceRegidentConentsCache(path);
		if (sound != null)
		{
			SoundManager.PlayVoice(label, sound, masterDataVolume);
			yield break;
		}
		sound = SoundUtility.voiceCache.GetPlayCache(path);
		if (sound != null)
		{
			SoundManager.PlayVoice(label, sound, masterDataVolume);
		}
		else
		{
			SoundResourceUtility.DelayPlayInfo2DVoice delayInfo = new SoundResourceUtility.DelayPlayInfo2DVoice();
			delayInfo.callImmediately = false;
			delayInfo.label = label;
			delayInfo.masterDataVolume = masterDataVolume;
			SoundUtility.voiceCache.ReqPlayCacheLoadAndPlay(path, delayInfo);
		}
		yield break;
	}

	internal static bool PlayPcVoice(GameObject target, string key, SoundManager.PlayAudioMode mode)
	{
		int voice = GameManager.UserData.Value.voice;
		Sex sex = GameManager.UserData.Value.sex;
		return SoundUtility.PlayPcVoice(target, key, key, mode, sex, voice);
	}

	internal static bool PlayPcVoice(GameObject target, string key, string label, SoundManager.PlayAudioMode mode)
	{
		int voice = GameManager.UserData.Value.voice;
		Sex sex = GameManager.UserData.Value.sex;
		return SoundUtility.PlayPcVoice(target, key, label, mode, sex, voice);
	}

	internal static bool PlayPcVoice(GameObject target, string key, SoundManager.PlayAudioMode mode, Sex sex, int voiceType)
	{
		return SoundUtility.PlayPcVoice(target, key, key, mode, sex, voiceType);
	}

	internal static bool PlayPcVoice(GameObject target, string key, string label, SoundManager.PlayAudioMode mode, Sex sex, int voiceType)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		SoundManager.SoundLog(MethodBase.GetCurrentMethod().Name + " request Voice key:" + key);
		SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(SoundUtility.PlayPcVoiceAsync(target, key, label, mode, sex, voiceType));
		return true;
	}

	/// <summary>
	/// Positional variant. Suppression is tracked per target GameObject, and distances are always
	/// the 1 to 35 defaults. A null target gets no suppression record, so CheckVoiceNotIgnore lets
	/// it through every time.
	/// </summary>
	private static IEnumerator PlayPcVoiceAsync(GameObject target, string key, string label, SoundManager.PlayAudioMode mode, Sex sex, int voiceType)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			yield break;
		}
		PcVoiceData pcVoiceData = PcVoiceDatabase.GetFromKey(key);
		string path = pcVoiceData.GetPcVoiceResourcePath(sex, voiceType);
		float masterDataVolume = pcVoiceData.GetPcVoiceVolume(sex, voiceType);
		float minDistance = (float)SoundUtility.AUDIOSOURCE_DEFAULT_MIN_DISTANCE;
		float maxDistance = (float)SoundUtility.AUDIOSOURCE_DEFAULT_MAX_DISTANCE;
		if (!SoundUtility.CheckVoiceNotIgnore(target, path))
		{
			yield break;
		}
		AudioClip sound = SoundUtility.GetVoiceRegidentConentsCache(path);
		if (sound != null)
		{
			SoundManager.PlayVoice(target, label, sound, masterDataVolume, mode, minDistance, maxDistance);
			yield break;
		}
		sound = SoundUtility.voiceCache.GetPlayCache(path);
		if (sound != null)
		{
			SoundManager.PlayVoice(target, label, sound, masterDataVolume, mode, minDistance, maxDistance);
		}
		else
		{
			SoundResourceUtility.DelayPlayInfo3DVoice delayInfo = new SoundResourceUtility.DelayPlayInfo3DVoice();
			delayInfo.callImmediately = false;
			delayInfo.target = target;
			delayInfo.label = label;
			delayInfo.masterDataVolume = masterDataVolume;
			delayInfo.mode = mode;
			delayInfo.minDistance = minDistance;
			delayInfo.maxDistance = maxDistance;
			SoundUtility.voiceCache.ReqPlayCacheLoadAndPlay(path, delayInfo);
		}
		yield break;
	}

	/// <summary>
	/// Mode defaults to StopAndPlay; the wrappers with Stack and Ignore suffixes pass those modes
	/// on to SoundManager.
	/// </summary>
	internal static bool PlayPcVoice(GameObject targetObj, string key)
	{
		return SoundUtility.PlayPcVoice(targetObj, key, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayPcVoice(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayPcVoice(targetObj, key, label, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayPcVoice(GameObject targetObj, string key, Sex sex, int voiceType)
	{
		return SoundUtility.PlayPcVoice(targetObj, key, SoundManager.PlayAudioMode.StopAndPlay, sex, voiceType);
	}

	internal static bool PlayPcVoice(GameObject targetObj, string key, string label, Sex sex, int voiceType)
	{
		return SoundUtility.PlayPcVoice(targetObj, key, label, SoundManager.PlayAudioMode.StopAndPlay, sex, voiceType);
	}

	internal static bool PlayPcVoiceStopAndPlay(GameObject targetObj, string key)
	{
		return SoundUtility.PlayPcVoice(targetObj, key, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayPcVoiceStopAndPlay(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayPcVoice(targetObj, key, label, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayPcVoiceStack(GameObject targetObj, string key)
	{
		return SoundUtility.PlayPcVoice(targetObj, key, SoundManager.PlayAudioMode.Stack);
	}

	internal static bool PlayPcVoiceStack(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayPcVoice(targetObj, key, label, SoundManager.PlayAudioMode.Stack);
	}

	internal static bool PlayPcVoiceIgnore(GameObject targetObj, string key)
	{
		return SoundUtility.PlayPcVoice(targetObj, key, SoundManager.PlayAudioMode.Ignore);
	}

	internal static bool PlayPcVoiceIgnore(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayPcVoice(targetObj, key, label, SoundManager.PlayAudioMode.Ignore);
	}

	internal static bool PlayRandomPcVoice(string key)
	{
		int voice = GameManager.UserData.Value.voice;
		Sex sex = GameManager.UserData.Value.sex;
		return SoundUtility.PlayRandomPcVoice(key, null, sex, voice, true);
	}

	internal static bool PlayRandomPcVoice(string key, string label)
	{
		int voice = GameManager.UserData.Value.voice;
		Sex sex = GameManager.UserData.Value.sex;
		return SoundUtility.PlayRandomPcVoice(key, label, sex, voice, false);
	}

	internal static bool PlayRandomPcVoice(string key, Sex sex, int voiceType)
	{
		return SoundUtility.PlayRandomPcVoice(key, null, sex, voiceType, true);
	}

	internal static bool PlayRandomPcVoice(string key, string label, Sex sex, int voiceType)
	{
		return SoundUtility.PlayRandomPcVoice(key, label, sex, voiceType, false);
	}

	/// <summary>
	/// Picks a concrete PC voice from the random group, excluding paths currently suppressed for 2D
	/// voices, and plays it. labelWithRandomKey is true for the label-less overloads, so the chosen
	/// key becomes the label. An empty pick returns true without playing.
	/// </summary>
	private static bool PlayRandomPcVoice(string key, string label, Sex sex, int voiceType, bool labelWithRandomKey)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		string pcRandomVoiceKeyEx = SoundUtility.GetPcRandomVoiceKeyEx(key, sex, voiceType);
		if (string.IsNullOrEmpty(pcRandomVoiceKeyEx))
		{
			return true;
		}
		string key2 = pcRandomVoiceKeyEx;
		string label2;
		if (labelWithRandomKey)
		{
			label2 = pcRandomVoiceKeyEx;
		}
		else
		{
			label2 = label;
		}
		return SoundUtility.PlayPcVoice(key2, label2, sex, voiceType);
	}

	internal static bool PlayRandomPcVoice(GameObject targetObj, string key, SoundManager.PlayAudioMode mode)
	{
		int voice = GameManager.UserData.Value.voice;
		Sex sex = GameManager.UserData.Value.sex;
		return SoundUtility.PlayRandomPcVoice(targetObj, key, null, mode, sex, voice, true);
	}

	internal static bool PlayRandomPcVoice(GameObject targetObj, string key, string label, SoundManager.PlayAudioMode mode)
	{
		int voice = GameManager.UserData.Value.voice;
		Sex sex = GameManager.UserData.Value.sex;
		return SoundUtility.PlayRandomPcVoice(targetObj, key, label, mode, sex, voice, false);
	}

	internal static bool PlayRandomPcVoice(GameObject targetObj, string key, Sex sex, int voiceType)
	{
		SoundManager.PlayAudioMode mode = SoundManager.PlayAudioMode.StopAndPlay;
		return SoundUtility.PlayRandomPcVoice(targetObj, key, null, mode, sex, voiceType, true);
	}

	internal static bool PlayRandomPcVoice(GameObject targetObj, string key, string label, Sex sex, int voiceType)
	{
		SoundManager.PlayAudioMode mode = SoundManager.PlayAudioMode.StopAndPlay;
		return SoundUtility.PlayRandomPcVoice(targetObj, key, label, mode, sex, voiceType, false);
	}

	/// <summary>
	/// Same for a target. With a null targetObj no suppression record exists, the pick is null and
	/// the call returns true without playing.
	/// </summary>
	private static bool PlayRandomPcVoice(GameObject targetObj, string key, string label, SoundManager.PlayAudioMode mode, Sex sex, int voiceType, bool labelWithRandomKey)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		string pcRandomVoiceKeyEx = SoundUtility.GetPcRandomVoiceKeyEx(targetObj, key, sex, voiceType);
		if (string.IsNullOrEmpty(pcRandomVoiceKeyEx))
		{
			return true;
		}
		GameObject target = targetObj;
		string key2 = pcRandomVoiceKeyEx;
		string label2;
		if (labelWithRandomKey)
		{
			label2 = pcRandomVoiceKeyEx;
		}
		else
		{
			label2 = label;
		}
		return SoundUtility.PlayPcVoice(target, key2, label2, mode, sex, voiceType);
	}

	internal static bool PlayRandomPcVoice(GameObject targetObj, string key)
	{
		return SoundUtility.PlayRandomPcVoice(targetObj, key, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayRandomPcVoice(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayRandomPcVoice(targetObj, key, label, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayRandomPcVoiceStopAndPlay(GameObject targetObj, string key)
	{
		return SoundUtility.PlayRandomPcVoice(targetObj, key, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayRandomPcVoiceStopAndPlay(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayRandomPcVoice(targetObj, key, label, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayRandomPcVoiceStack(GameObject targetObj, string key)
	{
		return SoundUtility.PlayRandomPcVoice(targetObj, key, SoundManager.PlayAudioMode.Stack);
	}

	internal static bool PlayRandomPcVoiceStack(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayRandomPcVoice(targetObj, key, label, SoundManager.PlayAudioMode.Stack);
	}

	internal static bool PlayRandomPcVoiceIgnore(GameObject targetObj, string key)
	{
		return SoundUtility.PlayRandomPcVoice(targetObj, key, SoundManager.PlayAudioMode.Ignore);
	}

	internal static bool PlayRandomPcVoiceIgnore(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayRandomPcVoice(targetObj, key, label, SoundManager.PlayAudioMode.Ignore);
	}

	/// <summary>
	/// NPC voices have no sex or voice-type variants.
	/// </summary>
	internal static bool PlayNpcVoice(string key)
	{
		return SoundUtility.PlayNpcVoice(key, key);
	}

	internal static bool PlayNpcVoice(string key, string label)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		SoundManager.SoundLog(MethodBase.GetCurrentMethod().Name + " request Voice key:" + key);
		SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(SingletonMonoBehaviour<SoundUtility>.Instance.PlayNpcVoiceAsync(key, label));
		return true;
	}

	/// <summary>
	/// Same flow as PlayPcVoiceAsync for an NPC path, with the volume taken from npc_voice_volume.
	/// </summary>
	private IEnumerator PlayNpcVoiceAsync(string key, string label)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			yield break;
		}
		NpcVoiceData npcVoiceData = NpcVoiceDatabase.GetFromKey(key);
		string path = npcVoiceData.GetNpcVoiceResourcePath();
		float masterDataVolume = npcVoiceData.npc_voice_volume;
		if (!SoundUtility.CheckVoiceNotIgnore(path))
		{
			yield break;
		}
		AudioClip sound = SoundUtility.GetVoiceRegidentConentsCache(path);
		if (sound != null)
		{
			SoundManager.PlayVoice(label, sound, masterDataVolume);
			yield break;
		}
		sound = SoundUtility.voiceCache.GetPlayCache(path);
		if (sound != null)
		{
			SoundManager.PlayVoice(label, sound, masterDataVolume);
		}
		else
		{
			SoundResourceUtility.DelayPlayInfo2DVoice delayInfo = new SoundResourceUtility.DelayPlayInfo2DVoice();
			delayInfo.callImmediately = false;
			delayInfo.label = label;
			delayInfo.masterDataVolume = masterDataVolume;
			SoundUtility.voiceCache.ReqPlayCacheLoadAndPlay(path, delayInfo);
		}
		yield break;
	}

	internal static bool PlayNpcVoice(GameObject targetObj, string key, SoundManager.PlayAudioMode mode)
	{
		return SoundUtility.PlayNpcVoice(targetObj, key, key, mode);
	}

	internal static bool PlayNpcVoice(GameObject targetObj, string key, string label, SoundManager.PlayAudioMode mode)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		SoundManager.SoundLog(MethodBase.GetCurrentMethod().Name + " request Voice key:" + key);
		SingletonMonoBehaviour<SoundUtility>.Instance.StartCoroutine(SingletonMonoBehaviour<SoundUtility>.Instance.PlayNpcVoiceAsync(targetObj, key, label, mode));
		return true;
	}

	/// <summary>
	/// Positional NPC voice with per-target suppression and the default 1 to 35 distance range.
	/// </summary>
	private IEnumerator PlayNpcVoiceAsync(GameObject targetObj, string key, string label, SoundManager.PlayAudioMode mode)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			yield break;
		}
		NpcVoiceData npcVoiceData = NpcVoiceDatabase.GetFromKey(key);
		string path = npcVoiceData.GetNpcVoiceResourcePath();
		float masterDataVolume = npcVoiceData.npc_voice_volume;
		float minDistance = (float)SoundUtility.AUDIOSOURCE_DEFAULT_MIN_DISTANCE;
		float maxDistance = (float)SoundUtility.AUDIOSOURCE_DEFAULT_MAX_DISTANCE;
		if (!SoundUtility.CheckVoiceNotIgnore(targetObj, path))
		{
			yield break;
		}
		AudioClip sound = SoundUtility.GetVoiceRegidentConentsCache(path);
		if (sound != null)
		{
			SoundManager.PlayVoice(targetObj, label, sound, masterDataVolume, mode, minDistance, maxDistance);
			yield break;
		}
		sound = SoundUtility.voiceCache.GetPlayCache(path);
		if (sound != null)
		{
			SoundManager.PlayVoice(targetObj, label, sound, masterDataVolume, mode, minDistance, maxDistance);
		}
		else
		{
			SoundResourceUtility.DelayPlayInfo3DVoice delayInfo = new SoundResourceUtility.DelayPlayInfo3DVoice();
			delayInfo.callImmediately = false;
			delayInfo.target = targetObj;
			delayInfo.label = label;
			delayInfo.masterDataVolume = masterDataVolume;
			delayInfo.mode = mode;
			delayInfo.minDistance = minDistance;
			delayInfo.maxDistance = maxDistance;
			SoundUtility.voiceCache.ReqPlayCacheLoadAndPlay(path, delayInfo);
		}
		yield break;
	}

	internal static bool PlayNpcVoice(GameObject targetObj, string key)
	{
		return SoundUtility.PlayNpcVoice(targetObj, key, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayNpcVoice(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayNpcVoice(targetObj, key, label, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayNpcVoiceStopAndPlay(GameObject targetObj, string key)
	{
		return SoundUtility.PlayNpcVoice(targetObj, key, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayNpcVoiceStopAndPlay(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayNpcVoice(targetObj, key, label, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayNpcVoiceStack(GameObject targetObj, string key)
	{
		return SoundUtility.PlayNpcVoice(targetObj, key, SoundManager.PlayAudioMode.Stack);
	}

	internal static bool PlayNpcVoiceStack(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayNpcVoice(targetObj, key, label, SoundManager.PlayAudioMode.Stack);
	}

	internal static bool PlayNpcVoiceIgnore(GameObject targetObj, string key)
	{
		return SoundUtility.PlayNpcVoice(targetObj, key, SoundManager.PlayAudioMode.Ignore);
	}

	internal static bool PlayNpcVoiceIgnore(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayNpcVoice(targetObj, key, label, SoundManager.PlayAudioMode.Ignore);
	}

	internal static bool PlayRandomNpcVoice(string key)
	{
		return SoundUtility.PlayRandomNpcVoice(key, null, true);
	}

	internal static bool PlayRandomNpcVoice(string key, string label)
	{
		return SoundUtility.PlayRandomNpcVoice(key, label, false);
	}

	/// <summary>
	/// Picks an NPC voice from the random group, avoiding suppressed 2D paths. An empty pick
	/// returns true without playing, and the label-less overloads label the voice with the picked
	/// key.
	/// </summary>
	private static bool PlayRandomNpcVoice(string key, string label, bool labelWithRandomKey)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		string npcRandomVoiceKeyEx = SoundUtility.GetNpcRandomVoiceKeyEx(key);
		if (string.IsNullOrEmpty(npcRandomVoiceKeyEx))
		{
			return true;
		}
		string key2 = npcRandomVoiceKeyEx;
		string label2;
		if (labelWithRandomKey)
		{
			label2 = npcRandomVoiceKeyEx;
		}
		else
		{
			label2 = label;
		}
		return SoundUtility.PlayNpcVoice(key2, label2);
	}

	internal static bool PlayRandomNpcVoice(GameObject targetObj, string key, SoundManager.PlayAudioMode mode)
	{
		return SoundUtility.PlayRandomNpcVoice(targetObj, key, null, mode, true);
	}

	internal static bool PlayRandomNpcVoice(GameObject targetObj, string key, string label, SoundManager.PlayAudioMode mode)
	{
		return SoundUtility.PlayRandomNpcVoice(targetObj, key, label, mode, false);
	}

	/// <summary>
	/// Positional NPC random voice; a null targetObj yields no pick and returns true without
	/// playing.
	/// </summary>
	private static bool PlayRandomNpcVoice(GameObject targetObj, string key, string label, SoundManager.PlayAudioMode mode, bool labelWithRandomKey)
	{
		if (SoundManager.IsAllDisableVoice())
		{
			return true;
		}
		string npcRandomVoiceKeyEx = SoundUtility.GetNpcRandomVoiceKeyEx(targetObj, key);
		if (string.IsNullOrEmpty(npcRandomVoiceKeyEx))
		{
			return true;
		}
		GameObject target = targetObj;
		string key2 = npcRandomVoiceKeyEx;
		string label2;
		if (labelWithRandomKey)
		{
			label2 = npcRandomVoiceKeyEx;
		}
		else
		{
			label2 = label;
		}
		return SoundUtility.PlayNpcVoice(target, key2, label2, mode);
	}

	internal static bool PlayRandomNpcVoice(GameObject targetObj, string key)
	{
		return SoundUtility.PlayRandomNpcVoice(targetObj, key, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayRandomNpcVoice(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayRandomNpcVoice(targetObj, key, label, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayRandomNpcVoiceStopAndPlay(GameObject targetObj, string key)
	{
		return SoundUtility.PlayRandomNpcVoice(targetObj, key, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayRandomNpcVoiceStopAndPlay(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayRandomNpcVoice(targetObj, key, label, SoundManager.PlayAudioMode.StopAndPlay);
	}

	internal static bool PlayRandomNpcVoiceStack(GameObject targetObj, string key)
	{
		return SoundUtility.PlayRandomNpcVoice(targetObj, key, SoundManager.PlayAudioMode.Stack);
	}

	internal static bool PlayRandomNpcVoiceStack(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayRandomNpcVoice(targetObj, key, label, SoundManager.PlayAudioMode.Stack);
	}

	internal static bool PlayRandomNpcVoiceIgnore(GameObject targetObj, string key)
	{
		return SoundUtility.PlayRandomNpcVoice(targetObj, key, SoundManager.PlayAudioMode.Ignore);
	}

	internal static bool PlayRandomNpcVoiceIgnore(GameObject targetObj, string key, string label)
	{
		return SoundUtility.PlayRandomNpcVoice(targetObj, key, label, SoundManager.PlayAudioMode.Ignore);
	}

	internal static bool StopAllVoice()
	{
		return SoundManager.StopAllVoice();
	}

	/// <summary>
	/// Also counts voices waiting in voiceCache for a delayed play.
	/// </summary>
	internal static bool IsExistVoice(string label)
	{
		return SoundUtility.voiceCache.IsExistDelayPlayInfo(label) || SoundManager.IsExistVoice(label);
	}

	internal static void SetVoiceTemporaryVolume(float volume)
	{
		SoundManager.VoiceTemporaryVolume = volume;
	}

	internal static void SetVoiceTemporaryMute(bool mute)
	{
		SoundManager.VoiceTemporaryMute = mute;
	}

	/// <summary>
	/// Random pitch applies to SE whose id is in [1100, 200000), except ids 5040 to 5047 and 100018
	/// to 100019. The range runs from 1/1.054766, about 0.948, to 1.054766. So id 1100 gets a pitch
	/// in that band, while id 1099, 5043 or 200000 plays at exactly 1.
	/// </summary>
	private static float GetSEVoicePitch(SeData data)
	{
		int id = data.id;
		if (1100 > id || id >= 200000)
		{
			return 1f;
		}
		if ((5040 <= id && id <= 5047) || (100018 <= id && id <= 100019))
		{
			return 1f;
		}
		float num = 1.054766f;
		float num2 = 1f / num;
		float num3 = 1f * num;
		return UnityEngine.Random.Range(num2, num3);
	}

	/// <summary>
	/// All 2D voices share one suppression record, so any 2D request for a path blocks that path
	/// for every other 2D caller.
	/// </summary>
	private static bool CheckVoiceNotIgnore(string pathVoice)
	{
		return SoundUtility.CheckVoiceNotIgnoreSub(SoundUtility.listVoiceIgnoreInfo, null, pathVoice, false);
	}

	private static bool CheckVoiceNotIgnore(GameObject targetObj, string pathVoice)
	{
		return SoundUtility.CheckVoiceNotIgnoreSub(SoundUtility.listVoiceIgnoreInfo, targetObj, pathVoice, true);
	}

	/// <summary>
	/// Returns false if pathVoice is still in the target's record; otherwise it stores the path
	/// with voiceIgnoreSec and returns true. Example: a path let through at 0 s is refused at 1.5
	/// s; once Update has subtracted 2 s in total the entry is dropped and the next request plays.
	/// A null record, from a positional call with a null target, always returns true.
	/// </summary>
	private static bool CheckVoiceNotIgnoreSub(LinkedList<SoundUtility.ObjVoiceIgnoreInfo> listIgnoreInfo, GameObject targetObj, string pathVoice, bool withObj)
	{
		SoundUtility.ObjVoiceIgnoreInfo voiceIgnoreInfoDictionary = SoundUtility.GetVoiceIgnoreInfoDictionary(listIgnoreInfo, withObj, targetObj);
		if (voiceIgnoreInfoDictionary == null)
		{
			return true;
		}
		if (voiceIgnoreInfoDictionary.dicVoiceFileIgnoreSec.ContainsKey(pathVoice))
		{
			return false;
		}
		voiceIgnoreInfoDictionary.dicVoiceFileIgnoreSec[pathVoice] = SoundUtility.voiceIgnoreSec;
		return true;
	}

	private static string GetPcRandomVoiceKeyEx(string keyRandomVoice, Sex sex, int voiceType)
	{
		return SoundUtility.GetPcRandomVoiceKeyExSub(SoundUtility.listVoiceIgnoreInfo, null, keyRandomVoice, sex, voiceType, false);
	}

	private static string GetPcRandomVoiceKeyEx(GameObject targetObj, string keyRandomVoice, Sex sex, int voiceType)
	{
		return SoundUtility.GetPcRandomVoiceKeyExSub(SoundUtility.listVoiceIgnoreInfo, targetObj, keyRandomVoice, sex, voiceType, true);
	}

	/// <summary>
	/// Passes the currently suppressed paths to GetPcRandomVoiceKey so the group can choose among
	/// the rest, then logs the pick with the target's instance ID or "---". The pick is not
	/// registered here; that happens when PlayPcVoiceAsync checks it. Returns null without asking
	/// the group when no record can be had.
	/// </summary>
	private static string GetPcRandomVoiceKeyExSub(LinkedList<SoundUtility.ObjVoiceIgnoreInfo> listIgnoreInfo, GameObject targetObj, string keyRandomVoice, Sex sex, int voiceType, bool withObj)
	{
		PcRandomVoiceData fromKey = PcRandomVoiceDatabase.GetFromKey(keyRandomVoice);
		SoundUtility.ObjVoiceIgnoreInfo voiceIgnoreInfoDictionary = SoundUtility.GetVoiceIgnoreInfoDictionary(listIgnoreInfo, withObj, targetObj);
		List<string> list = null;
		if (voiceIgnoreInfoDictionary == null)
		{
			return null;
		}
		list = new List<string>(voiceIgnoreInfoDictionary.dicVoiceFileIgnoreSec.Keys);
		string pcRandomVoiceKey = fromKey.GetPcRandomVoiceKey(list, sex, voiceType);
		string str = string.Concat(new object[]
		{
			"RandomPcVoice:",
			pcRandomVoiceKey,
			" with:",
			withObj,
			" obj:",
			(!(targetObj != null)) ? "---" : (string.Empty + targetObj.GetInstanceID())
		});
		SoundManager.SoundLog(str + string.Empty);
		return pcRandomVoiceKey;
	}

	private static string GetNpcRandomVoiceKeyEx(string keyRandomVoice)
	{
		return SoundUtility.GetNpcRandomVoiceKeyExSub(SoundUtility.listVoiceIgnoreInfo, null, keyRandomVoice, false);
	}

	private static string GetNpcRandomVoiceKeyEx(GameObject targetObj, string keyRandomVoice)
	{
		return SoundUtility.GetNpcRandomVoiceKeyExSub(SoundUtility.listVoiceIgnoreInfo, targetObj, keyRandomVoice, true);
	}

	/// <summary>
	/// NPC counterpart. Both callers pass listVoiceIgnoreInfo, which is also the list the lookup
	/// below reads.
	/// </summary>
	private static string GetNpcRandomVoiceKeyExSub(LinkedList<SoundUtility.ObjVoiceIgnoreInfo> listIgnoreInfo, GameObject targetObj, string keyRandomVoice, bool withObj)
	{
		NpcRandomVoiceData fromKey = NpcRandomVoiceDatabase.GetFromKey(keyRandomVoice);
		SoundUtility.ObjVoiceIgnoreInfo voiceIgnoreInfoDictionary = SoundUtility.GetVoiceIgnoreInfoDictionary(SoundUtility.listVoiceIgnoreInfo, withObj, targetObj);
		List<string> list = null;
		if (voiceIgnoreInfoDictionary == null)
		{
			return null;
		}
		list = new List<string>(voiceIgnoreInfoDictionary.dicVoiceFileIgnoreSec.Keys);
		string npcRandomVoiceKey = fromKey.GetNpcRandomVoiceKey(list);
		string str = string.Concat(new object[]
		{
			"RandomNpcVoice:",
			npcRandomVoiceKey,
			" with:",
			withObj,
			" obj:",
			(!(targetObj != null)) ? "---" : (string.Empty + targetObj.GetInstanceID())
		});
		SoundManager.SoundLog(str + string.Empty);
		return npcRandomVoiceKey;
	}

	/// <summary>
	/// Finds or creates a suppression record. With withObj it is the one whose targetObj equals the
	/// given object; a null target returns null and creates nothing. Without withObj it is the
	/// single record that has no target. A missing record is appended, so each target gets at most
	/// one.
	/// </summary>
	private static SoundUtility.ObjVoiceIgnoreInfo GetVoiceIgnoreInfoDictionary(LinkedList<SoundUtility.ObjVoiceIgnoreInfo> listObjVoiceIgnoreInfo, bool withObj, GameObject targetObj)
	{
		if (withObj)
		{
			if (targetObj == null)
			{
				return null;
			}
			foreach (SoundUtility.ObjVoiceIgnoreInfo current in listObjVoiceIgnoreInfo)
			{
				if (current.hasTargetObj && current.targetObj == targetObj)
				{
					return current;
				}
			}
		}
		else
		{
			foreach (SoundUtility.ObjVoiceIgnoreInfo current2 in listObjVoiceIgnoreInfo)
			{
				if (!current2.hasTargetObj)
				{
					return current2;
				}
			}
		}
		SoundUtility.ObjVoiceIgnoreInfo objVoiceIgnoreInfo = new SoundUtility.ObjVoiceIgnoreInfo();
		objVoiceIgnoreInfo.dicVoiceFileIgnoreSec = new Dictionary<string, float>();
		objVoiceIgnoreInfo.hasTargetObj = withObj;
		GameObject targetObj2;
		if (withObj)
		{
			targetObj2 = targetObj;
		}
		else
		{
			targetObj2 = null;
		}
		objVoiceIgnoreInfo.targetObj = targetObj2;
		listObjVoiceIgnoreInfo.AddLast(objVoiceIgnoreInfo);
		return objVoiceIgnoreInfo;
	}

	/// <summary>
	/// Drops records whose target was destroyed, since Unity's == null is true for destroyed
	/// objects. Every remaining path is aged by deltaSec, keeping only times still above zero. Each
	/// dictionary is rebuilt rather than changed while it is being enumerated.
	/// </summary>
	private static void UpdateVoiceIgnoreInfo(LinkedList<SoundUtility.ObjVoiceIgnoreInfo> listIgnoreInfo, float deltaSec)
	{
		LinkedListNode<SoundUtility.ObjVoiceIgnoreInfo> linkedListNode = listIgnoreInfo.First;
		while (linkedListNode != null)
		{
			SoundUtility.ObjVoiceIgnoreInfo value = linkedListNode.Value;
			LinkedListNode<SoundUtility.ObjVoiceIgnoreInfo> next = linkedListNode.Next;
			if (value.hasTargetObj && value.targetObj == null)
			{
				listIgnoreInfo.Remove(linkedListNode);
				linkedListNode = next;
			}
			else
			{
				Dictionary<string, float> dictionary = new Dictionary<string, float>();
				foreach (KeyValuePair<string, float> current in value.dicVoiceFileIgnoreSec)
				{
					float num = current.Value - deltaSec;
					if (num > 0f)
					{
						dictionary[current.Key] = num;
					}
				}
				value.dicVoiceFileIgnoreSec = dictionary;
				linkedListNode = next;
			}
		}
	}

	/// <summary>
	/// Cache record holding the resource path, the loaded clip (null while pending) and a map from
	/// content key to request count. Copies of this struct share the same contentsReference
	/// dictionary, so a count changed through any copy is seen by all of them.
	/// </summary>
	private struct SECacheInfo
	{
		internal string path;

		internal AudioClip clip;

		internal Dictionary<string, int> contentsReference;
	}

	/// <summary>
	/// Suppression record. hasTargetObj separates the shared 2D record from per-object ones,
	/// because targetObj reads null both for the 2D record and for a destroyed target.
	/// </summary>
	private class ObjVoiceIgnoreInfo
	{
		internal bool hasTargetObj;

		internal GameObject targetObj;

		/// <summary>
		/// Voice path mapped to the seconds left before it may be let through again.
		/// </summary>
		internal Dictionary<string, float> dicVoiceFileIgnoreSec;
	}

	/// <summary>
	/// Group of SE keys taken from a range of master-data IDs, which remembers the index it
	/// returned last.
	/// </summary>
	private class DumyRandomGroup
	{
		private List<string> seKeyList = new List<string>();

		/// <summary>
		/// Index returned last time; -1 until the first pick.
		/// </summary>
		private int previousKey = -1;

		/// <summary>
		/// IDs may be given in either order. Both ends are included and IDs with no SeData are
		/// skipped; for example, (12, 10) scans 10, 11 and 12.
		/// </summary>
		internal DumyRandomGroup(int masterDataIDMin, int masterDataIDMax)
		{
			int num = Math.Min(masterDataIDMin, masterDataIDMax);
			int num2 = Math.Max(masterDataIDMin, masterDataIDMax);
			for (int i = num; i <= num2; i++)
			{
				SeData seData = SeDatabase.Get(i);
				if (seData != null)
				{
					this.seKeyList.Add(seData.key_name);
				}
			}
		}

		/// <summary>
		/// With escapePrevious, draws from Count-1 slots and shifts picks at or above the previous
		/// index up by one, so the previous key never repeats and the rest stay equally likely.
		/// Example: with four keys and previous 2, Range(0,3) gives 0, 1 or 2, and 2 becomes 3,
		/// leaving 0, 1 and 3. The avoidance is dropped for a single key or before the first pick.
		/// </summary>
		internal string GetRandomedKey(bool escapePrevious)
		{
			if (this.seKeyList.Count <= 1)
			{
				escapePrevious = false;
			}
			if (this.previousKey < 0)
			{
				escapePrevious = false;
			}
			int index = 0;
			if (escapePrevious)
			{
				int num = this.seKeyList.Count - 1;
				index = UnityEngine.Random.Range(0, num);
				if (index >= this.previousKey)
				{
					index++;
				}
			}
			else
			{
				int count = this.seKeyList.Count;
				index = UnityEngine.Random.Range(0, count);
			}
			this.previousKey = index;
			return this.seKeyList[index];
		}
	}

	/// <summary>アドベンチャーのBGMラベルに含まれる文字列</summary>
	internal const string BGM_ADVENTURE_LABEL = "ADVENTURE";

	/// <summary>SEのキー (SeDatabase の key_name)</summary>
	internal static class KeySE
	{
		/// <summary>
		/// Each value equals its own name, so these can be passed directly as the key to the PlaySE
		/// overloads, which also use it as the label when none is given.
		/// </summary>
		internal const string COMBAT_BOMB_ATTACK = "COMBAT_BOMB_ATTACK";
		internal const string COMBAT_BOMB_ATTACK_HIT = "COMBAT_BOMB_ATTACK_HIT";
		internal const string COMBAT_BOMB_BIG = "COMBAT_BOMB_BIG";
		internal const string COMBAT_BOMB_B_MOVE = "COMBAT_BOMB_B_MOVE";
		internal const string COMBAT_BOMB_SHOT = "COMBAT_BOMB_SHOT";
		internal const string COMBAT_BOMB_SHOT_HIT = "COMBAT_BOMB_SHOT_HIT";
		internal const string COMBAT_BOMB_SUICIDE_ATTACK = "COMBAT_BOMB_SUICIDE_ATTACK";
		internal const string COMBAT_BOMB_SUICIDE_ATTACK_HIT = "COMBAT_BOMB_SUICIDE_ATTACK_HIT";
		internal const string COMBAT_E_PUDDING_ATTACK = "COMBAT_E_PUDDING_ATTACK";
		internal const string COMBAT_E_PUDDING_ATTACK_HIT = "COMBAT_E_PUDDING_ATTACK_HIT";
		internal const string COMBAT_E_PUDDING_I_ATTACK_HIT = "COMBAT_E_PUDDING_I_ATTACK_HIT";
		internal const string COMBAT_M_SOUHEIMALOW_02_ATTACK_HIT_02 = "COMBAT_M_SOUHEIMALOW_02_ATTACK_HIT_02";
	}
}
