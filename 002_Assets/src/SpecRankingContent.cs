/*
 * Runs the spec ranking menu screen, which shows one of three sub-screens (current ranking,
 * rewards, previous ranking) in three variants each, chosen by the SubScene value held in
 * subScene. OnInitialize builds the background, right menu and title header, and disables the
 * previous-ranking button when no previous data exists. Open then starts the first switch, to
 * RankingMyself. Every switch goes through RunChangeSubScene, which hides and ends the old
 * sub-screen, stores the new value, toggles the sub-screen objects, and initializes and shows the
 * new one. Right-menu handlers either open a category's submenu or switch to the chosen variant,
 * and switching to Max leaves for the home content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// [2013/08/07 Developer]	SpecRankingContent.
/// </summary>
internal sealed class SpecRankingContent : MenuContentBase
{
		// ================================================================================================
		// 内部定数.
		// ================================================================================================
		[System.Reflection.ObfuscationAttribute(Exclude = true)]
		internal static readonly string		PREFAB_NAME = "Menu/Content/SpecRankingContent/SpecRankingContent";
		
		
		// ================================================================================================
		// インスペクタ変数.
		// ================================================================================================
		
		/// <summary>
		/// ランキング画面.
		/// </summary>
		[SerializeField]
		private SpecRankingContentSubRanking	subRanking = null;

		/// <summary>
		/// 報酬画面.
		/// </summary>
		[SerializeField]
		private SpecRankingContentSubReward		subReward = null;
		
		/// <summary>
		/// 前回ランキング画面.
		/// </summary>
		[SerializeField]
		private SpecRankingContentSubRanking	subPRanking = null;

		// ================================================================================================
		// 型定義.
		// ================================================================================================
	
		/// <summary>
		/// [2015/2/13]	SubScene.
		/// </summary>
		internal enum SubScene
		{
				/// <summary>
				/// The order matters: the integer value of each entry indexes
				/// menuTitleAmountTypeData. Max marks "no sub-scene", which makes GetNowSubScene
				/// return null and makes RunChangeSubScene leave this content.
				/// </summary>
				RankingMyself,		// ランキング：自分
				RankingInTeam,		// ランキング：チーム
				RankingTeam,		// ランキング：上位チーム
				RewardMyself,		// 報酬：自分
				RewardInTeam,		// 報酬：チーム
				RewardTeam,			// 報酬：上位チーム
				PRankingMyself,		// 前回ランキング：自分
				PRankingInTeam,		// 前回ランキング：チーム
				PRankingTeam,		// 前回ランキング：上位チーム
				Max,				// 最大値.
		}
		
		/// <summary>
		/// サブシーンランキング(Y/N).
		/// </summary>
		internal bool IsSubSceneRanking()
		{
				return IsSubSceneRanking(this.subScene);
		}
		
		/// <summary>
		/// サブシーンランキング(Y/N).
		/// </summary>
		internal bool IsSubSceneRanking( SubScene subScene )
		{
				// Each group test checks three values. Max belongs to none of the three groups, so
				// every group test is false for it.
				return subScene == SubScene.RankingMyself
				|| subScene == SubScene.RankingInTeam
				|| subScene == SubScene.RankingTeam;
		}
		
		/// <summary>
		/// サブシーン報酬(Y/N).
		/// </summary>
		internal bool IsSubSceneReward()
		{
				return IsSubSceneReward(this.subScene);
		}

		/// <summary>
		/// サブシーン報酬(Y/N).
		/// </summary>
		internal bool IsSubSceneReward( SubScene subScene )
		{
				return subScene == SubScene.RewardMyself
				|| subScene == SubScene.RewardInTeam
				|| subScene == SubScene.RewardTeam;
		}

		/// <summary>
		/// サブシーン前回ランキング(Y/N).
		/// </summary>
		internal bool IsSubScenePreRanking()
		{
				return IsSubScenePreRanking(this.subScene);
		}
		
		/// <summary>
		/// サブシーン前回ランキング(Y/N).
		/// </summary>
		internal bool IsSubScenePreRanking( SubScene subScene )
		{
				return subScene == SubScene.PRankingMyself
				|| subScene == SubScene.PRankingInTeam
				|| subScene == SubScene.PRankingTeam;
		}


		/// <summary>
		/// [2015/2/13]	Renewアクティブ.
		/// </summary>
		private void RenewActive()
		{
				// Activates only the sub-screen object whose group matches subScene and
				// deactivates the other two. With Max all three are deactivated, as during
				// OnInitialize, where subScene still holds its initial Max.
				subRanking.gameObject.SetActive(IsSubSceneRanking());
				subReward.gameObject.SetActive(IsSubSceneReward());
				subPRanking.gameObject.SetActive(IsSubScenePreRanking());
		}

		/// <summary>
		/// [2015/2/13]	サブシーン変更.
		/// </summary>
		private IEnumerator RunChangeSubScene(SubScene nextSubScene)
		{
				// The steps run in a fixed order: the old sub-screen and the title header finish
				// hiding before subScene changes, and the new sub-screen is initialized only after
				// RenewActive has activated its object.
				SetControl (false);
				
				// 情報チェンジ.
				ChangeRightMenuEffect (nextSubScene);
				// For Max, the title header and the old sub-screen are not hidden and not waited
				// for; only RunEnd of the current sub-screen runs before leaving.
				if( nextSubScene != SubScene.Max )
				{
						TitleAmountReqDisp(false);
				}
				{
						// subScene has not changed yet, so this is the old sub-screen; it is null
						// only when the previous value was Max, as on the first switch from Open.
						MenuContentSubBase	sub = GetNowSubScene();
						if( sub != null )
						{
								if( nextSubScene != SubScene.Max )
								{
										sub.ReqDispOut ();
										while (sub.IsDispOutEnd () != true) {
												yield return 0;
										}
								}
								yield return StartCoroutine( sub.RunEnd() );
						}
				}
				if( nextSubScene != SubScene.Max )
				{
						while( TitleAmountIsDispOutEnd() != true ){ yield return 0; }
				}

				// One more frame passes before the new value is stored.
				yield return 0;
				this.subScene = nextSubScene;
				RenewActive();
				if( nextSubScene != SubScene.Max )
				{
						RightMenuReqDisp(true);
				}
				{
						MenuContentSubBase	sub = GetNowSubScene();
						// This is now the new sub-screen. It is null only for Max, in which case
						// nothing is initialized and ContentManager is asked to change to
						// HomeContent instead.
						if( sub != null )
						{
								yield return StartCoroutine( sub.RunInit() );
								sub.ReqDispIn ();
						}
						else
						{
								// メニュートップに戻る
								ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
						}
						if( this.subScene != SubScene.Max )
						{
								// Indexed by the value's integer, e.g. RewardInTeam is 4 and picks
								// the fifth entry, MenuTitleAmount.Type.RewardInTeam. The Max
								// guard keeps the index inside the nine entries.
								MenuTitleAmount.Type	type = this.menuTitleAmountTypeData[(int)this.subScene];
								TitleAmountChange(type);
								TitleAmountReqDisp (true);
						}
						if( nextSubScene != SubScene.Max )
						{
								// The three waits end only when the right menu, the title header
								// and the new sub-screen have all finished appearing, and control
								// is returned one frame later.
								while( RightMenuIsDispInEndAll() != true ){ yield return 0; }
								while( TitleAmountIsDispInEnd() != true ){ yield return 0; }
								while( sub.IsDispInEnd() != true ){ yield return 0; }
						}
				}

				yield return 0;
				RetControl();
		}
		
		/// <summary>
		/// [2015/2/13]	GetNowSubScene.
		/// </summary>
		internal MenuContentSubBase GetNowSubScene()
		{
				// Returns the field for the group of subScene. The two ranking groups share the
				// SpecRankingContentSubRanking type but use different objects, subRanking and
				// subPRanking.
				MenuContentSubBase			sub = null;
				if( IsSubSceneRanking() )
				{
						sub = subRanking;
				}
				else if( IsSubSceneReward() )
				{
						sub = subReward;
				}
				else if( IsSubScenePreRanking() )
				{
						sub = subPRanking;
				}
				return sub;
		}

		/// <summary>
		/// [2015/2/13]	右メニューの選択エフェクトをサブシーンに合わせる.
		/// </summary>
		private void ChangeRightMenuEffect(SubScene sub)
		{
				// Maps the group to top-level button index 0, 1 or 2. These are the first three
				// entries of buttonData, in the same order. Max, the only value outside the
				// groups, clears the selection effect instead.
				int		buttonIndex = -1;
				if( IsSubSceneRanking(sub) )
				{
						buttonIndex = 0;
				}
				else if( IsSubSceneReward(sub) )
				{
						buttonIndex = 1;
				}
				else if( IsSubScenePreRanking(sub) )
				{
						buttonIndex = 2;
				}
				if( buttonIndex >= 0 )
				{
						RightMenuSetSelectEffect( this.buttonData[buttonIndex].baseName, 0, true );
				}
				else
				{
						RightMenuClearSelectEffect();
				}
		}

		/// <summary>
		/// 右メニューボタンデータリスト.
		/// </summary>
		private RightMenu.ButtonData[]		buttonData = new RightMenu.ButtonData[]
		{
				// 大カテゴリ.
				new RightMenu.ButtonData("Ranking",							0,			0.1f,		0.3f,		-(RightMenu.CellH*0)),
				new RightMenu.ButtonData("Reward",							0,			0.2f,		0.2f,		-(RightMenu.CellH*1)),
				new RightMenu.ButtonData("PreviousRanking",					0,			0.3f,		0.1f,		-(RightMenu.CellH*2)),

				// ランキングサブメニュー.
				new RightMenu.ButtonData("RankingMyself",		10,		0.01f,		 0.01f,
						"Ranking",		0, RightMenu.ButtonW*-1.2f, RightMenu.ButtonH* 0.0f),
				new RightMenu.ButtonData("RankingInTeam",		10,		0.06f,		0.06f,
						"Ranking",		0, RightMenu.ButtonW*-1.8f, RightMenu.ButtonH*-0.6f),
				new RightMenu.ButtonData("RankingTeam",			10,		0.11f,		0.11f,
						"Ranking",		0, RightMenu.ButtonW*-0.6f, RightMenu.ButtonH*-0.6f),

				// 報酬サブメニュー.
				new RightMenu.ButtonData("RewardMyself",		20,		0.01f,		0.01f,
						"Reward",		0, RightMenu.ButtonW*-0.6f,	RightMenu.ButtonH* 0.6f),
				new RightMenu.ButtonData("RewardInTeam",		20,		0.06f,		0.06f,
						"Reward",		0, RightMenu.ButtonW*-1.2f,	RightMenu.ButtonH* 0.0f),
				new RightMenu.ButtonData("RewardTeam",			20,		0.11f,		0.11f,
						"Reward",		0, RightMenu.ButtonW*-0.6f,	RightMenu.ButtonH*-0.6f),

				// 前回ランキング.
				new RightMenu.ButtonData("RankingMyself",		30,		0.01f,		0.01f,
						"PreviousRanking",	0, RightMenu.ButtonW*-0.6f, RightMenu.ButtonH*0.6f),
				new RightMenu.ButtonData("RankingInTeam",		30,		0.06f,		0.06f,
						"PreviousRanking",	0, RightMenu.ButtonW*-1.2f,	RightMenu.ButtonH*-0f),
				new RightMenu.ButtonData("RankingTeam",			30,		0.11f,		0.11f,
						"PreviousRanking",	0, RightMenu.ButtonW*-0.6f,	RightMenu.ButtonH*-0.6f),
		};
		
		/// <summary>
		/// インデックス→MenuTitleAmount.Type.
		/// インデックスは、内部定数.SubSceneのindexと対応付けされています.
		/// </summary>
		private MenuTitleAmount.Type[] menuTitleAmountTypeData = new MenuTitleAmount.Type[]
		{
				MenuTitleAmount.Type.RankingMySelf,
				MenuTitleAmount.Type.RankingInTeam,
				MenuTitleAmount.Type.RankingTeam,
				MenuTitleAmount.Type.RewardMySelf,
				MenuTitleAmount.Type.RewardInTeam,
				MenuTitleAmount.Type.RewardTeam,
				MenuTitleAmount.Type.PreRankingMySelf,
				MenuTitleAmount.Type.PreRankingInTeam,
				MenuTitleAmount.Type.PreRankingTeam,
				
		};

		// ================================================================================================
		// 内部変数.
		// ================================================================================================
		
		/// <summary>
		/// サブシーン.
		/// </summary>
		internal SubScene subScene = SubScene.Max;
		/// <summary>
		/// Holds the sub-scene that was current when a category submenu was opened, so
		/// OnRightMenuSubMenuMask can move the highlight back to it; starts as Max.
		/// </summary>
		private SubScene subSceneSubMenuBak = SubScene.Max;
		


		// ================================================================================================
		// virtual関数.
		// ================================================================================================
		
		/// <summary>
		/// [2013/08/07 Developer]	初期化.
		/// </summary>
		/// <param name="delivery">ContentManagerからの引き渡しデータ</param>
		public override void OnInitialize(object delivery)
		{
				base.OnInitialize(delivery);
				
				MenuBgCreate();


				// 右メニューを作成.
				RightMenuCreate(this.buttonData);
				
				// タイトルヘッダー施行.
				TitleAmountCreate();
				
				// ボタン初期表示選定.
				if( TermRankingDatabase.GetPreData() == null )
				{
						// Without previous-period data the previous ranking button is disabled, so
						// its submenu cannot be opened from the right menu.
						rightMenu.ButtonDisable("PreviousRanking");
				}
				
				// 表示相互.
				RenewActive ();
		}

		/// <summary>
		/// [2013/08/07 Developer]	終了化.
		/// </summary>
		public override void OnFinalize()
		{
				base.OnFinalize();
		}

		/// <summary>
		/// [2013/08/07 Developer]	演出開始.
		/// </summary>
		public override IEnumerator Open(ContentCompletedCallback onCompleted)
		{
				// 本消化.
				yield return StartCoroutine(base.Open(null));
				// 完了.
				ContentManager.CallCompleted(onCompleted);
				

				// 初期メニュー施行.
				StartCoroutine(this.RunChangeSubScene(SubScene.RankingMyself));
				
		}
		
		/// <summary>
		/// [2013/08/07 Developer]	終了要求.
		/// </summary>
		/// <param name="onFinished">コンテンツの遷移先設定コールバック.</param>
		/// <returns>enumerator</returns>
		public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
		{
				// The base close runs with no callback and finishes first; only afterwards is
				// onFinished passed to ContentManager.CallFinished, with true.
				yield return StartCoroutine(base.ReqClose(null));
				ContentManager.CallFinished(onFinished, true);
		}

		/// <summary>
		/// 報酬レコードの詳細ボタン (SpecRewardList2)：報酬のアイテムと対象の順位を出す.
		/// </summary>
		internal void OnClickDetail(ItemData itemData, RaidRankingAwardCategory category, TermRankingAwardData rankingAwardDB)
		{
			// Produces the item name, a line break and a rank range, such as the name followed by
			// "1 - 10". With no item only the range line remains; with no award data only the name
			// is shown.
			string text = (itemData != null) ? itemData.name : string.Empty;
			if (rankingAwardDB != null)
			{
				text += "\n" + rankingAwardDB.rank_from + " - " + rankingAwardDB.rank_to;
			}
			// The dialog is created on this content's object and shown; this method does not wait
			// for it.
			MenuSimpleDialog dialog = MenuSimpleDialog.Create(gameObject, text);
			dialog.ReqDispIn();
		}

		/// <summary>
		/// [2015/2/13 Developer]	右メニュー：戻るボタン.
		/// </summary>	
		internal IEnumerator OnRightMenuButtonBack()
		{
				// Switching to Max ends the current sub-screen and, because Max has no sub-screen,
				// changes to HomeContent.
				yield return StartCoroutine(this.RunChangeSubScene(SubScene.Max));
		}
		
		/// <summary>
		/// [2015/2/13 Developer]	右メニュー：ランキングボタン.
		/// </summary>	
		internal IEnumerator OnRightMenuButtonRanking()
		{
				SetControl (false);
				// The current sub-scene is saved before the highlight moves to the category
				// button, so it can be restored if the submenu is dismissed.
				this.subSceneSubMenuBak = this.subScene;
				RightMenuSetSelectEffect( this.buttonData[0].baseName, 0, true );
				// 10 is the group number of the ranking submenu entries in buttonData, as 20 is
				// for rewards and 30 for the previous ranking; the handler then waits until the
				// submenu is fully shown.
				RightMenuReqDispSubMenuIn(10);
				while( RightMenuIsDispInEndAll() != true ){ yield return 0; }
				RetControl();
		}
		
		/// <summary>
		/// [2015/2/13 Developer]	右メニュー：前回ランキングボタン.
		/// </summary>	
		internal IEnumerator OnRightMenuButtonPreviousRanking()
		{
				SetControl (false);
				this.subSceneSubMenuBak = this.subScene;
				RightMenuSetSelectEffect( this.buttonData[2].baseName, 0, true );
				RightMenuReqDispSubMenuIn(30);
				while( RightMenuIsDispInEndAll() != true ){ yield return 0; }
				RetControl();
		}
		
		/// <summary>
		/// [2015/2/13 Developer]	右メニュー：報酬ボタン.
		/// </summary>	
		internal IEnumerator OnRightMenuButtonReward()
		{
				SetControl (false);
				this.subSceneSubMenuBak = this.subScene;
				RightMenuSetSelectEffect( this.buttonData[1].baseName, 0, true );
				RightMenuReqDispSubMenuIn(20);
				while( RightMenuIsDispInEndAll() != true ){ yield return 0; }
				RetControl();
		}

		/// <summary>
		/// [2015/02/14 Developer]	ランキング：自分.
		/// </summary>
		internal IEnumerator OnRightMenuButtonRankingMyself()
		{
				SetControl (false);
				// The open submenu decides the variant. Group 10 gives the current ranking; any
				// other group, which is 30 for the previous ranking submenu, gives the PRanking
				// variant. The same rule holds for the InTeam and Team handlers below.
				int	subSceneGroup = rightMenu.GetSubGroupId();
				RightMenuReqDispSubMenuOut ();
				SubScene	sScene = SubScene.RankingMyself;
				if( subSceneGroup != 10 )
				{
						sScene = SubScene.PRankingMyself;
				}
				// Choosing the variant already shown skips the switch, but the submenu is still
				// closed and its hiding is still awaited.
				if( this.subScene != sScene )
				{
						yield return StartCoroutine(RunChangeSubScene(sScene));
				}
				while( RightMenuIsDispOutEndAll() != true ){ yield return 0; }
				RetControl();
		}
		
		/// <summary>
		/// [2015/02/14 Developer]	ランキング：チーム.
		/// </summary>
		internal IEnumerator OnRightMenuButtonRankingInTeam()
		{
				SetControl (false);
				int	subSceneGroup = rightMenu.GetSubGroupId();
				RightMenuReqDispSubMenuOut ();
				SubScene	sScene = SubScene.RankingInTeam;
				if( subSceneGroup != 10 )
				{
						sScene = SubScene.PRankingInTeam;
				}
				if( this.subScene != sScene )
				{
						yield return StartCoroutine(RunChangeSubScene(sScene));
				}
				while( RightMenuIsDispOutEndAll() != true ){ yield return 0; }
				RetControl();
		}
		
		/// <summary>
		/// [2015/02/14 Developer]	ランキング：上位チーム.
		/// </summary>
		internal IEnumerator OnRightMenuButtonRankingTeam()
		{
				SetControl (false);
				int	subSceneGroup = rightMenu.GetSubGroupId();
				RightMenuReqDispSubMenuOut ();
				SubScene	sScene = SubScene.RankingTeam;
				if( subSceneGroup != 10 )
				{
						sScene = SubScene.PRankingTeam;
				}
				if( this.subScene != sScene )
				{
						yield return StartCoroutine(RunChangeSubScene(sScene));
				}
				while( RightMenuIsDispOutEndAll() != true ){ yield return 0; }
				RetControl();
		}
		
		/// <summary>
		/// [2015/02/14 Developer]	報酬：自分.
		/// </summary>
		internal IEnumerator OnRightMenuButtonRewardMyself()
		{
				SetControl (false);
				// Reward entries belong to group 20 only, so the target sub-scene is fixed and no
				// group is read.
				RightMenuReqDispSubMenuOut ();
				if( this.subScene != SubScene.RewardMyself )
				{
						yield return StartCoroutine(RunChangeSubScene(SubScene.RewardMyself));
				}
				while( RightMenuIsDispOutEndAll() != true ){ yield return 0; }
				RetControl();
		}
		
		/// <summary>
		/// [2015/02/14 Developer]	報酬：チーム.
		/// </summary>
		internal IEnumerator OnRightMenuButtonRewardInTeam()
		{
				SetControl (false);
				RightMenuReqDispSubMenuOut ();
				if( this.subScene != SubScene.RewardInTeam )
				{
						yield return StartCoroutine(RunChangeSubScene(SubScene.RewardInTeam));
				}
				while( RightMenuIsDispOutEndAll() != true ){ yield return 0; }
				RetControl();
		}
		
		/// <summary>
		/// [2015/02/14 Developer]	報酬：上位チーム.
		/// </summary>
		internal IEnumerator OnRightMenuButtonRewardTeam()
		{
				SetControl (false);
				RightMenuReqDispSubMenuOut ();
				if( this.subScene != SubScene.RewardTeam )
				{
						yield return StartCoroutine(RunChangeSubScene(SubScene.RewardTeam));
				}
				while( RightMenuIsDispOutEndAll() != true ){ yield return 0; }
				RetControl();
		}
		
		/// <summary>
		/// [2015/2/14 Developer]	右メニュー：サブメニューマスク.
		/// </summary>	
		internal IEnumerator OnRightMenuSubMenuMask()
		{
				SetControl (false);
				// Moves the highlight back to the sub-scene saved when the submenu opened, undoing
				// the category highlight set by the category handler.
				ChangeRightMenuEffect(subSceneSubMenuBak);
				RightMenuReqDispSubMenuOut ();
				while( RightMenuIsDispOutEndAll() != true ){ yield return 0; }
				RetControl();
		}

		/// <summary>
		/// [2015/2/13 Developer]	メニュータイトル：右ボタン.
		/// </summary>	
		internal IEnumerator OnMenuTitleButtonRight()
		{
				SetControl (false);
				// Only the three current-ranking variants move on, each to its matching reward
				// variant, e.g. RankingInTeam to RewardInTeam. From any other sub-scene nothing
				// switches, but control is still returned.
				if( this.subScene == SubScene.RankingMyself )
				{
						yield return StartCoroutine(RunChangeSubScene(SubScene.RewardMyself));
				}
				else if( this.subScene == SubScene.RankingInTeam )
				{
						yield return StartCoroutine(RunChangeSubScene(SubScene.RewardInTeam));
				}
				else if( this.subScene == SubScene.RankingTeam )
				{
						yield return StartCoroutine(RunChangeSubScene(SubScene.RewardTeam));
				}
				
				// 選択可能化.
				RetControl();
		}
}
