/*
 * Shows one ranking list (personal, in-team or team ranking, for the current or the previous term)
 * inside a special-event or raid menu, fetching pages of ranks from the server and building one
 * record panel per entry. RunInit picks the display type from the owning content's sub scene and
 * runs one fetch coroutine. Each fetch first learns the own rank, lets SetRankingData centre an
 * empty rank window on it, and then fills the list through an initList method. Afterwards Update
 * watches the scroll bar: resting at the top or bottom edge for RELOADWAIT seconds fetches another
 * page above or below, while rankDataTop and rankDataLast track the loaded window and panels
 * beyond PANEL_MAX_SIZE are removed from the far end. isDataLoading holds the scroll state machine
 * until a page coroutine finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using Network;

[System.Serializable]
class SpecRankingContentSubRanking : SpecRankingContentSubBase {
	// ========================================
	enum DispType {
		Myself = 0,
		InTeam,
		Team,
		Max,
	}

	/// <summary>
	/// Page size for every request; half of it (10) is also subtracted from the own rank to centre
	/// the first window, e.g. rank 37 gives offset 27.
	/// </summary>
	static readonly int		RANKING_DATA_SIZE	= 20;		// 読み込みデータサイズ
	/// <summary>
	/// Cap on list panels; when the count plus an incoming page reaches this, panels are removed
	/// from the opposite end.
	/// </summary>
	static readonly int		PANEL_MAX_SIZE		= 200;		// 表示パネルのサイズ
	/// <summary>
	/// Seconds the bar must rest at an edge before a page load starts.
	/// </summary>
	static readonly float	RELOADWAIT			= (1f);		// リロード開始を判定する時間
	
	[SerializeField]
	private SpecRankingContentRecordRankingRankUser	prefabRecordRankUser;
	[SerializeField]
	private SpecRankingContentRecordRankingRankTeam	prefabRecordRankTeam;

	private DispType dispType;			// 今回の表示モード
	/// <summary>
	/// Own user id for personal rankings, own team number for team rankings; setViewTeamRanking
	/// compares team numbers against it to mark the own team.
	/// </summary>
	private int selfId;					// 自分のID
	private TermRankingData	termRankingDB;	// ランキング情報
	// rankingData に渡す値
	private int rankDataTop;			// ランキングリストの表示のトップ
	private int rankDataLast;			// ランキングリストの表示の最終
	
	// リスト追加制御用
	private int		scrollMode;			// 状態
	private float	scrollLimTime;		// 状態の放置時間
	private float	scrollPosBak;		// スクロールポジション　バックアップ
	private float	scrollSizeBak;		// スクロールサイズ　バックアップ
	private bool isDataLoading;			// データ読み込み中
	/// <summary>
	/// Set when the last bottom page came back shorter than RANKING_DATA_SIZE, blocking further
	/// bottom loads until top trimming clears it.
	/// </summary>
	private bool isDataLoadLimit;		// データ読み込みリミット(最下段)
	/// <summary>
	/// While true, state 0 of Update never arms a load; initListRanking and initListTeamRank
	/// overwrite it.
	/// </summary>
	private bool isNoJoin = true;		// 参加していないフラグ

	// ========================================
	internal override IEnumerator RunInit() {
		_Log.W("SpecRankingContentSubRanking.RunInit() S");

		yield return StartCoroutine(base.RunInit());

		// Resets the state machine and flags so a reused component starts idle before any fetch
		// fills the list.
		resetScrollControll();
		isDataLoading = false;
		isDataLoadLimit = false;
		isNoJoin = true;

		// Special-event content is checked first; raid content offers only current-term sub
		// scenes, and an unmatched sub scene runs no fetch and leaves dispType unchanged.
		if(specRankingContent != null) {
			SpecRankingContent.SubScene subScene = specRankingContent.subScene;
			if(subScene == SpecRankingContent.SubScene.RankingMyself) {
				dispType = DispType.Myself;
				yield return StartCoroutine(RunGetRankingMyself());
			} else if(subScene == SpecRankingContent.SubScene.RankingInTeam) {
				dispType = DispType.InTeam;
				yield return StartCoroutine(RunGetRankingInTeam());
			} else if(subScene == SpecRankingContent.SubScene.RankingTeam) {
				dispType = DispType.Team;
				yield return StartCoroutine(RunGetRankingTeam());
			} else if(subScene == SpecRankingContent.SubScene.PRankingMyself) {
				dispType = DispType.Myself;
				yield return StartCoroutine(RunGetPreRankingMyself());
			} else if(subScene == SpecRankingContent.SubScene.PRankingInTeam) {
				dispType = DispType.InTeam;
				yield return StartCoroutine(RunGetPreRankingInTeam());
			} else if(subScene == SpecRankingContent.SubScene.PRankingTeam) {
				dispType = DispType.Team;
				yield return StartCoroutine(RunGetPreRankingTeam());
			}
		} else if(raidContent != null) {
			RaidContent.SubScene subScene = raidContent.SubSceneId;
			if(subScene == RaidContent.SubScene.RankingMyself) {
				dispType = DispType.Myself;
				yield return StartCoroutine(RunGetRankingMyself());
			} else if(subScene == RaidContent.SubScene.RankingInTeam) {
				dispType = DispType.InTeam;
				yield return StartCoroutine(RunGetRankingInTeam());
			} else if(subScene == RaidContent.SubScene.RankingTeam) {
				dispType = DispType.Team;
				yield return StartCoroutine(RunGetRankingTeam());
			}
		}

		_Log.W("SpecRankingContentSubRanking.RunInit() E");
	}

	internal override IEnumerator RunEnd() {
		yield return StartCoroutine(base.RunEnd());
	}
	
	/// <summary>
	/// Drops the prefab references before the base teardown.
	/// </summary>
	public override void OnDestroy() {
		prefabRecordRankUser		= null;
		prefabRecordRankTeam		= null;

		base.OnDestroy();
	}

	/// <summary>
	/// Two requests: one entry at offset 0 to read the own rank, then a page centred on it. If the
	/// first request fails, no list setup runs at all.
	/// </summary>
	private IEnumerator RunGetRankingMyself() {
		TermRankingData atrdb = GetNowRankingData(debugRankingDataId);

		if(atrdb != null) {
			// 自分の 順位 情報を取得
			MessageTermRankingGetRank mtrgr = new MessageTermRankingGetRank(1, 0, atrdb.id);
			mtrgr.ignoreError = true;
			yield return StartCoroutine(MenuMessage.Run(mtrgr, MenuMessage.ErrorAction.Cont));
			if(mtrgr.isSuccess) {
				ViewTitleRank = mtrgr.getTermRankingRankDataRank();
				// Ranks below 10 would give a negative offset, so the window clamps to the start.
				int offset = ViewTitleRank-RANKING_DATA_SIZE/2;
				if(0 > offset) {
					offset = 0;
				}
				// Must run before initListRanking, since it resets rankDataTop and rankDataLast,
				// which bottomAddListRanking then advances by the page length.
				SetRankingData(GameManager.UserId, atrdb);
				// 順位上位と自身の前後情報
				MessageTermRankingGetRank mtrgr2 = new MessageTermRankingGetRank(RANKING_DATA_SIZE, offset, atrdb.id);
				yield return StartCoroutine(MenuMessage.Run(mtrgr2, MenuMessage.ErrorAction.Cont));
				if(mtrgr2.isSuccess) {
					// ランキングプレイヤー順位を設定
					TermRankingRankData[] rankData = mtrgr2.getTermRankingRankData();
					initListRanking(rankData, atrdb, false);
				} else {
					initListRanking(null, atrdb, false);
				}
			}
		} else {
			ViewTitleRank = 0;
			SetRankingData(GameManager.UserId, null);
			initListRanking(null, null, false);
		}
	}
	
	/// <summary>
	/// The in-team request returns the whole team list in one response; the own entry, found by
	/// user id, supplies the rank and class point. RankingNoJoin starts false for each fetch.
	/// </summary>
	private IEnumerator RunGetRankingInTeam() {
		TermRankingData atrdb = GetNowRankingData(debugRankingDataId);
		RankingNoJoin = false;

		if(atrdb != null) {
			int classPoint = 0;
			// 順位情報を取得
			// チーム２対抗戦用 試験用開催時チーム未編成はエラーとして赤表示(isErrorStop)しない
			MessageTermRankingGetRankInTeam mtrgr = new MessageTermRankingGetRankInTeam(atrdb.id);
			mtrgr.ignoreError = true;
			yield return StartCoroutine(MenuMessage.Run(mtrgr, MenuMessage.ErrorAction.Cont));
			// Both isSuccess and an OK exception code are required; anything else shows the
			// no-team message with an empty list.
			if(mtrgr.isSuccess && mtrgr.exceptionCode == Message.ExceptionCode.OK) {
				TermRankingInTeamRankData[] rankData = mtrgr.getTermRankingRankInTeamData();
				if(rankData != null) {
					foreach(TermRankingInTeamRankData trirrd in rankData) {
						if(trirrd.user.id == GameManager.UserId) {
							ViewTitleRank = trirrd.rank_in_team;
							classPoint = trirrd.class_point;
							break;
						}
					}
					// Also taken when the own entry is missing, since classPoint stays 0. The rank
					// becomes the 1-based position of the first entry with no points, e.g. points
					// 50, 30, 0, 0 give rank 3.
					if(classPoint <= 0) {
						// 未補正の、クラスポイント０の人数から順位を検出
						int rankNum = 0;
						foreach(TermRankingInTeamRankData trirrd in rankData) {
							rankNum++;
							if(trirrd.class_point <= 0) {
								ViewTitleRank = rankNum;
								break;
							}
						}
						RankingNoJoin = true;
					}
				}
				SetRankingData(GameManager.UserId, atrdb);
				initListInTeamRank(rankData, atrdb, false);
			} else {
				ViewTitleRank = 0;
				SetRankingData(GameManager.UserId, atrdb);
				initListInTeamRank(null, atrdb, true);
			}
		} else {
			ViewTitleRank = 0;
			SetRankingData(GameManager.UserId, atrdb);	// チーム情報を取得しない
			initListInTeamRank(null, null, false);
		}
	}
	
	/// <summary>
	/// Same two-step flow as the personal ranking, but selfId becomes the own team number from the
	/// first response.
	/// </summary>
	private IEnumerator RunGetRankingTeam() {
		TermRankingData atrdb = GetNowRankingData(debugRankingDataId);

		if(atrdb != null) {
			// 自分のチーム 順位 情報を取得
			MessageTermRankingGetRankTeam mtrgrt = new MessageTermRankingGetRankTeam(1, 0, atrdb.id);
			mtrgrt.ignoreError = true;
			yield return StartCoroutine(MenuMessage.Run(mtrgrt, MenuMessage.ErrorAction.Cont));
			if(mtrgrt.isSuccess) {
				ViewTitleRank = mtrgrt.getTermRankingRank();
				int offset = ViewTitleRank-RANKING_DATA_SIZE/2;
				if(0 > offset) {
					offset = 0;
				}
				SetRankingData(mtrgrt.getTermRankingSelfTeamNumber(), atrdb);
				// チーム順位上位と自身の前後情報
				MessageTermRankingGetRankTeam mtrgrt2 = new MessageTermRankingGetRankTeam(RANKING_DATA_SIZE, offset, atrdb.id);
				yield return StartCoroutine(MenuMessage.Run(mtrgrt2, MenuMessage.ErrorAction.Cont));
				if(mtrgrt2.isSuccess) {
					// ランキングプレイヤー順位を設定
					TermRankingTeamRankData[] rankData = mtrgrt2.getTermRankingRankTeamData();
					initListTeamRank(rankData, atrdb, false);
				} else {
					initListTeamRank(null, atrdb, false);
				}
			}
		} else {
			ViewTitleRank = 0;
			// With no term data, selfId 0 is stored and the list shows the not-found message.
			SetRankingData(0, null);
			initListTeamRank(null, atrdb, false);
		}
	}
	
	/// <summary>
	/// Previous-term variant using TermRankingDatabase.GetPreData; its first request asks for a
	/// full page at offset 0. Unlike the current term, a missing own entry passes true to
	/// initListRanking, showing the no-list message and blocking scroll loading.
	/// </summary>
	private IEnumerator RunGetPreRankingMyself() {
		TermRankingData atrdb = TermRankingDatabase.GetPreData();

		if(atrdb != null) {
			// 自分の 順位 情報を取得
			MessageTermRankingGetRank mtrgr = new MessageTermRankingGetRank(RANKING_DATA_SIZE, 0, atrdb.id);
			mtrgr.ignoreError = true;
			yield return StartCoroutine(MenuMessage.Run(mtrgr, MenuMessage.ErrorAction.Cont));
			if(mtrgr.isSuccess) {
				ViewTitleRank = mtrgr.getTermRankingRankDataRank();
				int offset = ViewTitleRank-RANKING_DATA_SIZE/2;
				if(0 > offset) {
					offset = 0;
				}
				SetRankingData(GameManager.UserId, atrdb);
				// 順位上位と自身の前後情報
				MessageTermRankingGetRank mtrgr2 = new MessageTermRankingGetRank(RANKING_DATA_SIZE, offset, atrdb.id);
				yield return StartCoroutine(MenuMessage.Run(mtrgr2, MenuMessage.ErrorAction.Cont));
				if(mtrgr2.isSuccess) {
					// ランキングプレイヤー順位を設定
					TermRankingRankData[] rankData = mtrgr2.getTermRankingRankData();
					if(rankData != null) {
						// Checks that the own rank lies inside the fetched window, e.g. offset 27
						// with 5 entries reaches 32, below rank 37, so the list is treated as not
						// containing the player.
						if(offset+rankData.Length < ViewTitleRank) {
							// 取得した情報に自分が含まれていない場合
							ViewTitleRank = 0;
							initListRanking(null, atrdb, true);
						} else {
							// 順位情報取得成功
							initListRanking(rankData, atrdb, false);
						}
					} else {
						// 該当の人物がいないとき
						ViewTitleRank = 0;
						initListRanking(null, atrdb, true);
					}
				} else {
					ViewTitleRank = 0;
					initListRanking(null, atrdb, true);
				}
			} else {
				// A failed first request is handled like missing term data: no term is stored and
				// the not-found message appears.
				ViewTitleRank = 0;
				SetRankingData(GameManager.UserId, null);
				initListRanking(null, null, false);
			}
		} else {
			ViewTitleRank = 0;
			SetRankingData(GameManager.UserId, null);
			initListRanking(null, null, false);
		}
	}
	
	/// <summary>
	/// Previous-term in-team fetch; it passes an extra text to MenuMessage.Run and requires a
	/// non-null responseData. A class point of 0 or less, or no own entry, shows no list and rank
	/// 0.
	/// </summary>
	private IEnumerator RunGetPreRankingInTeam() {
		TermRankingData atrdb = TermRankingDatabase.GetPreData();

		if(atrdb != null) {
			int classPoint = 0;
			// 順位情報を取得
			// チーム２対抗戦用 試験用開催時チーム未編成だとエラー表示消える有
			MessageTermRankingGetRankInTeam mtrgr = new MessageTermRankingGetRankInTeam(atrdb.id);
			mtrgr.ignoreError = true;
			yield return StartCoroutine(MenuMessage.Run(mtrgr, MenuMessage.ErrorAction.Cont, null, null, MenuUtility.GetText("C_MENU_SPECRANKING_TEAM_NOT_FOUND")));
			if(mtrgr.isSuccess && mtrgr.responseData != null) {
				TermRankingInTeamRankData[] rankData = mtrgr.getTermRankingRankInTeamData();
				if(rankData != null) {
					foreach(TermRankingInTeamRankData trirrd in rankData) {
						if(trirrd.user.id == GameManager.UserId) {
							ViewTitleRank = trirrd.rank_in_team;
							classPoint = trirrd.class_point;
							break;
						}
					}
				}
				SetRankingData(GameManager.UserId, atrdb);
				if(classPoint <= 0) {
					ViewTitleRank = 0;
					initListInTeamRank(null, atrdb, true);
				} else {
					initListInTeamRank(rankData, atrdb, false);
				}
			} else {
				ViewTitleRank = 0;
				SetRankingData(GameManager.UserId, atrdb);
				initListInTeamRank(null, atrdb, true);
			}
		} else {
			ViewTitleRank = 0;
			SetRankingData(GameManager.UserId, atrdb);
			initListInTeamRank(null, null, false);
		}
	}
	
	/// <summary>
	/// Previous-term team fetch, mirroring RunGetPreRankingMyself with team requests and the own
	/// team number as selfId.
	/// </summary>
	private IEnumerator RunGetPreRankingTeam() {
		TermRankingData atrdb = TermRankingDatabase.GetPreData();

		if(atrdb != null) {
			// 自分のチーム 順位 情報を取得
			MessageTermRankingGetRankTeam mtrgrt = new MessageTermRankingGetRankTeam(1, 0, atrdb.id);
			mtrgrt.ignoreError = true;
			yield return StartCoroutine(MenuMessage.Run(mtrgrt, MenuMessage.ErrorAction.Cont));
			if(mtrgrt.isSuccess) {
				ViewTitleRank = mtrgrt.getTermRankingRank();
				int offset = ViewTitleRank-RANKING_DATA_SIZE/2;
				if(0 > offset) {
					offset = 0;
				}
				SetRankingData(mtrgrt.getTermRankingSelfTeamNumber(), atrdb);
				// チーム順位上位と自身の前後情報
				MessageTermRankingGetRankTeam mtrgrt2 = new MessageTermRankingGetRankTeam(RANKING_DATA_SIZE, offset, atrdb.id);
				yield return StartCoroutine(MenuMessage.Run(mtrgrt2, MenuMessage.ErrorAction.Cont));
				if(mtrgrt2.isSuccess) {
					// ランキングプレイヤー順位を設定
					TermRankingTeamRankData[] rankData = mtrgrt2.getTermRankingRankTeamData();
					if(rankData != null) {
						if(offset+rankData.Length < ViewTitleRank) {
							// 取得した情報に自分が含まれていない場合
							ViewTitleRank = 0;
							initListTeamRank(null, atrdb, true);
						} else {
							// 順位情報取得成功
							initListTeamRank(rankData, atrdb, false);
						}
					} else {
						// 該当の人物がいないとき
						ViewTitleRank = 0;
						initListTeamRank(null, atrdb, true);
					}
				} else {
					ViewTitleRank = 0;
					initListTeamRank(null, atrdb, true);
				}
			} else {
				ViewTitleRank = 0;
				SetRankingData(0, null);
				initListTeamRank(null, atrdb, false);
			}
		} else {
			ViewTitleRank = 0;
			SetRankingData(0, null);
			initListTeamRank(null, atrdb, false);
		}
	}
	
	// ------------------------------------------------------------------
	public override void ReqDisp(bool blIn)
	{
		base.ReqDisp(blIn);
	}
	// ------------------------------------------------------------------
	private void Update() {
		// In-team data arrives in a single response, so no paging is attempted.
		if(dispType == DispType.InTeam) {
			// ２対抗戦は自行バトルのため、ランキング自体がスクロール不対応
			return;
		}
		// 表示中しか処理しない
		if(!tweenShareWindow.IsStatusDisp()) {
			return;
		}

		// スクロールポジションに変化があるかを調べる
		bool blPosUpdate = false;
		float af = scrollBar.value;
		// A change counts when the value moves or the bar shrinks; since resetScrollControll sets
		// scrollSizeBak to 1, any bar smaller than full counts once after a reset.
		if(scrollPosBak != af || scrollSizeBak > scrollBar.barSize) {
			scrollPosBak = af;
			scrollSizeBak = scrollBar.barSize;
			blPosUpdate = true;
		}
		// 放置時間をラッチ
		scrollLimTime += Time.deltaTime;
		// データ追加のタイミング取り
		switch(scrollMode) {
		case 0:
			// Only fresh movement arms a load. The top side also needs rankDataTop above 0, so
			// nothing is requested before the first entry; the bottom limit is checked later in
			// state 20.
			if(blPosUpdate && !isNoJoin) {
				scrollLimTime = 0;
				// 増加側でのチェック
				if(scrollPosBak == 0 && rankDataTop > 0) {
					scrollMode = 10;
				} else if(scrollPosBak == 1) {
					scrollMode = 20;
				}
			}
			break;
		// -----------------------
		// 増加側
		case 10:
			// スライドが動いた
			if(scrollPosBak > 0) {
				scrollMode = 0;
			} else if(scrollLimTime > RELOADWAIT) {		// 少し放置した
				scrollMode = 11;
			}
			break;
		// 上の要素を追加
		case 11:
			// Starts the page coroutine once, then waits in state 15.
			rankingAddTop();
			scrollMode = 15;
			break;
		// 読込完了待ち
		case 15:
			// resetScrollControll sets the state to 0, but it is immediately overwritten with 16.
			if(!isDataLoading) {
				resetScrollControll();
				scrollMode = 16;
			}
			break;
		// 多重発生防止(少し待つ)
		case 16:
			// Returns to idle only after the bar has left the top, so a bar still resting there
			// cannot trigger a second load at once.
			if(scrollPosBak > 0 && scrollLimTime > 0) {
				scrollMode = 0;
			}
			break;

		// -----------------------
		// 減少側
		case 20:
			// スライドが動いた
			if(scrollPosBak < 1) {
				scrollMode = 0;
			} else if(scrollLimTime > RELOADWAIT) {		// 少し放置した
				// If the previous bottom page reached the end, go idle without another request.
				if(!isDataLoadLimit) {
					scrollMode = 21;
				} else {
					scrollMode = 0;
				}
			}
			break;
		// 下の要素を追加
		case 21:
			rankingAddBottom();
			scrollMode = 25;
			break;
		// 読込完了待ち
		case 25:
			if(!isDataLoading) {
				resetScrollControll();
				scrollMode = 26;
			}
			break;
		// 多重発生防止(少し待つ)
		case 26:
			// After a bottom load, the bar must leave the bottom and at least half a second must
			// pass before idling again.
			if(scrollPosBak < 1 && scrollLimTime > 0.5) {
				scrollMode = 0;
			}
			break;
		}
	}
	// ------------------------------------------------------------------
	private void resetScrollControll() {
		// Takes the current value as the baseline so no movement is detected on the next frame.
		scrollMode = 0;
		scrollPosBak = scrollBar.value;
		scrollSizeBak = 1;
		scrollLimTime = 0;
	}
	// ------------------------------------------------------------------
	private void rankingAddTop() {
		// In-team has no branch; Update never reaches here in that mode.
		if(dispType == DispType.Myself) {
			StartCoroutine(getRankingMyselfAddTop());
		} else if(dispType == DispType.Team) {
			StartCoroutine(getRankingTeamAddTop());
		}
	}
	// ------------------------------------------------------------------
	private void rankingAddBottom() {
		if(dispType == DispType.Myself) {
			StartCoroutine(getRankingMyselfAddBottom());
		} else if(dispType == DispType.Team) {
			StartCoroutine(getRankingTeamAddBottom());
		}
	}

	// ----------------------------------------
	private IEnumerator getRankingMyselfAddTop() {
		// isDataLoading holds Update in state 15 until this coroutine ends, whatever the outcome.
		isDataLoading = true;

		int rankDataTopOld = rankDataTop;
		
		// 読み込みサイズ
		int rs = getAddTopReadSize();

		// 順位上位と自身の前後情報
		MessageTermRankingGetRank mtrgr = new MessageTermRankingGetRank(rs, rankDataTop, termRankingDB.id);
		yield return StartCoroutine(MenuMessage.Run(mtrgr, MenuMessage.ErrorAction.Cont));
		if(mtrgr.isSuccess) {
			// ランキングプレイヤー順位を設定
			TermRankingRankData[] rankData = mtrgr.getTermRankingRankData();
			if(rankData != null) {
				addTopDelPanel(rankData.Length);
				topAddListRanking(rankData);
				// Shifts the bar so the same rows stay in view after inserting above, e.g. old top
				// 40, new top 20, last 100 gives value += 20/80 = 0.25.
				scrollBar.value += (float)(rankDataTopOld-rankDataTop)/(float)(rankDataLast-rankDataTop);
			}
		}
		isDataLoading = false;
	}
	// ----------------------------------------
	private IEnumerator getRankingTeamAddTop() {
		isDataLoading = true;

		int rankDataTopOld = rankDataTop;
		
		// 読み込みサイズ
		int rs = getAddTopReadSize();

		// チーム順位上位と自身の前後情報
		MessageTermRankingGetRankTeam mtrgrt = new MessageTermRankingGetRankTeam(rs, rankDataTop, termRankingDB.id);
		yield return StartCoroutine(MenuMessage.Run(mtrgrt, MenuMessage.ErrorAction.Cont));
		if(mtrgrt.isSuccess) {
			// ランキングプレイヤー順位を設定
			TermRankingTeamRankData[] rankData = mtrgrt.getTermRankingRankTeamData();
			if(rankData != null) {
				addTopDelPanel(rankData.Length);
				topAddListTeamRank(rankData);
				scrollBar.value += (float)(rankDataTopOld-rankDataTop)/(float)(rankDataLast-rankDataTop);
			}
		}
		isDataLoading = false;
	}
	// ----------------------------------------
	private void addTopDelPanel(int readSize) {
		// パネル数が最大以上で
		//     読み込む上でオーバーするならば下から消す
		if(this.RecordList.Count+readSize >= PANEL_MAX_SIZE) {
			int imAfter = this.RecordList.Count+readSize-PANEL_MAX_SIZE;
			// パネルを削除
			deleteListRanking(this.RecordList.Count-imAfter, imAfter);
			rankDataLast -= imAfter;
			isDataLoadLimit = false;	// リミット解除
		}
	}
	// ----------------------------------------
	private int getAddTopReadSize() {
		// 読み込みサイズ
		int rs = RANKING_DATA_SIZE;
		// 順位上位と自身の前後情報
		rankDataTop -= rs;
		// 最上位以内に
		if(rankDataTop < 0) {
			rs += rankDataTop;
			rankDataTop = 0;
		}
		return rs;
	}
	// ----------------------------------------
	private IEnumerator getRankingMyselfAddBottom() {
		// Requests the page after rankDataLast. A success sets the limit, and only a full page
		// clears it again, so a short or null page marks the end; a failed request leaves the
		// limit unchanged.
		isDataLoading = true;

		// 順位上位と自身の前後情報
		MessageTermRankingGetRank mtrgr = new MessageTermRankingGetRank(RANKING_DATA_SIZE, rankDataLast, termRankingDB.id);
		yield return StartCoroutine(MenuMessage.Run(mtrgr, MenuMessage.ErrorAction.Cont));
		if(mtrgr.isSuccess) {
			// リミット判定
			isDataLoadLimit = true;
			// ランキングプレイヤー順位を設定
			TermRankingRankData[] rankData = mtrgr.getTermRankingRankData();
			if(rankData != null) {
				addBottomDelPanel(rankData.Length);
				bottomAddListRanking(rankData);
				if(RANKING_DATA_SIZE <= rankData.Length) {
					isDataLoadLimit = false;
				}
			}
		}
		isDataLoading = false;
	}
	// ----------------------------------------
	private IEnumerator getRankingTeamAddBottom() {
		isDataLoading = true;

		// チーム順位上位と自身の前後情報
		MessageTermRankingGetRankTeam mtrgrt = new MessageTermRankingGetRankTeam(RANKING_DATA_SIZE, rankDataLast, termRankingDB.id);
		yield return StartCoroutine(MenuMessage.Run(mtrgrt, MenuMessage.ErrorAction.Cont));
		if(mtrgrt.isSuccess) {
			// リミット判定
			isDataLoadLimit = true;
			// ランキングプレイヤー順位を設定
			TermRankingTeamRankData[] rankData = mtrgrt.getTermRankingRankTeamData();
			if(rankData != null) {
				addBottomDelPanel(rankData.Length);
				bottomAddListTeamRank(rankData);
				if(RANKING_DATA_SIZE <= rankData.Length) {
					isDataLoadLimit = false;
				}
			}
		}
		isDataLoading = false;
	}
	// ----------------------------------------
	private void addBottomDelPanel(int readSize) {
		// パネル数が最大以上で
		//     読み込む上でオーバーするならば上を消す
		if(this.RecordList.Count+readSize >= PANEL_MAX_SIZE) {
			// Trims from the front and moves rankDataTop forward so the window still matches the
			// panels; the scroll value is not adjusted here.
			int imAfter = this.RecordList.Count+readSize-PANEL_MAX_SIZE;
			// パネルを削除
			deleteListRanking(0, imAfter);
			rankDataTop += imAfter;
		}
	}
	// ----------------------------------------
	private void SetRankingData(int selfId, TermRankingData data) {
		this.selfId = selfId;
		termRankingDB = data;
		rankDataTop = ViewTitleRank - RANKING_DATA_SIZE / 2;
		if(rankDataTop < 0) {
			rankDataTop = 0;
		}
		if(dispType == DispType.InTeam) {
			// ２対抗戦はチームごとのデータであり、自分の周り等はない
			rankDataTop = 0;
		}
		rankDataLast = rankDataTop;
	}
	// ----------------------------------------
	// ランキング情報
	// ----------------------------------------
	private void initListRanking(
			TermRankingRankData[] rankData,
			TermRankingData termRankingDB,
			bool isNoJoin) {
		// Passes the possibly null term data to the header, if one is set.
		InitRankingNamePeriod(termRankingDB);
		
		this.isNoJoin = isNoJoin;

		// リストのデータを初期化
		string stMessage = "";
		// Message priority is not joined, then no ranking term, then no users; the text becomes
		// the list's empty-record message. The array may be null, in which case only the display
		// refresh runs.
		if(isNoJoin) {
			stMessage = MenuUtility.GetText("C_MENU_SPECRANKING_TEAM_NOT_FOUND_NO_LIST");
		} else if(termRankingDB == null) {
			stMessage = MenuUtility.GetText("C_MENU_SPECRANKING_RANKING_NOT_FOUND");
		} else {
			stMessage = MenuUtility.GetText("C_MENU_SPECRANKING_NO_USER");
		}
		RecordList.SetStringRecordNone(stMessage);
		bottomAddListRanking(rankData);
	}

	// ランキング情報(２対抗戦用)
	private void initListInTeamRank(
			TermRankingInTeamRankData[] rankData,
			TermRankingData termRankingDB,
			bool isNoTeam) {
		InitRankingNamePeriod(termRankingDB);
		
		// リストのデータを初期化
		string stMessage = "";
		// Unlike the other two initializers, missing term data takes priority over the no-team
		// flag, and isNoJoin is left unchanged.
		if(termRankingDB == null) {
			stMessage = MenuUtility.GetText("C_MENU_SPECRANKING_RANKING_NOT_FOUND");
		} else if(!isNoTeam) {
			stMessage = MenuUtility.GetText("C_MENU_SPECRANKING_NO_USER");
		} else {
			stMessage = MenuUtility.GetText("C_MENU_SPECRANKING_TEAM_NOT_FOUND_NO_LIST");
		}
		RecordList.SetStringRecordNone(stMessage);
		bottomAddListInTeamRank(rankData);
	}

	// チームランキング情報
	private void initListTeamRank(
			TermRankingTeamRankData[] rankData,
			TermRankingData termRankingDB,
			bool isNoJoin) {
		InitRankingNamePeriod(termRankingDB);
		
		this.isNoJoin = isNoJoin;

		// リストのデータを初期化
		string stMessage = "";
		if(isNoJoin) {
			stMessage = MenuUtility.GetText("C_MENU_SPECRANKING_TEAM_NOT_FOUND_NO_LIST");
		} else if(termRankingDB == null) {
			stMessage = MenuUtility.GetText("C_MENU_SPECRANKING_RANKING_NOT_FOUND");
		} else {
			stMessage = MenuUtility.GetText("C_MENU_SPECRANKING_NO_USER");
		}
		RecordList.SetStringRecordNone(stMessage);
		bottomAddListTeamRank(rankData);
	}
	// ----------------------------------------
	// データを上に追加
	private void topAddListRanking(TermRankingRankData[] rankData) {
		// Inserting entry i at index i keeps the server order at the top. The caller has already
		// checked for null, and rankDataTop was moved by getAddTopReadSize.
		for(int i=0;i<rankData.Length;i++) {
			RecordList.InsertRecord(i, setViewRanking(rankData[i].user, rankData[i].class_point, rankData[i].rank), false);
		}
		RecordList.ReAlignment();
		RecordList.ReqDispIn();
	}
	private void topAddListTeamRank(TermRankingTeamRankData[] rankData) {
		if(rankData != null) {
			for(int i=0;i<rankData.Length;i++) {
				RecordList.InsertRecord(i, setViewTeamRanking(rankData[i].team_number, rankData[i].class_point, rankData[i].rank), false);
			}
			RecordList.ReAlignment();
		}
		RecordList.ReqDispIn();
	}
	// データを下に追加
	private void bottomAddListRanking(TermRankingRankData[] rankData) {
		// A null array only refreshes the display; otherwise rankDataLast grows by the page
		// length.
		if(rankData != null) {
			for(int i=0;i<rankData.Length;i++) {
				RecordList.AddRecord(setViewRanking(rankData[i].user, rankData[i].class_point, rankData[i].rank), false);
			}
			rankDataLast += rankData.Length;
			RecordList.ReAlignment();
		}
		RecordList.ReqDispIn();
	}
	// データを下に追加(２対抗戦用)
	private void bottomAddListInTeamRank(TermRankingInTeamRankData[] rankData) {
		// Three passes: entries with points in order until the first with none, then the player's
		// own pointless entry, then everyone else's, e.g. A 50, B 0, self 0, C 0 lists A, self, B,
		// C.
		if(rankData != null) {
			// 点数入りデータから投入
			for(int i=0;i<rankData.Length;i++) {
				if(rankData[i].class_point <= 0) {
					// クラスポイント０人はまとめる
					break;
				}
				RecordList.AddRecord(setViewInTeamRanking(rankData[i].user, rankData[i].class_point, rankData[i].rank_in_team), false);
			}
			// ０クラスポイントの自分
			for(int i=0;i<rankData.Length;i++) {
				if(rankData[i].class_point > 0) {
					continue;
				}
				if(rankData[i].user.id == GameManager.UserId) {
					RecordList.AddRecord(setViewInTeamRanking(rankData[i].user, rankData[i].class_point, rankData[i].rank_in_team), false);
				}
			}
			// ０クラスポイントの敵さん
			for(int i=0;i<rankData.Length;i++) {
				if(rankData[i].class_point > 0) {
					continue;
				}
				if(rankData[i].user.id != GameManager.UserId) {
					RecordList.AddRecord(setViewInTeamRanking(rankData[i].user, rankData[i].class_point, rankData[i].rank_in_team), false);
				}
			}
			rankDataLast += rankData.Length;
			RecordList.ReAlignment();
		}
		RecordList.ReqDispIn();
	}
	// データを下に追加
	private void bottomAddListTeamRank(TermRankingTeamRankData[] rankData) {
		if(rankData != null) {
			for(int i=0;i<rankData.Length;i++) {
				RecordList.AddRecord(setViewTeamRanking(rankData[i].team_number, rankData[i].class_point, rankData[i].rank), false);
			}
			rankDataLast += rankData.Length;
			RecordList.ReAlignment();
		}
		RecordList.ReqDispIn();
	}

	// パネルを削除
	private void deleteListRanking(int top, int size) {
		List<GameObject> liRecord = RecordList.GetList();
		// Destroys the panel objects from back to front, then removes the same index range from
		// the record list.
		for(int i = top+size - 1; i >= top; i--) {
			UnityEngine.Object.Destroy( liRecord[i] );
		}
		RecordList.RemoveRecord(top, size);
	}
	
	// ランキング会員上位 View設定
	private GameObject setViewRanking(UserListData user, int point, int ranking) {
		// Creates a new prefab instance for each record.
		SpecRankingContentRecordRankingRankUser rec = UnityEngine.Object.Instantiate(prefabRecordRankUser) as SpecRankingContentRecordRankingRankUser;
		rec.Init(user, point, ranking);
		return rec.gameObject;
	}
	
	// ランキング会員上位 View設定(２対抗戦用)
	private GameObject setViewInTeamRanking(UserListData user, int point, int ranking) {
		SpecRankingContentRecordRankingRankUser rec = UnityEngine.Object.Instantiate(prefabRecordRankUser) as SpecRankingContentRecordRankingRankUser;
		rec.Init(user, point, ranking);
		return rec.gameObject;
	}

	// ランキングチーム上位 View設定
	private GameObject setViewTeamRanking(int unitNum, int point, int ranking) {
		SpecRankingContentRecordRankingRankTeam rec = UnityEngine.Object.Instantiate(prefabRecordRankTeam) as SpecRankingContentRecordRankingRankTeam;
		// The last argument marks the record as the own team when its team number equals selfId.
		rec.Init(unitNum, point, ranking, unitNum == selfId);
		return rec.gameObject;
	}

	// ----------------------------------------
	// ランキングの名前と開催日時を再設定
	// ----------------------------------------
	private void InitRankingNamePeriod(TermRankingData data) {
		if(rankingNamePeriod != null) {
			rankingNamePeriod.Init(data);
		}
	}

	/// <summary>自分の座標にスクロールバーを調整</summary>
	void OnMenuTweenShareWindowEndIn() {
		// Scrolls to the own row once the window finishes opening.
		if(ViewTitleRank >= 0) {
			// オブジェクト自体表示していなかったら、ランキングのスクロールも無視しちゃう
			if(!scrollBar.background.gameObject.activeSelf) {
				scrollBar.value = 0;
			} else {
				// Guards against dividing by zero when nothing was loaded. Example: rank 37, top
				// 27, last 47 gives (37-1-27)/20*1.08 = 0.486.
				if(rankDataLast > rankDataTop) {
					// -1>>>順位は１配列作っているので、1足しひかれないように1を引く
					// ばーに補正がかかっているので、1.08をかける
					scrollBar.value = (float)(ViewTitleRank-1-rankDataTop)/(float)(rankDataLast-rankDataTop)*1.08f;
					_Log.B("setScrollPos =" + scrollBar.value + "," + ViewTitleRank + "," + rankDataTop + "," + rankDataLast);
				}
			}
		}
	}
}
