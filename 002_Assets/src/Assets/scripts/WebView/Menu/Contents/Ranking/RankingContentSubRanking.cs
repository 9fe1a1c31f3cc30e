/*
 * Shows the class-point ranking as a sliding window of rows. Another page loads from the server
 * when the scroll bar is held at either end. rankDataTop is the rank offset of the first row and
 * rankDataLast the offset just past the last row. Bottom loads advance rankDataLast and top loads
 * move rankDataTop back; when the row count would reach PANEL_MAX_SIZE, rows are trimmed from the
 * opposite end and its offset moves to match. Update runs a scrollMode state machine that starts
 * the loads and waits for dataRead to clear. initrecordList must run before RunInit and Update,
 * because it fetches the scroll bar both read.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
class RankingContentSubRanking : MenuContentSubBase
{
	[SerializeField]
	private MenuTween tweenShareWindow;
	

	[SerializeField]
	private UIAtlas atlas;

	[SerializeField]
	private RankingList rankingList;
	
	
	[SerializeField]
	private RankingPeriodList periodList;

	// Ranking更新制限用
	private int  selfRank   = 0;				// スクロール範囲（ランキング上限）
	private int  rankDataTop =0;				// 先頭行のランキング
	private int  rankDataLast=0;				// 終了行のランキング
	private float scrollPos = 0;				// スクロールバーの位置
	private float scrollSize= 0;				// スクロールバーのサイズ
	private int  scrollMode = 0;				// ロード許可条件
	private float scrollLimTime = 0;			// ロード後の経過時間
	private bool dataRead = false;				// ロード中フラグ

	/// <summary>
	/// Seconds the bar must stay at an end before a load starts.
	/// </summary>
	private static readonly float RELOADWAIT = 1.0f;
	
	private RecordList recordListRanking = null;
	
	private UIScrollBar    scrollBar;
	private UIDraggablePanel draggablePanel;
	
	[SerializeField]
	private UIAnchor anchorTop=null;

	private bool setupReadyf = false;

	
	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());

		resetScrollControll();
		setViewPeriod();
	}
	
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}
	
	public override void ReqDisp(bool blIn)
	{
		if (blIn) {
			tweenShareWindow.ReqDispIn();
			periodList.gameObject.SetActive(true);
		} else {
			tweenShareWindow.ReqDispOut();
		}
	}

	public void OnDestroy()
	{
		rankingList = null;
	}

	public void recordListDestroy()
	{
		List<GameObject> list = recordListRanking.GetList();
		deleteListRanking(0, list.Count);
	}

	private void Update()
	{
		float scrollPosNow = scrollBar.value;
		bool flag =false;
		// Counts as movement when the value changes or the bar shrinks below the recorded size.
		// resetScrollControll records 1, so after a reset any bar shorter than full counts once.
		if(scrollPos!=scrollPosNow || scrollSize>scrollBar.barSize)
		{
			scrollPos = scrollPosNow;
			scrollSize= scrollBar.barSize;
			flag = true;		// 移動を検出
		}
		scrollLimTime +=Time.deltaTime;

		switch(scrollMode)
		{
		case 0:		// 状態判定（スクロールの位置でロード判定を行う）
			if(flag && setupReadyf)
			{
				scrollLimTime =0;
				// Exact 0 and 1 are the bar's ends. A top load needs rows above the window, and a
				// bottom load needs the player to have class points.
				if(0==scrollPos &&0<rankDataTop)
				{
					scrollMode =10;
				}
				else if(1==scrollPos && 0<GameManager.UserData.Value.class_point)
				{
					scrollMode=20;
				}
			}
			break;
		case 10:	// 先頭データがないので先頭データロード処理へ
			// Leaving the end before RELOADWAIT passes cancels the load; staying longer moves on
			// to the load step.
			if(0<scrollPos)				// データがロードされていたら元に戻る
			{
				scrollMode = 0;
			}
			else if(RELOADWAIT < scrollLimTime)
			{
				scrollMode = 11;
			}
			break;
		case 11:	// データロード
			// StartCoroutine runs the load up to its first yield, so dataRead is already true when
			// state 12 checks it.
			StartCoroutine(getClassPointRankingAddTop());
			scrollMode = 12;
			break;
		case 12:	// ロード完了検出
			if(false == dataRead)
			{
				resetScrollControll();
				scrollLimTime =0;	// 時限の初期化
				scrollMode =13;
			}
			break;
		case 13:	// 再検査禁止
			// After a top load, returns to idle only once the bar is off the top, so a bar still
			// at 0 cannot start another load at once.
			if(0<scrollPos && 0<scrollLimTime)
			{
				scrollMode =0;
			}
			break;
			
		case 20:	// 末端データがないので末端データロード処理へ
			if(1>scrollPos)				// データがロードされていたら元に戻る
			{
				scrollMode = 0;
			}
			else if(RELOADWAIT < scrollLimTime)
			{
				scrollMode = 21;
			}
			break;
		case 21:	// データロード
			StartCoroutine(getClassPointRankingAddBottom());
			scrollMode = 22;
			break;
		case 22:	// ロード完了検出
			if(false == dataRead)
			{
				resetScrollControll();
				scrollLimTime =0;	// 時限の初期化
				scrollMode =23;
			}
			break;
		case 23:
			// After a bottom load, the bar must leave the bottom and half a second must pass.
			if(1>scrollPos && 0.5f<scrollLimTime)
			{
				scrollMode =0;
			}
			break;
		}
	}
	private void resetScrollControll()
	{
		scrollMode =0;
		scrollPos = scrollBar.value;
		scrollSize = 1;
	}
	/// <summary>
	/// Resets the drag panel, then places the bar at (selfRank − 1 − rankDataTop) / (rankDataLast −
	/// rankDataTop) × 1.08. Example: window 0–100 with selfRank 51 gives 50/100 × 1.08 = 0.54. An
	/// empty window skips the bar, but loading is still enabled.
	/// </summary>
	public void setScrollPos(int selfRank)
	{
		if(0<=selfRank)
		{
			draggablePanel.ResetPosition();
			if(rankDataLast>rankDataTop){
				scrollBar.value = (float)(selfRank-1-rankDataTop)/(float)(rankDataLast-rankDataTop)*1.08f;
				Debug.Log("<color=blue>setScrollPos ="+scrollBar.value+","+ selfRank +","+rankDataTop +","+rankDataLast+ "</color>" );
			}
		}
		setupReadyf = true;
	}
	/// <summary>
	/// Clearing setupReadyf stops Update from starting loads until setScrollPos runs again.
	/// </summary>
	public void setupFlagOn()
	{
		setupReadyf = false;
	}
	public bool getDataRead()
	{
		return dataRead;
	}
	public void resetUpdateParam()
	{
		resetScrollControll ();
		scrollLimTime =0;	// 時限の初期化
	}
	private IEnumerator getClassPointRankingAddBottom()
	{
		dataRead = true;
		var msg = new MessageClassPointRankingGetTotal(RankingContent.RANKING_DATA_SIZE, rankDataLast, null);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));
		if (msg.result)
		{
			var rankingData = msg.getClassPointRankingTotalData();
			
			if (rankingData != null)
			{
				// Trims the excess from the top and advances rankDataTop by it. Example: 150 rows,
				// 100 new and a cap of 200 remove 50 rows. At exactly the cap the excess is 0 and
				// nothing is removed.
				if(RankingContent.PANEL_MAX_SIZE <= (recordListRanking.Count+rankingData.Length))
				{
					int size = (recordListRanking.Count+rankingData.Length) -  RankingContent.PANEL_MAX_SIZE;
					deleteListRanking(0,size);
					rankDataTop  += size;
				}
				
				// 下のデータ追加	Limit以上削除
				bottomAddListRanking(rankingData);
			}
		}
		// Cleared even when the request fails, so Update leaves its waiting state.
		dataRead = false;
	}

	private IEnumerator getClassPointRankingAddTop()
	{
		dataRead = true;
		int rankDataTopOld = rankDataTop;
		int rs = RankingContent.RANKING_DATA_SIZE;
		// Moves the window back one page, clamped at 0 with the request shrunk by the overshoot.
		// Example: top 30 and page 100 give −70, so 30 rows are requested from 0.
		rankDataTop -= rs;
		if(0> rankDataTop)
		{
			rs += rankDataTop;
			rankDataTop=0;
		}
		
		var msg = new MessageClassPointRankingGetTotal(rs, rankDataTop, null);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));
		if (msg.result)
		{
			var rankingData = msg.getClassPointRankingTotalData();
			if (rankingData != null)
			{
				if(RankingContent.PANEL_MAX_SIZE <= (recordListRanking.Count+rankingData.Length))
				{
					int size = (recordListRanking.Count+rankingData.Length) -  RankingContent.PANEL_MAX_SIZE;
					deleteListRanking(recordListRanking.Count-size ,size);
					rankDataLast -= size;
				}
				
				topAddListRanking(rankingData);
				draggablePanel.ResetPosition();
				
				// Advances the bar by the share of newly added rows, so the rows in view stay in
				// place.
				scrollBar.value += (float)(rankDataTopOld-rankDataTop)/(float)(rankDataLast-rankDataTop);
			}
		}
		dataRead = false;
	}


	internal virtual IEnumerator OnClickMenuRecordItem(MenuRecordItem record)
	{
		yield break;
	}

	/// <summary>
	/// Starts an empty window at rankTop. On first use it creates the list and finds its scroll bar
	/// and drag panel. It then sets the no-rows text and shows the list with zero tween time.
	/// </summary>
	public void initrecordList(int selfRank, int rankTop)
	{
		this.selfRank = selfRank;
		rankDataTop   = rankTop;
		rankDataLast  = rankTop;
		if(null == recordListRanking)
		{
			recordListRanking = RecordList.Create(tweenShareWindow.gameObject);
			recordListRanking.gameObject.SetLocalPositionXYZ(0f, 0f, 0f);

			// スクロール制限用
			scrollBar    = recordListRanking.gameObject.transform.GetComponentInChildren<UIScrollBar>();
			draggablePanel = recordListRanking.gameObject.transform.GetComponentInChildren<UIDraggablePanel>();
		}
		recordListRanking.InitOutside
			(gameObject, atlas, 100.0f, new Rect(15f, -210f, 740f, 530f), new Rect(305f, 230f, 11f, 450f));
		setStringRecord("C_MENU_RANKING_NOLIST_ERROR");

		resetScrollControll();
		recordListRanking.Tween.InTime = 0;
		recordListRanking.ReqDispIn();
	}

	public void initListPos()
	{
		recordListRanking.gameObject.SetLocalPositionXYZ(0f, -anchorTop.transform.localPosition.y, 0f);
	}
	
	public void setStringRecord(string id)
	{
		recordListRanking.SetStringRecordNone(MenuUtility.GetText(id), false);
	}
	
	/// <summary>
	/// Inserting at index i keeps the page's order above the existing rows; rankDataTop was already
	/// moved by the caller.
	/// </summary>
	public void topAddListRanking(ClassPointRankingTotalData[] rankingData)
	{
		for(var i=0; i<rankingData.Length; i++)
		{
			recordListRanking.InsertRecord(i,
			                               setViewRanking(rankingData[i].user.char_name, 
			                              				rankingData[i].class_point, 
			                              				rankingData[i].rank, 
			                              				rankingData[i].user.sex, 
			                              				rankingData[i].user.class_id, 
			                              				rankingData[i].user.level,
				                            rankingData[i].user.id),
			                              				false);
		}
		recordListRanking.ReAlignment();
		recordListRanking.ReqDispIn();
	}
	
	/// <summary>
	/// Advances rankDataLast by the page length; null data only shows the list.
	/// </summary>
	public void bottomAddListRanking(ClassPointRankingTotalData[] rankingData)
	{
		if(null != rankingData)
		{
			for(int i=0; i<rankingData.Length; i++)
			{
				recordListRanking.AddRecord(
					setViewRanking(rankingData[i].user.char_name, 
					               rankingData[i].class_point, 
					               rankingData[i].rank, 
					               rankingData[i].user.sex, 
					               rankingData[i].user.class_id, 
					               rankingData[i].user.level,
						rankingData[i].user.id),
					false);
			}
			recordListRanking.ReAlignment();
			rankDataLast += rankingData.Length;
		}
		recordListRanking.ReqDispIn();
	}
	
	public void bottomAddListRankingWithSelf(ClassPointRankingTotalData[] rankingData, int selfDataIndex)
	{
		for (int i = 0; i < rankingData.Length; i++)
		{
			// Adds an extra row from the local user data, with selfRank, before the server's row
			// at selfDataIndex.
			if (i == selfDataIndex)
			{
				// 自分の情報のみキャラ取得データを反映させる
				recordListRanking.AddRecord(setViewRanking(
					GameManager.UserData.Value.char_name, 
					GameManager.UserData.Value.class_point,
					selfRank,
					rankingData[i].user.sex,
					GameManager.UserData.Value.class_id,
					GameManager.UserData.Value.level,
					GameManager.UserData.Value.id
				), false);
			}
			
			recordListRanking.AddRecord(setViewRanking(
				rankingData[i].user.char_name, 
				rankingData[i].class_point,
				rankingData[i].rank,
				rankingData[i].user.sex,
				rankingData[i].user.class_id,
				rankingData[i].user.level,
				rankingData[i].user.id
			), false);
		}
		
		rankDataLast += rankingData.Length;
		recordListRanking.ReAlignment();
		recordListRanking.ReqDispIn();
	}
	
	/// <summary>
	/// Destroys rows from the last to top, then removes them; a size of zero or less does nothing.
	/// </summary>
	public void deleteListRanking(int top, int size)
	{
		if(size <= 0){
			return;
		}
		List<GameObject> list = recordListRanking.GetList();
		for(int i=top+size-1; i>=top; i--)
		{
			Destroy(list[i]);
		}
		recordListRanking.RemoveRecord(top, size);
	}
	
	
	private GameObject setViewRanking(string name, int point, int ranking, Sex atribut, SchoolClass classid, int level, int userID)
	{
		var view = Instantiate(rankingList) as RankingList;
		view.gameObject.SetActive(true);		// 先にエラー表示を出さないように
		// 1 marks the player's own row and 0 any other row; RankingList uses it as an index into
		// its background names.
		int	bg = (userID == GameManager.UserData.ReferenceValue.id) ? 1:0;
		view.setParam(name, point, ranking, atribut, classid, level, bg);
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
}
