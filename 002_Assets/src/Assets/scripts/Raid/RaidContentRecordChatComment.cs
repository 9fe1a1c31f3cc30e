/*
 * Renders one message-board entry in a raid screen and keeps a static pool of these records, so
 * message lists can be rebuilt without cloning each time. ReqCreateCache stores a clone source and
 * starts RunCreateCache on the GameManager, which clones inactive copies into a hidden parent
 * until the used and unused lists together reach cacheCreateNumMax. Create and AssignCache hand
 * records out, ReleaseCache takes them back, and DestroyCacheAll tears the pool down, by default
 * only for the content that started it. Init then Renew lays out the name, relative time and
 * wrapped message and sizes the collider and background to the line count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal sealed class RaidContentRecordChatComment : MenuRecordBase
{
	[SerializeField]
	private UISprite spriteBase;

	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private UILabel labelDateTime;

	[SerializeField]
	private UILabel labelComment;

	[SerializeField]
	private GameObject groupData;

	/// <summary>
	/// Source of the name, time, message and ability id; Init must set it before Renew or RenewTime
	/// read it.
	/// </summary>
	internal TeamBoardMessageData data;

	/// <summary>
	/// Counts how many times AssignCache has taken this record from the unused list; values above 1
	/// are logged.
	/// </summary>
	private int cacheReuseNum;

	private static readonly int DEFAULT_COMMENT_MAX_WIDTH = 380;

	private static readonly int CacheCreateNumOne = 5;

	/// <summary>
	/// These static fields hold a single pool shared by every instance of this record type.
	/// </summary>
	private static RaidContentRecordChatComment recordCloneSource = null;

	private static List<RaidContentRecordChatComment> listCacheUnused = new List<RaidContentRecordChatComment>();

	private static List<RaidContentRecordChatComment> listCacheUsed = new List<RaidContentRecordChatComment>();

	/// <summary>
	/// The content that was current when ReqCreateCache ran; while set it blocks new requests, and
	/// it decides whether a non-forced DestroyCacheAll proceeds.
	/// </summary>
	private static IStandardContent contentCacheCreating = null;

	private static IEnumerator coroutineCreateCache = null;

	private static int cacheCreateNumMax = 0;

	/// <summary>
	/// Inactive holder made under the current menu content's panel root. DestroyCacheAll leaves it
	/// alone, and it is recreated only when it compares equal to null.
	/// </summary>
	private static GameObject cacheParent = null;

	internal static RaidContentRecordChatComment Create(GameObject parent)
	{
		return AssignCache(parent);
	}

	internal void Init(TeamBoardMessageData data)
	{
		Init(data, false);
	}

	internal void Init(TeamBoardMessageData data, bool blIsDummy)
	{
		base.Init(null);
		this.data = data;
		Renew(blIsDummy);
	}

	internal void Renew(bool asDummy)
	{
		int num = DEFAULT_COMMENT_MAX_WIDTH;
		((Component)spriteBase).gameObject.SetActive(true);
		if (asDummy)
		{
			// A dummy still runs the full height calculation below while its sprite is scaled to
			// zero and its labels and data group are hidden.
			MenuUtility.SetLocalScaleXY(((Component)spriteBase).gameObject, 0f, 0f);
		}
		labelName.text = data.char_name;
		((Component)labelName).gameObject.SetActive(!asDummy);
		RenewTime();
		((Component)labelDateTime).gameObject.SetActive(!asDummy);
		int num2 = 30;
		int num3 = 5;
		int num4 = 30;
		int num5 = 8;
		int num6 = 8;
		string text = data.message;
		int? used_job_ability_id = data.used_job_ability_id;
		// A positive ability id replaces the raw message with a formatted support text built from
		// the name, the ability's name and the message.
		if (used_job_ability_id.HasValue && used_job_ability_id.Value > 0)
		{
			text = MenuUtility.GetText("C_RAID_MISSION_PLATOON_ABILITY_SUPPORT_MESSAGE", data.char_name, Database<AbilityDatabase, AbilityData>.Get(data.UsedJobAbilityId).name, data.message);
		}
		// Literal backslash-n sequences in the message become real newlines before the split.
		text = text.Replace("\\n", "\n");
		string text2 = string.Empty;
		char[] separator = "\n".ToCharArray();
		string[] array = text.Split(separator);
		foreach (string input in array)
		{
			// Empty lines are dropped, and each remaining line is wrapped to num (380) and given
			// exactly one trailing newline.
			if (!string.IsNullOrEmpty(input))
			{
				text2 = text2 + MenuUtility.WrapText(input, labelComment, num).TrimEnd("\n".ToCharArray()) + "\n";
			}
		}
		text2 = text2.TrimEnd("\n".ToCharArray());
		labelComment.text = text2;
		((Component)labelComment).gameObject.SetActive(!asDummy);
		// Height follows the wrapped line count. For 3 lines, num8 = 30*3+5 = 95, num7 = 125,
		// groupData y = 47 by integer division, and collider and sprite heights are both 133. An
		// empty message still splits into 1 line, giving 35.
		int num7 = num2;
		string[] array2 = text2.Split("\n".ToCharArray());
		int num8 = num4 * array2.Length + num3;
		num7 += num8;
		MenuUtility.SetLocalPositionY(groupData, num8 / 2);
		MenuUtility.SetColliderH(base.gameObject, num7 + num5);
		((UIWidget)spriteBase).height = num7 + num6;
		groupData.SetActive(!asDummy);
	}

	internal void RenewTime()
	{
		labelDateTime.text = MenuUtility.GetBeforeTimeString(data.created_at);
	}

	internal static void ReqCreateCache(RaidContentRecordChatComment cloneSource, RaidContent content)
	{
		// Either field being set makes this a no-op. RunCreateCache keeps its handle set after it
		// finishes, so a second request waits for DestroyCacheAll.
		if (contentCacheCreating != null || coroutineCreateCache != null)
		{
			_Log.W("RaidContentRecordChatComment.ReqCreateCache() Cancel " + ContentManager.NowContent);
			return;
		}
		_Log.W("RaidContentRecordChatComment.ReqCreateCache() S " + ContentManager.NowContent);
		recordCloneSource = cloneSource;
		if (cacheParent == null)
		{
			MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
			cacheParent = Utility.NewGameObject(((Component)nowMenuContent.panelRoot).gameObject);
			cacheParent.name = "Group (RaidContentRecordChatComment Cache)";
			cacheParent.SetActive(false);
		}
		// The target is MessageRecordMax * 1.5, truncated and never below 0, plus one batch of 5.
		// With a maximum of 20 records that is 30 + 5 = 35.
		int num = 0;
		int num2 = (int)(RaidContentSubChat.MessageRecordMax * 1.5);
		if (num < num2)
		{
			num = num2;
		}
		cacheCreateNumMax = num + CacheCreateNumOne;
		contentCacheCreating = ContentManager.NowContent;
		coroutineCreateCache = RunCreateCache(content);
		SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(coroutineCreateCache);
		_Log.W("RaidContentRecordChatComment.ReqCreateCache() E");
	}

	private static IEnumerator RunCreateCache(RaidContent content)
	{
		// After the target is reached the loop idles one frame at a time instead of exiting, so
		// coroutineCreateCache stays set until DestroyCacheAll stops it.
		while (coroutineCreateCache != null)
		{
			// When the RaidContent passed in compares equal to null, the pool is force-destroyed
			// and the coroutine clears its own handle, because that DestroyCacheAll call does not
			// stop it.
			if (content == null)
			{
				DestroyCacheAll(false, true);
				coroutineCreateCache = null;
				recordCloneSource = null;
				yield break;
			}
			if (IsCreateCacheEnd())
			{
				yield return 0;
				continue;
			}
			// The target is checked only before each batch, so the pool can pass it by up to 4;
			// for example 33 existing records with a target of 35 grow to 38.
			for (int i = 0; i < CacheCreateNumOne; i++)
			{
				RaidContentRecordChatComment raidContentRecordChatComment = ((GameObject)UnityEngine.Object.Instantiate(((Component)recordCloneSource).gameObject)).GetComponent<RaidContentRecordChatComment>();
				((Component)raidContentRecordChatComment).gameObject.name += " (Cache A)";
				((Component)raidContentRecordChatComment).gameObject.SetActive(false);
				listCacheUnused.Add(raidContentRecordChatComment);
				Utility.SetParent(cacheParent, ((Component)raidContentRecordChatComment).gameObject);
				Utility.SetLayerRecursively(((Component)raidContentRecordChatComment).gameObject, cacheParent.layer);
				((Component)raidContentRecordChatComment).gameObject.transform.localRotation = Quaternion.identity;
				((Component)raidContentRecordChatComment).gameObject.transform.localScale = Vector3.one;
				((Component)raidContentRecordChatComment).gameObject.transform.localPosition = Vector3.zero;
			}
			yield return 0;
		}
	}

	internal static void DestroyCacheAll()
	{
		DestroyCacheAll(true, false);
	}

	private static void DestroyCacheAll(bool stopCreateCoroutine, bool forceDestroy)
	{
		// Unless forced, teardown runs only while the content that started the cache is still the
		// current content.
		if (!forceDestroy && contentCacheCreating != ContentManager.NowContent)
		{
			_Log.W("RaidContentRecordChatComment.DestroyCacheAll() Cancel " + ContentManager.NowContent);
			return;
		}
		_Log.W("RaidContentRecordChatComment.DestroyCacheAll() S " + ContentManager.NowContent);
		// The coroutine's own call passes false, because it is already ending itself.
		if (coroutineCreateCache != null && stopCreateCoroutine)
		{
			SingletonMonoBehaviour<GameManager>.Instance.StopCoroutine(coroutineCreateCache);
			coroutineCreateCache = null;
		}
		// Records handed out are destroyed too, even when they are parented under a live list.
		foreach (RaidContentRecordChatComment item in listCacheUsed)
		{
			if (item != null)
			{
				UnityEngine.Object.Destroy(((Component)item).gameObject);
			}
		}
		foreach (RaidContentRecordChatComment item2 in listCacheUnused)
		{
			if (item2 != null)
			{
				UnityEngine.Object.Destroy(((Component)item2).gameObject);
			}
		}
		listCacheUsed.Clear();
		listCacheUnused.Clear();
		contentCacheCreating = null;
		recordCloneSource = null;
		_Log.W("RaidContentRecordChatComment.DestroyCacheAll() E");
	}

	internal static bool IsCreateCacheEnd()
	{
		// Records handed out still count toward the target, so AssignCache and ReleaseCache do not
		// trigger more cloning.
		int num = listCacheUsed.Count + listCacheUnused.Count;
		return num >= cacheCreateNumMax;
	}

	internal static RaidContentRecordChatComment AssignCache(GameObject parent)
	{
		RaidContentRecordChatComment raidContentRecordChatComment = null;
		// A pooled record is taken only while at least two are unused, so one always stays in the
		// unused list. Otherwise a new record is cloned from recordCloneSource, which needs
		// ReqCreateCache to have run since the last DestroyCacheAll.
		if (listCacheUnused.Count > 1)
		{
			raidContentRecordChatComment = listCacheUnused[0];
			listCacheUnused.Remove(raidContentRecordChatComment);
			listCacheUsed.Add(raidContentRecordChatComment);
			raidContentRecordChatComment.cacheReuseNum++;
			if (raidContentRecordChatComment.cacheReuseNum > 1)
			{
				_Log.Y("MenuRecordItem.AssignCache() Reuse!! Num:" + raidContentRecordChatComment.cacheReuseNum);
			}
		}
		else
		{
			raidContentRecordChatComment = ((GameObject)UnityEngine.Object.Instantiate(recordCloneSource.gameObject)).GetComponent<RaidContentRecordChatComment>();
			raidContentRecordChatComment.gameObject.name += " (Cache B)";
			listCacheUsed.Add(raidContentRecordChatComment);
		}
		// With a null parent, a pooled record stays under the hidden cache parent and a fresh
		// clone stays where Instantiate placed it.
		if (parent != null)
		{
			Utility.SetParent(parent, raidContentRecordChatComment.gameObject);
			Utility.SetLayerRecursively(raidContentRecordChatComment.gameObject, parent.layer);
			raidContentRecordChatComment.gameObject.transform.localPosition = Vector3.zero;
			raidContentRecordChatComment.gameObject.transform.localRotation = Quaternion.identity;
			raidContentRecordChatComment.gameObject.transform.localScale = Vector3.one;
		}
		raidContentRecordChatComment.gameObject.SetActive(true);
		return raidContentRecordChatComment;
	}

	internal static void ReleaseCache(RaidContentRecordChatComment record)
	{
		// Only a record found in the used list goes back to the pool, and only while the cache
		// parent exists; any other record is destroyed.
		bool flag = listCacheUsed.Remove(record);
		if (flag && cacheParent != null)
		{
			listCacheUnused.Add(record);
			Utility.SetParent(cacheParent, record.gameObject);
			Utility.SetLayerRecursively(record.gameObject, cacheParent.layer);
			record.gameObject.transform.localPosition = Vector3.zero;
			record.gameObject.transform.localRotation = Quaternion.identity;
			record.gameObject.transform.localScale = Vector3.one;
			record.gameObject.SetActive(false);
		}
		else
		{
			UnityEngine.Object.Destroy(record.gameObject);
		}
	}
}
