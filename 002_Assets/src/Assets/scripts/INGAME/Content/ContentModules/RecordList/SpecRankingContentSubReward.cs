/*
 * Builds a scrollable list of term-ranking rewards. It picks the award category from whichever
 * content owner is present and asks the server for the player's rank. It then walks the award
 * database, adding rank headers, reward items and up/down frame markers around the player's own
 * band into RecordList. RunInit sets ViewTitleRank, ViewRewardRank and rewardRankLast, which the
 * window-tween callback later reads to scroll toward the player's rewards. Every list entry is
 * instantiated from the four prefab fields, so they must be assigned before RunInit runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using _TermRanking.DataStore;
using _TermRanking.MenuMessage;
using _TermRanking.DataStructure;
using _Path;

[Serializable]
internal class SpecRankingContentSubReward : SpecRankingContentSubBase
{
    [SerializeField]
	private SpecRankingContentRecordRewardRank prefabRecordRewardRank;

    [SerializeField]
	private SpecRankingContentRecordRewardItem prefabRecordRewardItem;

    [SerializeField]
	private SpecRankingContentRecordRewardFrameU prefabRecordRewardFrameU;

    [SerializeField]
	private SpecRankingContentRecordRewardFrameD prefabRecordRewardFrameD;

	/// <summary>
	/// True only when rankingNamePeriod exists and ranking data was found; decides whether the
	/// period header is shown at the end of RunInit.
	/// </summary>
	private bool isExistRecordPeriod;

	/// <summary>
	/// Index of the last reward item added, used as the scroll denominator; with a rank but no
	/// matching award rows it becomes -1, which the scroll callback skips.
	/// </summary>
	private int rewardRankLast;

	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());

		// PersonAll is the fallback; specRankingContent is checked before raidContent, and any
		// other sub-scene keeps PersonAll.
		RaidRankingAwardCategory awardCategory = RaidRankingAwardCategory.PersonAll;
		if(specRankingContent != null)
		{
			switch(specRankingContent.subScene)
			{
				case SpecRankingContent.SubScene.RewardInTeam:
					awardCategory = RaidRankingAwardCategory.PersonPlatoon;
					break;
				case SpecRankingContent.SubScene.RewardTeam:
					awardCategory = RaidRankingAwardCategory.Platoon;
					break;
				default:
					break;
			}
		}
		else if(raidContent != null)
		{
			switch(raidContent.SubSceneId)
			{
				case RaidContent.SubScene.RewardInTeam:
					awardCategory = RaidRankingAwardCategory.PersonPlatoon;
					break;
				case RaidContent.SubScene.RewardTeam:
					awardCategory = RaidRankingAwardCategory.Platoon;
					break;
				default:
					break;
			}
		}

		RankingNoJoin = false;
		TermRankingData rankingData = GetNowRankingData(debugRankingDataId);
		AddListRankingNamePeriod(rankingData);
		if(rankingData != null)
		{
			int now_rank = -1;
			int classPoint = 0;

			//　全体ランキングでも自分の配属順位を知りたい
			{
				// Runs for every category because classPoint comes only from here; for PersonAll
				// and Platoon the rank found here is overwritten when the self query below
				// succeeds. If the query fails or the user is absent, now_rank stays -1 and
				// classPoint 0.
				MessageTermRankingGetRankInTeam msgInTeam = new MessageTermRankingGetRankInTeam(rankingData.id, null);
				msgInTeam.isMenuNoWait = true;
				yield return StartCoroutine(MenuMessage.Run(msgInTeam, MenuMessage.ErrorAction.Cont));
				if (msgInTeam.isSendResult && msgInTeam.rankingDataList != null)
				{
					var all_list = msgInTeam.getTermRankingRankInTeamData();
					if (all_list != null)
					{
						foreach (var one_user in all_list)
						{
							if (one_user.user.id == GameManager.UserId)
							{
								now_rank = one_user.rank_in_team;
								classPoint = one_user.class_point;
                                break;
                            }
					    }
                    }
                }
			}

			bool isPersonAll = (awardCategory == RaidRankingAwardCategory.PersonAll);
			bool isPlatton = (awardCategory == RaidRankingAwardCategory.Platoon);

			// 自身の取得
			MenuMessageBase msgSelfRank = null;
			if(isPersonAll) {
				msgSelfRank = new MessageTermRankingGetRank(1, 0, rankingData.id, null);
			}
			else if(isPlatton) {
				msgSelfRank = new MessageTermRankingGetRankTeam(1, 0, rankingData.id, null);
			}
			if(msgSelfRank != null) {
				msgSelfRank.isMenuNoWait = true;
				yield return StartCoroutine(MenuMessage.Run(msgSelfRank, MenuMessage.ErrorAction.Cont));
				if(msgSelfRank.isSendResult) {
					if(isPersonAll) {
						now_rank = ((MessageTermRankingGetRank)msgSelfRank).getTermRankingRankDataRank();
					}else if(isPlatton) {
						now_rank = ((MessageTermRankingGetRankTeam)msgSelfRank).getTermRankingRank();
					}
				}
			}

			this.ViewTitleRank = now_rank;
			// A rank below 1 means the player has no rank, so no rewards are listed and the view
			// values keep what they held.
			if(now_rank >= 1)
			{
				int cntRank = -1;
				bool isRecord = false;
				int rewardRank = 0;
				int rewardCount = 0;
				// ランキング不参加
				if(classPoint <= 0)
				{
					// Also set when the player was missing from the in-team list; rewards are
					// still listed, only the frame markers are suppressed.
					RankingNoJoin = true;
				}
				// 報酬
				foreach	(var rankingAwardDB in Database<TermRankingAwardDatabase, TermRankingAwardData>.AllData)
				{
					// 該当ランキングか
					if(rankingData.id != rankingAwardDB.term_ranking_id)
					{
						continue;
					}
					if(awardCategory != rankingAwardDB.category)
					{
						continue;
					}

					// Assumes award rows sharing rank_from are adjacent, since each change of
					// rank_from starts a new header. Example with rows rank_from 1, 1, 2 and
					// now_rank 2: the first two rows give one header and items 0 and 1; the third
					// row is inside the band, so a header, an up frame and rewardRank 2 follow.
					if(cntRank != rankingAwardDB.rank_from)
					{
						cntRank = rankingAwardDB.rank_from;
						bool isRankInner = (rankingAwardDB.rank_from <= now_rank && now_rank <= rankingAwardDB.rank_to);
						// 前が現在順位かつ今回が現在の順位外
						if(isRecord && !isRankInner)
						{
							if(!RankingNoJoin)
							{
								AddListRankframeD();
							}
							isRecord = false;
						}
						// The down frame closes the previous band before the next header is added,
						// and the up frame goes after the header of the player's band.
						AddListRanking(rankingAwardDB.rank_from, rankingAwardDB.rank_to);
						// 前が現在順位じゃ無いかつ今回が現在の順位以内
						if(!isRecord && isRankInner)
						{
							if(!RankingNoJoin)
							{
								AddListRankframeU(now_rank);
							}
							isRecord = true;
							// Index of the first reward item in the player's band, counted over
							// all items added so far.
							rewardRank = rewardCount;
						}
					}
					AddListItem(rankingAwardDB);
					rewardCount++;
				}

				this.ViewRewardRank = rewardRank;
				rewardRankLast = rewardCount - 1;

			}
		}
		else
		{
			// Without ranking data nothing is listed, so scrolling is disabled by rewardRankLast
			// 0.
			this.ViewTitleRank = 0;
			this.ViewRewardRank = 0;
			rewardRankLast = 0;
		}

		this.rankingNamePeriod.gameObject.SetActive(isExistRecordPeriod);
	}

	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}

	public override void OnDestroy()
	{
		prefabRecordRewardRank = null;
		prefabRecordRewardItem = null;
		prefabRecordRewardFrameU = null;
		prefabRecordRewardFrameD = null;
		base.OnDestroy();
	}

	public override void ReqDisp(bool blIn)
	{
		base.ReqDisp(blIn);
	}

	private void AddListRankingNamePeriod(TermRankingData data)
	{
		if(rankingNamePeriod != null)
		{
			isExistRecordPeriod = (data != null);
			if(isExistRecordPeriod)
			{
				rankingNamePeriod.Init(data);
			}
		}

		if(data == null)
		{
			// The empty list shows a not-found text in place of records.
			RecordList.SetStringRecordNone(MenuUtility.GetText("C_MENU_SPECRANKING_RANKING_NOT_FOUND"));
		}
	}

	private void AddListRanking(int ranking_h, int ranking_l)
	{
		var item = UnityEngine.Object.Instantiate(prefabRecordRewardRank) as SpecRankingContentRecordRewardRank;
		item.Init(ranking_h, ranking_l);
		RecordList.AddRecord(item.gameObject);
	}

	private void AddListRankframeU(int ranking)
	{
		var item = UnityEngine.Object.Instantiate(prefabRecordRewardFrameU) as SpecRankingContentRecordRewardFrameU;
		item.Init(ranking);
		RecordList.AddRecord(item.gameObject);
	}

	private void AddListRankframeD()
	{
		var item = UnityEngine.Object.Instantiate(prefabRecordRewardFrameD) as SpecRankingContentRecordRewardFrameD;
		RecordList.AddRecord(item.gameObject);
	}

	private void AddListItem(TermRankingAwardData rankingAwardDB)
	{
		var item = UnityEngine.Object.Instantiate(prefabRecordRewardItem) as SpecRankingContentRecordRewardItem;
		item.Init(rankingAwardDB);
		RecordList.AddRecord(item.gameObject);
	}

	// ウィンドウアニメ
	private void OnMenuTweenShareWindowEndIn()
	{
		int rank = ViewRewardRank;
		int start = 0;
		// At least two reward items are needed; otherwise the denominator would be zero.
		if(rank >= 0 && rewardRankLast > start)
		{
			// Example: rank 2 and rewardRankLast 4 give 2/4 × 1.08 = 0.54.
			scrollBar.value = ((float)(rank - start) / (float)(rewardRankLast - start)) * 1.08f;
			_Log.Debug(("setScrollPos =" + scrollBar.value + "," + rank + "," + start + "," + rewardRankLast));
		}
	}

}
