/*
 * Shared base for ranking menu pages that show a scrolling record list inside a shared window.
 * RunInit links the page to its parent content, which may be a ranking menu or a raid menu. It
 * then clones the name and period panel once and lays out the record list, which RunEnd later
 * ends. The rank and no-join setters pass their values to the ranking content's title when that
 * content exists.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class SpecRankingContentSubBase : MenuContentSubBase
{
	[SerializeField]
	protected MenuTween tweenShareWindow;

	[SerializeField]
	protected UIAnchor anchorTop;

	[SerializeField]
	protected int debugRankingDataId;

	[SerializeField]
	private SpecRankingContentRankingNamePeriod prefabRankingNamePeriod;

	private RecordList recordListRanking;

	protected SpecRankingContentRankingNamePeriod rankingNamePeriod;

	protected SpecRankingContent specRankingContent;

	protected RaidContent raidContent;

	private int viewTitleRank;

	private int viewRewardRank;

	private bool rankingNoJoin;

	protected RecordList RecordList
	{
		get
		{
			// The list is created on first access under the shared window, so any reader,
			// including scrollBar, can create it.
			if (recordListRanking == null)
			{
				recordListRanking = global::RecordList.Create(tweenShareWindow.gameObject);
				MenuUtility.SetLocalPositionXYZ(recordListRanking.gameObject, 0f, 0f, 0f);
			}
			return recordListRanking;
		}
	}

	protected UIScrollBar scrollBar => RecordList.ScrollBar;

	protected int ViewTitleRank
	{
		get
		{
			return viewTitleRank;
		}
		set
		{
			viewTitleRank = value;
			if (specRankingContent != null)
			{
				specRankingContent.titleAmount.SetRankingRank(value);
			}
		}
	}

	protected int ViewRewardRank
	{
		get
		{
			return viewRewardRank;
		}
		set
		{
			viewRewardRank = value;
		}
	}

	protected bool RankingNoJoin
	{
		get
		{
			return rankingNoJoin;
		}
		set
		{
			rankingNoJoin = value;
			if (specRankingContent != null)
			{
				specRankingContent.titleAmount.SetRankingNoJoin(value);
			}
		}
	}

	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());
		// Each cast gives null when content is not of that type; the setters and GetNowRankingData
		// check for null before use.
		specRankingContent = content as SpecRankingContent;
		raidContent = content as RaidContent;
		tweenShareWindow.SetCallTarget(base.gameObject, "OnMenuTweenShareWindowEndIn");
		if (rankingNamePeriod == null)
		{
			rankingNamePeriod = MenuUtility.Clone<SpecRankingContentRankingNamePeriod>(tweenShareWindow.gameObject, prefabRankingNamePeriod.gameObject);
			MenuUtility.SetLocalPositionXYZ(rankingNamePeriod.gameObject, -95f, -125f, 0f);
		}
		RecordList.InitOutside(base.gameObject, content.atlas, new Rect(0f, -150f, 768f, 464f), new Rect(300f, 150f, 11f, 370f));
		RecordList.ReqScroll(0f, 0f);
		// The field is already set because RecordList was read just above; an in-time of 0 makes
		// the first appearance immediate.
		recordListRanking.Tween.InTime = 0f;
		recordListRanking.ReqDispIn();
		// The list is moved down by the top anchor's local y; an anchor at y 300 puts the list at
		// y -300.
		MenuUtility.SetLocalPositionXYZ(RecordList.gameObject, 0f, 0f - anchorTop.transform.localPosition.y, 0f);
	}

	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
		RecordList.End();
	}

	public virtual void OnDestroy()
	{
		prefabRankingNamePeriod = null;
	}

	public override void ReqDisp(bool blIn)
	{
		base.ReqDisp(blIn);
		if (blIn)
		{
			tweenShareWindow.ReqDispIn();
			RecordList.ReqDispIn();
		}
		else
		{
			tweenShareWindow.ReqDispOut();
		}
	}

	protected TermRankingData GetNowRankingData(int debugRankingDataId)
	{
		TermRankingData nowData = TermRankingDatabase.GetNowData(debugRankingDataId);
		// Inside a raid menu, a current ranking of any category other than Raid is treated as
		// none.
		if (raidContent != null && nowData != null && nowData.category_id != TermRankingCategory.Raid)
		{
			nowData = null;
		}
		return nowData;
	}
}
