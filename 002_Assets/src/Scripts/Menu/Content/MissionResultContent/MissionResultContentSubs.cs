using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 結果画面のページの共通部分
/// </summary>
internal abstract class MissionResultContentSubPage : MonoBehaviour
{
	[SerializeField]
	protected MissionResultContent content;
	[SerializeField]
	protected MenuTween tween;

	internal virtual void ReqDispIn()
	{
		ReqDisp(true);
		content.ReqDispCommonButton(true);
		content.SetEnableCommonButton(true);
	}

	internal virtual void ReqDispOut()
	{
		ReqDisp(false);
	}

	internal void ReqDisp(bool blIn)
	{
		if (tween != null)
		{
			tween.ReqDisp(blIn, 0f);
		}
	}

	internal virtual void End()
	{
	}
}

/// <summary>
/// フレンド申請カード (同行したフレンド)
/// </summary>
internal sealed class MissionResultContentSubFriendCard : MissionResultContentSubPage
{
	[SerializeField]
	private UILabel labelName;
	[SerializeField]
	private UILabel labelLevel;

	internal void Init()
	{
		MissionResultContent.ResultInfo info = content.GetResultInfo();
		MissionGuestData guest = info != null ? (info.companyData1 ?? info.companyData2) : null;
		labelName.text = (guest != null && guest.user != null) ? guest.user.char_name : string.Empty;
		labelLevel.text = (guest != null && guest.user != null) ? guest.user.level.ToString() : string.Empty;
	}
}

/// <summary>
/// 入手アイテム
/// </summary>
internal sealed class MissionResultContentSubItemGet : MissionResultContentSubPage
{
	[SerializeField]
	private UILabel labelItems;

	/// <summary>入手アイテム (マスターID, 個数)</summary>
	internal Dictionary<int, int> GetItems { get; private set; }

	/// <summary>初入手のアイテム</summary>
	internal List<int> FirstBadgeItems { get; private set; }

	internal void Init(Dictionary<int, int> getItems, List<int> firstBadgeItems)
	{
		GetItems = getItems ?? new Dictionary<int, int>();
		FirstBadgeItems = firstBadgeItems ?? new List<int>();
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<int, int> item in GetItems)
		{
			ItemData data;
			string name = Database<ItemDatabase, ItemData>.TryGet(item.Key, out data) ? data.name : item.Key.ToString();
			text.Append(FirstBadgeItems.Contains(item.Key) ? MenuUtility.TextColorYellow : MenuUtility.TextColorWhite);
			text.Append(name).Append(" x").Append(item.Value).Append('\n');
		}
		labelItems.text = text.ToString();
	}
}

/// <summary>
/// 同行したフレンド (アバター)
/// </summary>
internal sealed class MissionResultContentSubBattleFriend : MissionResultContentSubPage
{
	[SerializeField]
	private UILabel labelName;
	[SerializeField]
	private GameObject avatarRoot;

	private MissionGuestData guest;

	/// <summary>アバターの用意 (画面を開くときに一度)</summary>
	internal IEnumerator CreateAvatar(MissionResultContent.ResultInfo resultInfo)
	{
		guest = resultInfo != null ? (resultInfo.companyData1 ?? resultInfo.companyData2) : null;
		if (avatarRoot != null)
		{
			avatarRoot.SetActive(guest != null);
		}
		yield break;
	}

	internal IEnumerator Init(MissionResultContent.ResultInfo resultInfo, Action onReady)
	{
		if (guest == null)
		{
			yield return StartCoroutine(CreateAvatar(resultInfo));
		}
		labelName.text = (guest != null && guest.user != null) ? guest.user.char_name : string.Empty;
		if (onReady != null)
		{
			onReady();
		}
	}
}

/// <summary>
/// 絆の結果 (絆イベントごと)
/// </summary>
internal sealed class MissionResultContentSubBondResult : MissionResultContentSubPage
{
	[SerializeField]
	private UILabel labelBond;

	private MissionResultContent.BondResultInfo[] infos = new MissionResultContent.BondResultInfo[0];
	private int current;
	private bool hasNextPage;

	internal void Init(MissionResultContent.ResultInfo resultInfo, bool hasNextPage)
	{
		this.hasNextPage = hasNextPage;
		infos = (resultInfo != null && resultInfo.bondResultEventInfos != null) ? resultInfo.bondResultEventInfos : new MissionResultContent.BondResultInfo[0];
		current = 0;
		MissionResultContent.BondResultInfo info = Current;
		labelBond.text = info != null ? string.Format("{0} (+{1})", info.afterEventBond, info.deltaEventBond) : string.Empty;
	}

	/// <summary>次のページ (クエスト) があるか</summary>
	internal bool HasNextPage { get { return hasNextPage; } }

	private MissionResultContent.BondResultInfo Current
	{
		get { return current < infos.Length ? infos[current] : null; }
	}

	internal int GetCurrentBondResultNpcId()
	{
		return Current != null ? Current.eventNpcId : GlobalDefinition.INVALID_ID;
	}

	internal int GetCurrentBondResultAfterBond()
	{
		return Current != null ? Current.afterEventBond : 0;
	}

	internal int GetCurrentBondResultDeltaBond()
	{
		return Current != null ? Current.deltaEventBond : 0;
	}
}

/// <summary>
/// クエストの進み具合
/// </summary>
internal sealed class MissionResultContentSubQuest : MissionResultContentSubPage
{
	[SerializeField]
	private UILabel labelQuests;

	internal void Init(MissionResultContent.ResultInfo resultInfo)
	{
		StringBuilder text = new StringBuilder();
		if (resultInfo != null && resultInfo.questStatusDataList != null)
		{
			foreach (QuestStatusData status in resultInfo.questStatusDataList)
			{
				QuestData data;
				string name = Database<QuestDatabase, QuestData>.TryGet(status.quest_id, out data) ? data.name : status.quest_id.ToString();
				text.Append(name).Append('\n');
			}
		}
		labelQuests.text = text.ToString();
	}
}

/// <summary>
/// チュートリアル基本進行のうち結果画面が書く段階
/// </summary>
internal enum BasicSteps
{
	/// <summary>ミッションを終えて結果画面へ (次はホームへ戻る)</summary>
	RESULT_SCENE = TutorialBasicStep.Mission_ToHome,
}
