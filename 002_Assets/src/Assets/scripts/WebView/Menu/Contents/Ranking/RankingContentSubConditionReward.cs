/*
 * Builds the class-reward list for the current phase. It adds a header row for each class in the
 * phase's award group and a row for each reward item. A top and a bottom frame row surround the
 * class the player currently reaches. RunInit starts drawDiscription, which creates the record
 * list through initrecordList, fills it through the addList methods and shows it. As it adds rows,
 * it sums fixed row heights so that setScrollPos can later scroll to the framed class.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
class RankingContentSubConditionReward : MenuContentSubBase
{
	[SerializeField]
	private MenuTween tweenShareWindow;
	
	[SerializeField]
	private UIAtlas atlas;
	
	[SerializeField]
	private RankingPeriodList periodList;

	[SerializeField]
	private RankingRewardList1 rankingList1;

	[SerializeField]
	private RankingRewardList2 rankingList2;

	[SerializeField]
	private RankingRewardList3u rankingList3u;

	[SerializeField]
	private RankingRewardList3d rankingList3d;

	[SerializeField]
	private RankingContent rankingContent;

	private RecordList recordListCondition = null;

	[SerializeField]
	private UIAnchor anchorTop=null;



	/// <summary>
	/// Pixel heights summed in drawDiscription for the class header, reward item, top frame and
	/// bottom frame rows; setScrollPos scales its result by ScrollBarRate.
	/// </summary>
	private static readonly int ListRewardClassH = 48;
	private static readonly int ListRewardBaseBgH =136;
	private static readonly int ListRewardFrameUpH =70;
	private static readonly int ListRewardFrameDwH = 28;
	private static readonly float ScrollBarRate     = 1.15f;

	[SerializeField]
	private int debugClassNow;
	[SerializeField]
	private float debugScrollBarRate;

	/// <summary>
	/// Sum of the heights of all rows above the top frame. A value of -1 means no class was framed,
	/// and setScrollPos then does nothing.
	/// </summary>
	private int listRewardSelfHeight=0;
	private int listRewardAllHeight =0;

	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());
		// drawDiscription yields only at its end, so this call builds the whole list before it
		// returns.
		StartCoroutine(drawDiscription());
	}

	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}

	public override void ReqDisp(bool blIn)
	{
		// Showing also activates the period label, while hiding leaves it as it is.
		if (blIn) {
			tweenShareWindow.ReqDispIn();
			periodList.gameObject.SetActive(true);
		} else {
			tweenShareWindow.ReqDispOut();
		}
	}

	public void OnDestroy()
	{
		rankingList1 = null;
		rankingList2 = null;
		rankingList3u = null;
		rankingList3d = null;
	}

	/// <summary>
	/// The count check keeps deleteListRanking from running on an empty list, because that method
	/// has no guard of its own.
	/// </summary>
	public void recordListDestroy()
	{
		List<GameObject> list = recordListCondition.GetList();

		if(0<list.Count)
		{
			deleteListRanking(0, list.Count);
		}
	}


	private IEnumerator drawDiscription()
	{
		int classPoint = GameManager.UserData.Value.class_point;
		int classNum   = 12;
		
		// Walks down from class 12 and stops at the first class whose point requirement is above
		// the player's points, or whose rank limit (rank_value > 0) the player's rank misses or
		// the player has no rank; the class one above that becomes classNow. Example: 500 points,
		// class 12 needs 0, class 11 needs 100, class 10 needs 1000 gives a stop at 10 and
		// classNow 11.
		while(0 < classNum)
		{
			PcClassData data = PcClassDatabase.GetData(GameManager.GamePhase, (SchoolClass)classNum);
			if(data.class_point_value>classPoint)
			{
				break;
			}
			if(0<data.rank_value && 
			   (data.rank_value<rankingContent.selfRank || rankingContent.selfRank<=0))
			{
				break;
			}
			classNum--;
		}
		initrecordList();
		SchoolClass classNow = (SchoolClass)(classNum+1);
		   PhaseData phaseData = PhaseDatabase.GetNowData();
		   int nowAwardGroupId = phaseData.class_awards_group_id;

		if(phaseData.end_at!=null && string.Empty!=phaseData.end_at)
		{
			addListPeriod(phaseData.end_at);
		}
		else
		{
			addListPeriod(phaseData.start_at);
		}

		SchoolClass classN = SchoolClass.SystemNon;
		
		// 0 means the player's class is not yet reached, 1 means its rows are inside the frame,
		// and 2 means the bottom frame has been added.
		int tg =0;	// self判定
		
		int cnt = 0;
		listRewardAllHeight = 0;
		listRewardSelfHeight= -1;
		   ClassAwardData [] awards = Database<ClassAwardDatabase, ClassAwardData>.AllDataToArray;
		   foreach(ClassAwardData data in awards)
		   {
			if(data.class_awards_group_id == nowAwardGroupId)
			{
				// A header is added whenever class_id differs from the previous matching row, so
				// each class's rows must be contiguous in the array.
				if(classN!=data.class_id)
				{
					classN = data.class_id;
					// A new class closes the open frame first, so the bottom frame follows the
					// framed class's last item.
					if(tg == 1)
					{
						addListRankframeD();
						listRewardAllHeight += ListRewardFrameDwH;
						tg = 2;
					}
					addListClass(classN);
					listRewardAllHeight += ListRewardClassH;
					cnt++;
				}
				if(tg==0 && classNow == data.class_id)
				{
					// Records the heights above the top frame. Example: class A with two items (48
					// + 2×136 = 320) plus the current class's header (48) gives 368.
					listRewardSelfHeight = listRewardAllHeight;
					addListRankframeU();
					listRewardAllHeight += ListRewardFrameUpH;
					tg = 1;
				}
				   addListItem(data.item_id, data.amount);
				listRewardAllHeight +=ListRewardBaseBgH;
					   cnt++;
			}
		   }
		// Closes the frame when the framed class is the last one in the group.
		if(tg == 1)
		{
			addListRankframeD();
			listRewardAllHeight += ListRewardFrameDwH;
			tg = 2;
			cnt++;
		}
		reqDisp();
		yield return null;
		
	}

	/// <summary>
	/// The list is created once under the share window, offset by the top anchor's negative y;
	/// InitOutside is applied again on every call.
	/// </summary>
	public void initrecordList()
	{
		if(null == recordListCondition)
		{
			recordListCondition = RecordList.Create(tweenShareWindow.gameObject);
			recordListCondition.gameObject.SetLocalPositionXYZ(0f, -anchorTop.transform.localPosition.y, 0f);
		}
		recordListCondition.InitOutside
			(gameObject, atlas, new Rect(1f, -210f, 768f, 530f), new Rect(305f, 220f, 11f, 440f));
	}
	public void addListPeriod(string end_at)
	{
		setViewPeriod();
	}
	public void addListClass(SchoolClass classN)
	{
		recordListCondition.AddRecord( setViewClass(classN) );
	}
	public void addListRankframeU()
	{
		GameObject wk = setViewRanking3u();
		recordListCondition.AddRecord( wk );
	}
	public void addListRankframeD()
	{
		recordListCondition.AddRecord( setViewRanking3d() );
	}
	public void addListItem(int item_id, int num)
	{
		ItemData itemData = ItemDatabase.Get(item_id);
		RarityCategory rarity =   ItemDatabase.GetRarityCategory(item_id);
		recordListCondition.AddRecord( setViewRanking2(itemData, num, rarity ));
	}
	
	public void reqDisp()
	{
		recordListCondition.ReqDispIn();
	}
	/// <summary>
	/// Destroys rows from the last index down to top, then removes them from the record list;
	/// top+size must not exceed the row count.
	/// </summary>
	public void deleteListRanking(int top, int size)
	{
		List<GameObject> list = recordListCondition.GetList();
		for(int i=top+size-1; i>=top; i--)
		{
			Destroy(list[i]);
		}
		recordListCondition.RemoveRecord(top, size);
	}
	
	
	
	
	private GameObject setViewClass(SchoolClass classN)
	{
		var view = Instantiate(rankingList1) as RankingRewardList1;
		view.setParam((int)classN);
		return view.gameObject;
	}
	
	private GameObject setViewRanking2(ItemData itemData, int num, RarityCategory rarity)
	{
		var view = Instantiate(rankingList2) as RankingRewardList2;
		view.setParam(itemData, num, rarity);
		return view.gameObject;
	}
	private GameObject setViewRanking3u()
	{
		var view = Instantiate(rankingList3u) as RankingRewardList3u;
		view.setParam();
		return view.gameObject;
	}
	private GameObject setViewRanking3d()
	{
		var view = Instantiate(rankingList3d) as RankingRewardList3d;
		return view.gameObject;
	}
	private void setViewPeriod()
	{
		// フェーズ
		int gamePhaseId = GameManager.GamePhaseId;
		var phase = Database<PhaseDatabase, PhaseData>.Get(gamePhaseId);
		// Falls back to startAt when the phase has no endAt.
		var endAt = (phase.endAt != null) ? phase.endAt.Value : phase.startAt.Value;
		if(null == periodList)
		{
			return;
		}
		periodList.setParam(endAt);
	}

	/// <summary>
	/// Scrolls to the framed class's header using (selfHeight − 48) / allHeight × 1.15 × ScrollMax.
	/// Example: 368 and 1000 give 320/1000 × 1.15 = 0.368. Nothing happens when no frame was added
	/// or the list has zero height.
	/// </summary>
	public void setScrollPos()
	{
		if(0<=listRewardSelfHeight)
		{
			int selfHeight=listRewardSelfHeight;
			int posBotom=0;
			int posTop  =listRewardAllHeight;
			float rate = ScrollBarRate;
			if(posTop>posBotom)
			{
				float val = (float)(selfHeight-ListRewardClassH-posBotom)
						/(float)(posTop-posBotom)*rate;
debugScrollBarRate =val;
				float max = recordListCondition.ScrollMax;
				recordListCondition.ReqScroll(val*max , 0f);
Debug.Log ("<color=blue>setScrollPos ="+val+","+selfHeight+","+posBotom +","+posTop + "</color>" );
			}
		}
	}
}
