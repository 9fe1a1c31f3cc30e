/*
 * Drives the ranking menu screen: it builds the background, right menu and title, then on Open
 * fetches the player's own rank and jumps to the ranking list centred on the player.
 * RunChangeSubScene carries out every switch between sub-screens. It locks input, fades out the
 * current sub-screen and title, destroys that screen's records and switches subScene. It then
 * loads ranking rows from the server where needed, fades in the next sub-screen, title and right
 * menu, and returns control. Right-menu handlers and panel clicks only choose the next SubScene.
 * The server fetches share the dataRead flag, which the transition polls until rows arrive, and
 * SubScene.Max means no sub-screen and leads back to HomeContent.
 */
using UnityEngine;
using System.Collections;

internal sealed class RankingContent : MenuContentBase
{
	//  サブメニュー管理列挙
	internal enum SubScene
	{
		/// <summary>
		/// Values double as array indexes: the first three pick buttonData entries, and every value
		/// below Max picks a menuTitleAmountTypeData entry, so reordering the enum means reordering
		/// those arrays too.
		/// </summary>
		RankRank, // ランキング
		RankCondition, // クラス昇格条件
		RankConditionReward, // クラス昇格報酬

		RankConditionDetail, // クラス昇格報酬詳細
		RankRankSelf,	// 自分を含んだランキングリスト
		RankRankTop,		// トップランカリスト
		
		/// <summary>
		/// Max stands for no sub-screen: it is the starting value, and RunChangeSubScene(Max) hides
		/// everything and switches to HomeContent.
		/// </summary>
		Max,
	}

	/// <summary>
	/// Called by getClassPointRankingGetRank after its request finishes, whether or not it
	/// succeeded.
	/// </summary>
	internal delegate void ApiFinishedCallback();

	[SerializeField]
	private RankingContentSubRanking subRanking;
	[SerializeField]
	private RankingContentSubCondition subCondition;
	[SerializeField]
	private RankingContentSubConditionReward subReward;
	[SerializeField]
	private RankingContentSubConditionDetail subConditionDetail;
	
	/// <summary>
	/// The player's total rank, written only when getClassPointRankingGetRank succeeds; it
	/// positions the ranking list and is read by the condition records.
	/// </summary>
	public int selfRank;
	/// <summary>
	/// Offset of the first row requested from the server by getClassPointRankingInit.
	/// </summary>
	private int rankDataTop;
	/// <summary>
	/// True while a server fetch coroutine is running; RunChangeSubScene waits on it before
	/// positioning the list.
	/// </summary>
	private bool dataRead;

	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/RankingContent/RankingContent";

	// 右メニューデータ
	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
	{
		new RightMenu.ButtonData("RankRank",
								0,
								0.1f,
								0.4f,
								-RightMenu.CellH * 0.0f ),
		new RightMenu.ButtonData("RankCondition",
								0,
								0.2f,
								0.3f,
								-RightMenu.CellH * 1.0f ),
		new RightMenu.ButtonData("RankConditionReward",
								0,
								0.3f,
								0.2f,
								-RightMenu.CellH * 2.0f ),
		// サブメニュー
		new RightMenu.ButtonData("RankRankSelf",
								10,
								0.05f,
								0.05f,
								"RankRank",
								0,
								RightMenu.ButtonW * -1.2f,
								RightMenu.ButtonH * 0.0f ),
		new RightMenu.ButtonData("RankRankTop",
								10,
								0.1f,
								0.1f,
								"RankRank",
								0,
								RightMenu.ButtonW * -0.6f,
								RightMenu.ButtonH * -0.6f ),
	};
	/// <summary>
	/// Indexed by (int)subScene, so it needs one entry for each of the six SubScene values below
	/// Max.
	/// </summary>
	private MenuTitleAmount.Type[] menuTitleAmountTypeData = new MenuTitleAmount.Type[]
	{
		MenuTitleAmount.Type.RankReport,		// ランキング
		MenuTitleAmount.Type.RankClassCondition,	// クラス昇格条件
		MenuTitleAmount.Type.RankClassBonus,		// クラス昇格報酬
		MenuTitleAmount.Type.RankClassCondition,		// クラス昇格報酬詳細
		MenuTitleAmount.Type.RankReport,		// ランキング
		MenuTitleAmount.Type.RankReport,		// ランキング
	};

	/// <summary>
	/// Starts at Max so that no sub-screen panel is active until the first transition run from
	/// Open.
	/// </summary>
	internal SubScene subScene = SubScene.Max;
	/// <summary>
	/// Written when the ranking sub-menu opens and used to restore the right-menu highlight when
	/// that sub-menu is closed by its mask.
	/// </summary>
	private SubScene subSceneSubMenuBak = SubScene.Max; // サブメニューに到達する前のシーン

	// ランキング表示データ数
	public static readonly int RANKING_DATA_SIZE = 20;
	// パネル配置数(50 * 4(小画面縦))
	public static readonly int PANEL_MAX_SIZE= 200;

	// 初期化
	public override void OnInitialize(object delivery)
	{
		// 親クラスの初期化
		base.OnInitialize(delivery);

		// 背景
		MenuBgCreate();

		// 右メニュー
		RightMenuCreate(this.buttonData);
		
		// タイトルとショートカットアイテム数
		TitleAmountCreate();

		//表示の初期化
		RenewActive();
	}

	// 後始末
	public override void OnFinalize()
	{
		// 親クラスの後始末
		base.OnFinalize();
	}

	// シーン開始
	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		// 親クラスの処理
		yield return StartCoroutine(base.Open(null));
		
		// The completion callback fires before any server call, so opening the content does not
		// wait for the ranking data.
		ContentManager.CallCompleted(onCompleted);
		// Own rank is fetched first because the RankRankSelf list offset is derived from selfRank.
		StartCoroutine(getClassPointRankingGetRank(() => 
		{ 
			// 自身のランキング順位にとぶ
			StartCoroutine(RunChangeSubScene(SubScene.RankRankSelf));
		}));
	}

	// シーン終了要求
	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		// 親クラスの処理
		yield return StartCoroutine(base.ReqClose(null));

		ContentManager.CallFinished(onFinished, true);
	}

	//表示の初期化
	private void RenewActive()
	{
		// The three ranking scenes share the single subRanking panel; for Max all four panels end
		// up hidden.
		subRanking.gameObject.SetActive(subScene == SubScene.RankRank	
											|| subScene == SubScene.RankRankSelf
											|| subScene == SubScene.RankRankTop);
		subCondition.gameObject.SetActive(subScene == SubScene.RankCondition);
		subReward.gameObject.SetActive(subScene == SubScene.RankConditionReward);
		subConditionDetail.gameObject.SetActive(subScene == SubScene.RankConditionDetail);
	}
	
	// サブメニュー変更
	private IEnumerator RunChangeSubScene(SubScene nextSubScene)
	{
		// Input stays locked for the whole transition and is released by RetControl at the end.
		SetControl(false);
		
		// 右メニュー反映
		ChangeRightMenuEffect(nextSubScene);
		
		// サブメニュー削除フェードアウト設定
		if( nextSubScene != SubScene.Max )
		{
			// When leaving to Max the title is not faded out, and neither fade-out wait below
			// runs; only RunEnd of the current screen is awaited.
			TitleAmountReqDisp(false);
		}
		MenuContentSubBase wSubScene = GetNowSubScene();
		if( wSubScene != null )
		{
			if( nextSubScene != SubScene.Max )
			{
				wSubScene.ReqDispOut();

				// 削除フェードアウト開始を待つ
				while(wSubScene.IsDispOutEnd() == false)
				{
					yield return 0;
				}
			}
			
			// 完全に表示が消えるのを待つ
			yield return StartCoroutine(wSubScene.RunEnd());
		}

		// タイトル非表示完了
		if( nextSubScene != SubScene.Max )
		{
			while(TitleAmountIsDispOutEnd() == false)
			{
				yield return 0;
			}
		}
		yield return 0;
		
		// 新規要素生成してフェードイン
		// レコードリスト削除
		if( (subScene == SubScene.RankRank) 
			||(subScene == SubScene.RankRankSelf) 
			||(subScene == SubScene.RankRankTop) )
		{
			// Records of the scene being left are destroyed before subScene changes;
			// RankConditionDetail has no record list to clear.
			subRanking.recordListDestroy();
		}
		else if( subScene == SubScene.RankCondition )
		{
			subCondition.recordListDestroy();
		}
		else if( subScene == SubScene.RankConditionReward )
		{
			subReward.recordListDestroy();
		}

		subScene = nextSubScene;
		RenewActive();
		if( subScene == SubScene.RankRankTop )
		{
			// The top-ranker list always starts at offset 0.
			rankDataTop = 0;
			subRanking.initrecordList(selfRank, rankDataTop);
			StartCoroutine(getClassPointRankingInit());
			// getClassPointRankingInit sets dataRead to true before its first yield, so this loop
			// really waits until the rows have been added.
			while(dataRead == true)
			{
				yield return 0;
			}
		}
		else if( subScene == SubScene.RankRankSelf )
		{
			// 最下位の開始位置
			if( GameManager.UserData.Value.class_point == 0 )
			{
				// 現在合計点が0点のユーザです（下位は存在しない）
				rankDataTop = selfRank - RANKING_DATA_SIZE;
			}
			else
			{
				// Centres the window on the player: with selfRank 50 and 20 rows the top is 50 -
				// 10 - 1 = 39. Players with 0 points have the window end at their rank instead,
				// e.g. 50 - 20 = 30.
				rankDataTop = selfRank - RANKING_DATA_SIZE/2 - 1;
			}

			if( rankDataTop < 0 )
			{
				// Clamped for high ranks, e.g. selfRank 5 gives 5 - 10 - 1 = -6, which becomes 0.
				rankDataTop = 0;
			}
			Debug.Log("<color=blue>create rank list " + 
				" ranking num = " + selfRank + " data top = " + rankDataTop +"</color>");
			
			subRanking.initrecordList(selfRank, rankDataTop);
			
			// リストトップの取得
			StartCoroutine(getClassPointRankingInit());
			while(dataRead == true)
			{
				yield return 0;
			}
			// The list position is set only after the rows have arrived.
			subRanking.initListPos();
		}
		
		
		// サブメニュー描画面
		if( subScene != SubScene.Max )
		{
			RightMenuReqDisp(true);
		}

		if( subScene != SubScene.Max )
		{
			// Picks the title for the new scene; several scenes share a title type.
			MenuTitleAmount.Type wType = menuTitleAmountTypeData[(int)subScene];

			TitleAmountChange(wType);
			TitleAmountReqDisp(true);
		}
	
		// Null only for Max, which takes the else branch and leaves for HomeContent.
		MenuContentSubBase wSubSceneNext = GetNowSubScene();
		
		if( wSubSceneNext != null )
		{
			// サブシーン起動、追加
			yield return StartCoroutine(wSubSceneNext.RunInit());
			wSubSceneNext.ReqDispIn();
			
			// 完全に表示が始まるのを待つ
			while(wSubSceneNext.IsDispInEnd() == false)
			{
				yield return 0;
			}
		}
		else
		{
			//戻るボタンからコンテントへ戻れないため
			ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
		}
		
		// タイトル表示完了
		while(TitleAmountIsDispInEnd() == false)
			{
				yield return 0;
			}
			
		//スクロールポジションを調整する
		if(subScene == SubScene.RankRankSelf)
		{
			// Self list scrolls to the player's rank; the top list passes -1.
			subRanking.setScrollPos(selfRank);
		}
		else if( subScene == SubScene.RankRankTop )
		{
			subRanking.setScrollPos(-1);
		}
		else if( subScene == SubScene.RankConditionReward)
		{
			subReward.setScrollPos();
		}
		if( subScene != SubScene.Max )
		{
			// 右メニュー表示完了
			while(RightMenuIsDispInEndAll() == false)
			{
				yield return 0;
			}
		}
		yield return 0;
		
		RetControl();
	}
	
	// サブメニュー取得
	internal MenuContentSubBase GetNowSubScene()
	{
		// Returns null for Max, which callers treat as no sub-screen.
		MenuContentSubBase wScene = null;
		if( (subScene == SubScene.RankRank) || (subScene == SubScene.RankRankSelf) || (subScene == SubScene.RankRankTop) )
		{
			wScene = subRanking;
		}
		else if( subScene == SubScene.RankCondition )
		{
			wScene = subCondition;
		}
		else if( subScene == SubScene.RankConditionReward)
		{
			wScene = subReward;
		}
		else if( subScene == SubScene.RankConditionDetail)
		{
			wScene = subConditionDetail;
		}

		return wScene;
	}
	
	// 右メニュー
	private void ChangeRightMenuEffect(SubScene sub)
	{
		if( sub != SubScene.Max )
		{
			SubScene wSub = sub;
			
			// Self and Top are entries in the sub-menu under the RankRank button, so that button
			// is highlighted for them.
			if( (wSub == SubScene.RankRankSelf) || (wSub == SubScene.RankRankTop) )
			{
				wSub = SubScene.RankRank;
			}

			// The enum value is used directly as the buttonData index.
			RightMenuSetSelectEffect(this.buttonData[(int)wSub].baseName, 0, true);
		}
		else
		{
			RightMenuClearSelectEffect();
		}
	}

	// タイトル画像の更新
	public void upDataTitle(){
		TitleAmountRenew();
	}

	// 右メニュー：戻る
	internal IEnumerator OnRightMenuButtonBack()
	{
		// Max makes RunChangeSubScene hide the current screen and change to HomeContent.
		yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
	}
	
	// 右メニュー：ランキング
	internal IEnumerator OnRightMenuButtonRankRank()
	{
		SetControl(false);
		// Remembered so that closing the sub-menu through its mask restores the previous
		// highlight.
		subSceneSubMenuBak = this.subScene;
		
		RightMenuSetSelectEffect("RankRank", 0, true);
		// 10 is the group number given to the two sub-menu buttons in buttonData.
		RightMenuReqDispSubMenuIn(10);

		while(RightMenuIsDispInEndAll() == false)
		{
			yield return 0;
		}

		RetControl();
	}
	
	// 右メニュー：サブメニューマスク
	internal IEnumerator OnRightMenuSubMenuMask()
	{
		SetControl(false);
		
		// Restores the highlight of the scene shown before the sub-menu opened.
		ChangeRightMenuEffect(subSceneSubMenuBak);

		RightMenuReqDispSubMenuOut();

		while(RightMenuIsDispOutEndAll() == false)
		{
			yield return 0;
		}
		
		RetControl();
	}
	
	// 右メニュー：自分のランキング
	internal IEnumerator OnRightMenuButtonRankRankSelf()
	{
		SetControl(false);
		
		// サブメニュー表示状態にする
		RightMenuReqDispSubMenuOut();
		
		// Choosing the list that is already shown only closes the sub-menu.
		if( this.subScene != SubScene.RankRankSelf )
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.RankRankSelf));
		}
	
		// サブメニュー表示状態にする
		while(RightMenuIsDispOutEndAll() == false)
		{
			yield return 0;
		}
	
		RetControl();
	}
	
	// 右メニュー：トップランカ
	internal IEnumerator OnRightMenuButtonRankRankTop()
	{
		SetControl(false);
		
		// サブメニュー表示状態にする
		RightMenuReqDispSubMenuOut();
		
		if( this.subScene != SubScene.RankRankTop )
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.RankRankTop));
		}
				
		// サブメニュー表示状態にする
		while(RightMenuIsDispOutEndAll() == false)
		{
			yield return 0;
		}
		RetControl();
	}

	// 右メニュー：クラス昇格条件
	internal IEnumerator OnRightMenuButtonRankCondition()
	{
		 // Returns without switching while subRanking.getDataRead() reports true.
		 if(subRanking.getDataRead())
		 {
		 	yield break;
		 }
		
		if(this.subScene != SubScene.RankCondition)
		{
			// Ranking update parameters are reset before leaving the ranking panel.
			subRanking.resetUpdateParam();
			yield return StartCoroutine(RunChangeSubScene(SubScene.RankCondition));
		}
	}

	// 右メニュー：クラス昇格報酬
	internal IEnumerator OnRightMenuButtonRankConditionReward()
	{
		 if(subRanking.getDataRead())
		 {
		 	yield break;
		 }
		
		if(this.subScene != SubScene.RankConditionReward)
		{
			subRanking.resetUpdateParam();
			yield return StartCoroutine(RunChangeSubScene(SubScene.RankConditionReward));
		}
	}
	
	// 右メニュー：ランキングスケジュール
	internal IEnumerator OnRightMenuButtonRankSchedule()
	{
		// This button also leads to the reward screen.
		if(this.subScene != SubScene.RankConditionReward)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.RankConditionReward));
		}
	}

	public void OnClickConditionPanel(int classNum)
	{
		// The detail fields are filled before the transition so they are in place when the detail
		// screen fades in; only classNum varies, the other arguments are fixed values.
		subConditionDetail.setParam(classNum,123,234,345,false);
		StartCoroutine(RunChangeSubScene(SubScene.RankConditionDetail));
	}

	public void OnClickConditionDetailReturn()
	{
		StartCoroutine(RunChangeSubScene(SubScene.RankCondition));
	}

	private IEnumerator getClassPointRankingInit()
	{
		// Set before the first yield so a caller that starts this coroutine and then polls
		// dataRead waits for it.
		dataRead = true;
		MessageClassPointRankingGetTotal rMsg;
		// Requests RANKING_DATA_SIZE rows starting at offset rankDataTop.
		rMsg = new MessageClassPointRankingGetTotal(RANKING_DATA_SIZE , rankDataTop, null);
		rMsg.RestrictionOfRevision = true;
		// With ErrorAction.Cont a failed request adds no rows, but dataRead is still cleared.
		yield return StartCoroutine(MenuMessage.Run(rMsg, MenuMessage.ErrorAction.Cont));
		if(rMsg.IsOK())
		{
			subRanking.setupFlagOn();
			ClassPointRankingTotalData[] rankingDatas = rMsg.getClassPointRankingTotalData();
			if(rankingDatas == null)
			{
				// An empty result adds a message record in place of rows.
				subRanking.setStringRecord("C_MENU_RANKING_POINT_NOT_PEOPLE");
			}
			//ランキングリストに常に自分を出す
			bool done = false;
			// The player is placed in the list only when they have class points.
			if(GameManager.UserData.Value.class_point != 0 && rankingDatas != null)
			{
				int myIndex = -1;
				int myRankTopIndex = -1;
				for(int i=0;i<rankingDatas.Length;i++)
				{
					// myRankTopIndex is the first row sharing the player's rank; several rows can
					// share a rank.
					if(rankingDatas[i].rank == selfRank && myRankTopIndex < 0)
					{
						myRankTopIndex = i;	
					}
					if(rankingDatas[i].user.id == GameManager.UserData.ReferenceValue.id)
					{
						myIndex = i;
					}
				}
				// Moves the player's row to the top of its tied rows, e.g. tied rows at 4, 5, 6
				// with the player at 6 swap 4 and 6.
				if(myIndex >= 0 && myRankTopIndex >= 0 && myIndex != myRankTopIndex)
				{
					ClassPointRankingTotalData temp = rankingDatas[myIndex];
					rankingDatas[myIndex] = rankingDatas[myRankTopIndex];
					rankingDatas[myRankTopIndex] = temp;
				}
				// If the player's rank is in the page but their own row is not, the list is built
				// with the player inserted at that index.
				if(myIndex < 0 && myRankTopIndex >= 0)
				{
					done = true;
					subRanking.bottomAddListRankingWithSelf(rankingDatas,myRankTopIndex);
				}
			}
			if(!done)
			{
				subRanking.bottomAddListRanking(rankingDatas);
			}
		}
		dataRead = false;
	}

	private IEnumerator getClassPointRankingGetRank(ApiFinishedCallback apiFinished)
	{
		dataRead = true;
		MessageClassPointRankingGetRank rMsg;
		rMsg = new MessageClassPointRankingGetRank("total", null);
		rMsg.RestrictionOfRevision = true;
		yield return StartCoroutine(MenuMessage.Run(rMsg, MenuMessage.ErrorAction.Cont));
		if(rMsg.IsOK())
		{
			// On failure selfRank keeps its previous value, and the callback still runs.
			selfRank = rMsg.getRankingData();
		}
		dataRead = false;
		
		// Waits one frame before calling back.
		yield return null;
		if(apiFinished != null)
		{
			apiFinished();
		}
	}

	private IEnumerator getClassPointRankingDayly()
	{
		// Requests 100 daily entries from offset 0 and only toggles dataRead; the message's result
		// is not read here.
		dataRead = true;
		MessageClassPointGetDaily rMsg;
		rMsg = new MessageClassPointGetDaily(100, 0, null);
		yield return StartCoroutine(MenuMessage.Run(rMsg, MenuMessage.ErrorAction.Cont));
		dataRead = false;
	}

	private IEnumerator getCourGetInfo()
	{
		dataRead = true;
		MessageCourGetInfo rMsg;
		rMsg = new MessageCourGetInfo(null);
		yield return StartCoroutine(MenuMessage.Run(rMsg, MenuMessage.ErrorAction.Cont));
		dataRead = false;
	}

	private IEnumerator getClassChangeRule()
	{
		dataRead = true;
		MessageGetClassChangeRule rMsg = new MessageGetClassChangeRule(null);
		yield return StartCoroutine(MenuMessage.Run(rMsg, MenuMessage.ErrorAction.Cont));
		if(!rMsg.IsOK())
		{
			yield break;
		}
		dataRead = false;
	}
}
