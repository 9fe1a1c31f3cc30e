/*
 * Runs the home screen: it loads the home map and avatars, polls the server for home info and
 * received bonuses, and plays the resulting award events, bonus screens and friend or NPC visits.
 * Update starts CheckPoling on each eligible frame. CheckPoling refreshes home info once the
 * polling interval has passed, and starts UpdateUserReceiveBonus once the bonus day has changed.
 * UpdateUserReceiveBonus fetches bonuses, then handles one pending result per call and calls
 * itself again until none are left, and only then returns receiveBonusState to Standby.
 * _isConnecting and receiveBonusState are shared guards between these coroutines, and VisitFriend
 * and LoadNPCAvatar rebuild the avatars through LoadAvatar.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;



/// <summary>
/// ホームコンテンツ
/// </summary>
internal sealed partial class HomeContent : StandardContentAdapterForNGUI
{
	/// <summary>プレハブ名</summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/HomeContent/HomeContent";

	//HomeContentAvatar シリアライズ
	[SerializeField]
	private Transform mapParent = null;
	[SerializeField]
	private HomeContentAvatar playerAvatar = null;
	[SerializeField]
	private Transform playerAvatarPosWithFriend = null;
	[SerializeField]
	private Transform playerAvatarPosWithNpc = null;
	/// <summary>
	/// Visitor slots: index 0 holds the NPC visitor when there is one, otherwise slots are filled
	/// in visitor order, and any visitor beyond the array length is skipped with an error log.
	/// </summary>
	[SerializeField]
	private HomeContentNpc[] partnerAvatar = null;
	[SerializeField]
	private Transform partnerAvatarNpcPos = null;

	//HomeContentMap シリアライズ
	[SerializeField]
	private string mapKey = null;

	// アイテムセット感知用
	[SerializeField]
	private GameObject moogle = null;
	[SerializeField]
	private GameObject book = null;
	[SerializeField]
	private GameObject cupset = null;

	/// <summary>
	/// LoadAvatar aims this camera at the player's "Hips" bone for non-visit loads, or sets it to
	/// defaultCameraAngle for visit loads.
	/// </summary>
	[SerializeField]
	private Camera homeCamera = null;

	// 本番サーバ確認用
	[SerializeField]
	private bool debugPolling = false;
	[SerializeField]
	private bool debugReceiveBonus = false;
	[SerializeField]
	private bool debugRankingResult = false;
	[SerializeField]
	private bool debugLvReset = false;
	[SerializeField]
	private bool debugClassAward = false;
	[SerializeField]
	private bool debugAllResult = false;

	/// <summary>
	/// When there is no server zero-visit event, LoadAvatar's caller parses this with long.Parse
	/// into debugZeroVisit as the event id, so a non-numeric value throws FormatException.
	/// </summary>
	[SerializeField]
	private string debugZeroVisitString = null;
	private long debugZeroVisit = 0;
	/// <summary>
	/// Two motion-flag maps: index 0 is used for Sex.Man and index 1 for any other sex, keyed by
	/// AvatarControllerType integer. LoadAvatar resets keys 11, 12 and 13 to false on each load,
	/// marks the player's chosen visit pose true, and passes the map matching each friend's sex to
	/// CreateFriend.
	/// </summary>
	private Dictionary<int, bool>[] motionTypeList = new Dictionary<int, bool>[] { new Dictionary<int, bool>(), new Dictionary<int, bool>() };
	/// <summary>
	/// UNKNOWN_INT means no NPC visitor; LoadNPCAvatar sets it, after which LoadAvatar shows one
	/// NPC in slot 0 and IsWaitingVisitor reports false.
	/// </summary>
	private int visitorNpcId = GlobalDefinition.UNKNOWN_INT;

	[SerializeField]
	private int debugZeroVisitNpcId = 1;

	/// <summary>
	/// Filled from the home info response when it carries a zero-visit event, or from debug values
	/// in UpdateUserReceiveBonus.
	/// </summary>
	internal int ZeroVisitBond { get; private set; }
	internal int ZeroVisitNpcId { get; private set; }

	[SerializeField]
	private bool debugLoginBonus = false;
	[SerializeField]
	private bool debugLoginBonusCampaign = false;

	/// <summary>
	/// Update does nothing while this is null, and UpdateHomeGetHomeInfo waits until it is set.
	/// </summary>
	private HomeAdditionalContent homeMenu = null;
	private HomeAdditionalContentLoginBonus homeLoginBonus = null;
	/// <summary>
	/// Taken from the bonus response unless GameManager.DebugNoEvent is set. While it is non-empty,
	/// RunSendUserReceiveBonus sends no new request and UpdateUserReceiveBonus shows the login
	/// bonus screen, then clears it.
	/// </summary>
	private List<ReceiveLoginBonusData> receiveLoginBonusItemList;
	private HomeAdditionalContentLoginBonusCampaign homeLoginBonusCampaign = null;
	private List<ReceiveLoginBonusCampaignData> receiveLoginBonusCampaignItemList;

	[SerializeField]
	private bool debugFriendBonus = false;
	[SerializeField]
	private int debugFriendNum = 0;
	[SerializeField]
	private bool debugMenuTutorial = false;

	private List<UserProfileSetDataVisitor> visitors_ = null;
	internal List<UserProfileSetDataVisitor> visitors{
		get { return visitors_; }
		
		// Assigning here mutates the list passed in. In debug builds with debugFriendNum > 0 it
		// trims the list or pads it by repeating entries cyclically, then caps it at three.
		// Example: 2 visitors [v0, v1] and debugFriendNum 5 pad to [v0, v1, v0, v1, v0], which the
		// cap cuts to [v0, v1, v0].
		private set{
			visitors_ = value;
			if (visitors_ != null && visitors_.Count > 0 && GlobalDefinition.DEBUG && debugFriendNum > 0 )
			{
				while ( visitors_.Count > debugFriendNum )
				{
					visitors_.RemoveAt(visitors_.Count-1);
				}
				int ref_num = visitors_.Count;
				while (visitors_.Count < debugFriendNum)
				{
					visitors_.Add(visitors_[visitors_.Count % ref_num]);
				}
			}
			// Caps the list at three entries in every build.
			while(visitors_ != null && visitors_.Count>3)
			{
				visitors_.RemoveAt(visitors_.Count-1);
			}
		}

	} ///< 訪問者ユーザID配列
	/// <summary>
	/// Passed with waiting_visitor_id and recover_act to the friend visit dialog in VisitFriend.
	/// </summary>
	internal List<UserProfileSetDataVisitor> waiting_visitors; ///< 待機中訪問者ユーザ情報配列
	private int recover_act = 0; ///< 友達回復AP
	/// <summary>
	/// A non-zero value means a visitor is waiting; VisitFriend resets it to 0 once the visit flow
	/// ends.
	/// </summary>
	private int waiting_visitor_id = 0;

	/// <summary>
	/// A value above 0 makes UpdateUserReceiveBonus run the NPC zero-visit branch, which sets it
	/// back to 0 after playing the event.
	/// </summary>
	private long zero_visit_event_id = 0;
	private string zero_visit_message = null;
	private string zero_visit_voice = null;

	/// <summary>
	/// Standby allows a new bonus check. Busy is set while UpdateUserReceiveBonus runs.
	/// WaitHomeMoveIn and WaitMainEvent park the opening flow until another component changes the
	/// state.
	/// </summary>
	private enum ReceiveBonusState
	{
		Standby = 0,
		Busy,
		Retry,
		WaitHomeMoveIn,
		WaitMainEvent
	}

	/// <summary>
	/// Only ORed with new values, so once any response reports a waiting visitor it stays true.
	/// </summary>
	private bool isFriendVisitNow = false;
	private GameObject friendBonusContent = null;
	private ReceiveBonusState receiveBonusState = ReceiveBonusState.Standby;

	/// <summary>
	/// Mirrors the saved friendVisit option.
	/// </summary>
	private bool FriendBonusEnable
	{
		get
		{
			SaveData saveData = SaveDataManager.Current;
			if (!saveData.friendVisit)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// True when a visitor is waiting, the friend visit option is on and no NPC visitor is in the
	/// scene; debugFriendBonus forces it true in debug builds.
	/// </summary>
	internal bool IsWaitingVisitor
	{
		get
		{
			if (GlobalDefinition.DEBUG && debugFriendBonus)
			{
				return true;
			}
			return (waiting_visitor_id != 0 && FriendBonusEnable && visitorNpcId == GlobalDefinition.UNKNOWN_INT);
		}
	}

	/// <summary>
	/// Set once a level-reset award has been played; after that, raid and ranking results are
	/// discarded instead of shown.
	/// </summary>
	private bool isCourResult = false;
	/// <summary>
	/// True while a home-info or bonus request is in flight. Update and VisitFriend skip their work
	/// while it is set, and IsPoling exposes it.
	/// </summary>
	private bool _isConnecting = false;
	private bool _isDemo = false;
	private bool _isOpend = false;
	internal bool IsPoling { get { return _isConnecting; } }
	/// <summary>
	/// The camera angle LoadAvatar applies for friend visits and hands to the camera controller for
	/// non-location poses.
	/// </summary>
	private Vector3 defaultCameraAngle;

	/// <summary>初期化</summary>
	/// <param name="delivery">引き継ぎデータ  無い時もある</param>
	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);
		// An explicit cast of null yields null, so a missing delivery falls through to the default
		// created below; a non-null object of another type throws InvalidCastException.
		this.contentDelivery = (HomeContentDelivery)delivery;
		if (this.contentDelivery == null)
		{
			this.contentDelivery = new HomeContentDelivery(false);
		}
	}

	public void OnDestroy()
	{
	}

	/// <summary>
	/// Polling entry point, gated on control, an open menu with no overlay, no demo, no request in
	/// flight and an idle ContentManager.
	/// </summary>
	private void Update()
	{
		if (!Control)
		{
			return;
		}

		if (homeMenu == null || homeMenu.isOverlay || _isDemo)
		{
			return;
		}

		if (_isConnecting)
		{
			return;
		}

		if (ContentManager.IsBusy)
		{
			return;
		}

		// The coroutine runs synchronously up to its first yield, so when nothing is due it ends
		// within this call. A new instance can start every eligible frame, and the _isConnecting
		// and Standby checks stop a second request from starting while one is running.
		StartCoroutine(CheckPoling(false));
	}


	/// <summary>終了(コンテンツ内容破棄)</summary>
	public override void OnFinalize()
	{
		// Each additional content is removed from ContentManager before it is destroyed. The
		// navigation menu is looked up by type because no field holds it.
		if (homeMenu != null)
		{
			ContentManager.RemoveContent(homeMenu.gameObject);
			Destroy(homeMenu.gameObject);
		}

		if (homeLoginBonus != null)
		{
			ContentManager.RemoveContent(homeLoginBonus.gameObject);
			Destroy(homeLoginBonus);
			homeLoginBonus = null;
		}

		if (homeLoginBonusCampaign != null)
		{
			ContentManager.RemoveContent(homeLoginBonusCampaign.gameObject);
			Destroy(homeLoginBonusCampaign);
			homeLoginBonusCampaign = null;
		}

		if (friendBonusContent != null)
		{
			ContentManager.RemoveContent(friendBonusContent);
			Destroy(friendBonusContent);
			friendBonusContent = null;
		}

		var navigation_menu_additional = (NavigationMenuAdditionalContent)ContentManager.SearchFromClass(typeof(NavigationMenuAdditionalContent), false);
		if (navigation_menu_additional != null)
		{
			ContentManager.RemoveContent(navigation_menu_additional.gameObject);
			Destroy(navigation_menu_additional.gameObject);
			navigation_menu_additional = null;
		}
	}

	/// <summary>ホームシーンを読み込み</summary>
	/// <returns>イテレータ</returns>
	private IEnumerator LoadMap()
	{
		// Set by the completion callback of HouseManager.LoadHome; the loop below waits one frame
		// at a time and does not end if the callback never fires.
		bool isMapLoadEnd = false;
		StartCoroutine(HouseManager.LoadHome(this, mapParent.gameObject,
											(obj)=>
											{
												isMapLoadEnd = true;
											}));

		while (!isMapLoadEnd){yield return null;}

	}

	internal IEnumerator RunDispDialog( string str ) {
		var dialog = MenuSimpleDialog.Create( MenuSimpleDialog.Type.Ok, str );
		yield return null;	// yield return null がないとダイアログが出ない
		yield return StartCoroutine( MenuSimpleDialog.RunDisp( dialog ) );
		MenuUtility.Destroy( dialog.gameObject );
	}

	/// <summary>ホーム画面情報APIを反映させる</summary>
	/// <returns>IEnumerator.</returns>
	internal IEnumerator UpdateHomeGetHomeInfo()
	{
		// Fetches first, then redraws the bottom menu. If the menu is missing it logs an error and
		// waits until the menu exists.
		yield return StartCoroutine(RunSendHomeGetHomeInfo());

		if (homeMenu == null)
		{
			Debug.PrintError("why homeMenu=null!? ");
		}
		while (homeMenu == null)
		{
			yield return null;
		}
		homeMenu.DownMenuRedraw();
	}

	/// <summary>ホーム画面情報API</summary>
	/// <returns>IEnumerator.</returns>
	internal IEnumerator RunSendHomeGetHomeInfo()
	{
		// Returns without touching any state when the network is stopped or another request is
		// already running.
		if (NetworkDefinition.IsStop) {
			yield break;
		}
		if (_isConnecting)
		{
			yield break;
		}
		// Set before the first yield so that Update and any other caller in the same frame see the
		// request as in flight.
		_isConnecting = true;

		MessageHomeGetHomeInfo msg = new MessageHomeGetHomeInfo(null);
		yield return StartCoroutine(msg.RequestConnection());
		// On failure the visitor and zero-visit fields keep their previous values and only the
		// flag is cleared.
		if (msg.IsSucceed)
		{
			msg.ReflectedGame();
			yield return StartCoroutine(msg.WaitReflectedGame());

			MessageHomeGetHomeInfo.MessageRecieveData recieveData = msg.RecieveData as MessageHomeGetHomeInfo.MessageRecieveData;
		
			// Going through the property applies the debug padding and the cap of three.
			visitors = recieveData.visitors;
			waiting_visitors = recieveData.waiting_visitors;
			recover_act = recieveData.visitor_action_point;
			waiting_visitor_id = recieveData.waiting_visitor_id;
			isFriendVisitNow = isFriendVisitNow || (waiting_visitor_id != 0);
			// Zero-visit data is overwritten only when the response carries an event, so a pending
			// event survives later responses without one until it has been played.
			if (recieveData.zero_visit_event_id>0)
			{

				zero_visit_event_id = recieveData.zero_visit_event_id;
				zero_visit_message = recieveData.zero_visit_message;
				zero_visit_voice = recieveData.zero_visit_voice;
				ZeroVisitBond = msg.bondSub;
				ZeroVisitNpcId = recieveData.zero_visit_user_npc_status.npc_id;
			}


			saleInfoSetup(recieveData);
		}

		_isConnecting = false;
	}

	/// <summary>ホーム画面 設定読込み</summary>
	private void saleInfoSetup( MessageHomeGetHomeInfo.MessageRecieveData recieveData)
    {
		// Counts the sale items that can still be bought today across all discount schedules
		// active at server time. The count is reset first, so repeated polls do not add up.
		var date = GameManager.ServerTime;
		this.shopSaleItemCount = 0;
		// セール団パック
		foreach ( DiscountShopData itemData in recieveData.DiscountScheduleList)
		{
			// A schedule counts only when both bounds exist and the server time lies inside them,
			// bounds included; when now equals endAt, endAt < date is false and the schedule is
			// still counted.
			if (!itemData.startAt.HasValue || itemData.startAt.Value > date )
			{
				continue;
			}
			if (!itemData.endAt.HasValue || itemData.endAt.Value < date)
			{
				continue;
			}
			if (itemData.items == null)
			{
				continue;
			}

			foreach (DiscountShopItemData item in itemData.items)
			{
				if (item.IsPossibleToPurchaseAccordingToDailyLimit)
				{
					this.shopSaleItemCount++;
				}
			}
		}
	}


	/// <summary>ポーリングを行うか</summary>
	internal IEnumerator CheckPoling(bool isOpening){
		// Non-opening polls set IsPauseForNoLog for their whole duration and clear it at the end.
		if (!isOpening) {
			QuestManager.IsPauseForNoLog = true;
		}
		DateTime lastupdate = GameManager.LastUpdateHomeInfoTime;
		DateTime now = GameManager.ServerTime;
		TimeSpan ts = now - lastupdate;
		// Whole seconds elapsed since the last home-info update. Example: 1 day 2 h 3 m 4 s gives
		// 86400 + 7200 + 180 + 4 = 93784.
		long tm = ts.Days * 24L * 60L * 60L + ts.Hours * 60 * 60 + ts.Minutes * 60 + ts.Seconds;

		bool isRaidStart = false;
		var homeInfoData = GameManager.HomeInfoData.ReferenceValue;
		// During a raid notice or pre-start state, with no debug raid set, a poll is forced once
		// the raid start time has been reached so the new raid state is fetched.
		if (homeInfoData.raid_state == RaidState.NoticeBegins || homeInfoData.raid_state == RaidState.BeforeStart)
		{
			if (GameManager.DebugRaidId == null)
			{
				double raidCountDown = (Database<RaidDatabase, RaidData>.Get(homeInfoData.raid_id).startAt - GameManager.ServerTime).TotalSeconds;
				isRaidStart = raidCountDown <= 0.0f;
			}
		}

		var forceReceiveBonusFlag = false;

		if (
			  ( GlobalDefinition.DEBUG && debugPolling ) ||
			  ( tm >= Database<GameConstantDatabase, GameConstantData>.Get("HOME_POLLING_TIME").IntValue) || isRaidStart ||	// ポーリング時間を超えて
			  isOpening
		   )
		{
			// Home info is fetched only while no bonus chain is running. The opening path uses the
			// raw request; later polls use the variant that also waits for the menu and redraws
			// it.
			if (receiveBonusState == ReceiveBonusState.Standby)
			{
				if (isOpening)
				{
					yield return StartCoroutine(RunSendHomeGetHomeInfo());
				}
				else
				{
					yield return StartCoroutine(UpdateHomeGetHomeInfo());
				}
			}
		}

		DateTime today = GameManager.TodayStartDateTime;
		DateTime lastRecieveBonus = GameManager.LastRecieveBonusTime;
		ts = now - lastRecieveBonus;
		DateTime lastBonusDay = lastRecieveBonus;
		// new DateTime() is DateTime.MinValue. The check avoids subtracting below it, which would
		// throw ArgumentOutOfRangeException. Otherwise the last bonus time is shifted back by the
		// day boundary, so with a 4 h boundary a bonus at 03:00 on day N counts as day N-1.
		if (lastBonusDay >= new DateTime() + GameManager.DateBoundaryTime)
		{
			lastBonusDay -= GameManager.DateBoundaryTime;
		}

		// Bonus receipt runs when the shifted last-bonus date differs from today's date, when the
		// bonus polling interval has passed, or when a debug flag is set.
		if (lastBonusDay.Day != today.Day || lastBonusDay.Month != today.Month || lastBonusDay.Year != today.Year ||
			ts.TotalSeconds >= Database<GameConstantDatabase, GameConstantData>.Get("HOME_BONUS_POLLING_TIME").IntValue || // ポーリング時間が一日単位の場合一日過ぎているかの判定
			forceReceiveBonusFlag ||
			(GlobalDefinition.DEBUG && (debugReceiveBonus || debugFriendBonus)))
		{
			if (receiveBonusState == ReceiveBonusState.Standby)
			{
				// Started without yielding on it. The loop below resumes this poll as soon as the
				// state leaves Busy, which includes the WaitHomeMoveIn and WaitMainEvent parks, so
				// the opening caller can continue while the chain is parked.
				StartCoroutine(UpdateUserReceiveBonus(isOpening, false));
				// 処理中
				while (receiveBonusState == ReceiveBonusState.Busy)
				{
					yield return null;
				}
			}
		}
		if (!isOpening) {
			QuestManager.IsPauseForNoLog = false;
		}

	}

	/// <summary>
	/// Handles at most one pending result per call, in this order: raid, term ranking, level reset,
	/// class award, zero visit, login bonus, login campaign. Each branch clears its result and
	/// calls this method again, so the stack grows by one per item, and only the final branch sets
	/// Standby.
	/// </summary>
	internal IEnumerator UpdateUserReceiveBonus(bool isOpening, bool isTutorial)
	{
		Debug.PrintA("_______UpdateUserReceiveBonus S");
		receiveBonusState = ReceiveBonusState.Busy;
		yield return StartCoroutine(this.RunSendUserReceiveBonus());

		// A first raid entry without delivery items empties the whole raid list, so nothing from
		// it is shown.
		if (GameManager.LastReceiveRaidAwardItemList != null && GameManager.LastReceiveRaidAwardItemList.Count > 0)
		{
			if (GameManager.LastReceiveRaidAwardItemList[0].user_delivery_items == null || GameManager.LastReceiveRaidAwardItemList[0].user_delivery_items.Count == 0)
			{
				GameManager.LastReceiveRaidAwardItemList.Clear();
			}
		}

		if (GameManager.LastReceiveRaidAwardItemList != null && GameManager.LastReceiveRaidAwardItemList.Count>0 &&
			GameManager.LastReceiveRaidAwardItemList[0].user_delivery_items != null && GameManager.LastReceiveRaidAwardItemList[0].user_delivery_items.Count > 0)
		{
			bool rIsWin = GameManager.LastReceiveRaidAwardItemList[0].is_win;
			int rId = GameManager.LastReceiveRaidAwardItemList[0].raid_id;
			RaidData rd = Database<RaidDatabase, RaidData>.Get(rId);

			// Raid results during the tutorial, after a level-reset award, or from another cour
			// are dropped and the chain continues.
			if (isTutorial || this.isCourResult || rd.phaseData.cour_id != GameManager.GameCour)
			{
				GameManager.LastReceiveRaidAwardItemList.Clear();
				yield return StartCoroutine(UpdateUserReceiveBonus(isOpening, isTutorial));
			}
			else if (rIsWin)
			{
				// A won raid hands over to the raid result content; this chain handles no further
				// items, and the raid list is left as is.
				QuestManager.IsPause = false;
				var delivery = new ResultRaidMissionContentDelivery(rId);
				ContentManager.ReqChangeContentFromClass(typeof(ResultRaidMissionContent), delivery, null);
			}
			else
			{
				// Inside the menu, the menu's animation is waited for and the menu is closed
				// around the event, then reopened. On opening, the content is hidden after the
				// event instead.
				if (!isOpening)
				{
					while (!homeMenu.IsMoveEnd())
					{
						yield return null;
					}
					homeMenu.EndMenu();
				}
				yield return StartCoroutine(PlayHomeBonusEvent(EventDefinition.RAID_LOSE));
				Debug.PrintA("_______Raid E");
				GameManager.LastReceiveRaidAwardItemList.Clear();
				if (isOpening)
				{
					this.LocalVisible = false;
				}
				else
				{
					homeMenu.StartMenu();
				}
				yield return StartCoroutine(UpdateUserReceiveBonus(isOpening, isTutorial));
			}
		}
		else if ((GlobalDefinition.DEBUG && debugRankingResult) || ( GameManager.LastReceiveTermRankingAwardItemList != null && GameManager.LastReceiveTermRankingAwardItemList.Count > 0) )
		{
			int rankingId = 0;
			// Debug-only choice of the term ranking with the latest end time that has already
			// passed. Example: rankings ending on days 1, 3 and 7 with now on day 5 give the day-3
			// ranking, because day 7 is skipped and day 3 replaces day 1.
			if (GlobalDefinition.DEBUG && debugRankingResult)
			{
				var array = Database<TermRankingDatabase, TermRankingData>.AllDataToArray;
				var refServerTime = GameManager.ServerTime;
				foreach (var d in array )
				{
					if ( GameManager.ServerTime < d.endAt )
					{
						continue;
					}
					if ( rankingId == 0 || refServerTime < d.endAt )
					{
						rankingId = d.id;
						refServerTime = d.endAt;
					}
				}
			}
			else
			{
				rankingId = GameManager.LastReceiveTermRankingAwardItemList[0].term_ranking_id;
			}
			// クール跨いだ春夏秋冬の報酬が発生しているのを防ぐ
			if (isTutorial || this.isCourResult || Database<PhaseDatabase, PhaseData>.Get(Database<TermRankingDatabase, TermRankingData>.Get(rankingId).phase_id).cour_id != GameManager.GameCour)
			{
				GameManager.LastReceiveTermRankingAwardItemList = null;
				debugRankingResult = false;
				yield return StartCoroutine(UpdateUserReceiveBonus(isOpening, isTutorial));
			}
			else
			{
				if (!isOpening)
				{
					while (!homeMenu.IsMoveEnd())
					{
						yield return null;
					}
					homeMenu.EndMenu();
				}
				yield return StartCoroutine(PlayHomeBonusEvent(EventDefinition.TURN_RANKING_AWARD));
				Debug.PrintA("_______Ranking E");
				GameManager.LastReceiveTermRankingAwardItemList = null;
				if (isOpening)
				{
					this.LocalVisible = false;
				}
				else
				{
					homeMenu.StartMenu();
				}
				yield return StartCoroutine(UpdateUserReceiveBonus(isOpening, isTutorial));
			}
		}
		else if ((GlobalDefinition.DEBUG && debugLvReset) || GameManager.LastReceiveLvResetAwardItemList != null)
		{
			// The level-reset list is only null-checked, so an empty list still plays the event.
			if (isTutorial)
			{
				GameManager.LastReceiveLvResetAwardItemList = null;
				yield return StartCoroutine(UpdateUserReceiveBonus(isOpening, isTutorial));
			}
			else
			{
				if (!isOpening)
				{
					while (!homeMenu.IsMoveEnd())
					{
						yield return null;
					}
					homeMenu.EndMenu();
				}
				yield return StartCoroutine(PlayHomeBonusEvent(EventDefinition.LV_RESET_AWARD));
				Debug.PrintA("_______LvReset E");
				if (GameManager.LastReceiveLvResetAwardItemList != null)
				{
					GameManager.LastReceiveLvResetAwardItemList = null;
				}
				if (isOpening)
				{
					this.LocalVisible = false;
				}
				else
				{
					homeMenu.StartMenu();
				}
				yield return StartCoroutine(UpdateUserReceiveBonus(isOpening, isTutorial));
				// Set only after the recursive chain returns, so it affects raid and ranking
				// results in later chains, not the ones handled inside this recursion.
				this.isCourResult = true;
				debugLvReset = false;
			}
		}
		else if ((GlobalDefinition.DEBUG && debugClassAward) || (GameManager.LastReceiveClassAwardItemList != null && GameManager.LastReceiveClassAwardItemList.Count > 0))
		{
			if (isTutorial)
			{
				GameManager.LastReceiveClassAwardItemList = null;
				GameManager.LastReceiveAllResult = null;
				GameManager.LastReceiveClassId = SchoolClass.Class12;
				GameManager.ReceiveClassIdFlag = false;
				GameManager.SelectMaxClassFlag = false;
				yield return StartCoroutine(UpdateUserReceiveBonus(isOpening, isTutorial));
			}
			else
			{
				// On opening, the chain parks in WaitMainEvent until another component changes the
				// state.
				if (isOpening)
				{
					receiveBonusState = ReceiveBonusState.WaitMainEvent;
					while (receiveBonusState == ReceiveBonusState.WaitMainEvent) {
						yield return null;
					}
				}
				else
				{
					while (!homeMenu.IsMoveEnd())
					{
						yield return null;
					}
					homeMenu.EndMenu();
				}

				// All-result data, an invalid game phase, or the debug flag switch to the
				// all-result content and end this chain.
				if ((GameManager.LastReceiveAllResult != null && GameManager.LastReceiveAllResult.Count > 0) || GameManager.GamePhase == GlobalDefinition.INVALID_GAME_PHASE || (GlobalDefinition.DEBUG && debugAllResult))
				{
					QuestManager.IsPause = false;
					ContentManager.ReqChangeContentFromClass(typeof(AllResultContent));
					yield break;
				}
				if (GameManager.GamePhase > 0)
				{
					yield return StartCoroutine(PlayHomeBonusEvent(EventDefinition.CLASS_JUDGE));
				}

				long classEventId;
				// The class id is added to a base event id: the return event when the phase is 0
				// or below or the class has changed, otherwise the award event. Example: class id
				// 3 with an unchanged class plays CLASS_AWARD + 3.
				if (GameManager.GamePhase <= 0 || GameManager.LastReceiveClassId != GameManager.UserData.ReferenceValue.class_id)
				{
					classEventId = EventDefinition.CLASS_JUDGE_RETURN + (int)GameManager.UserData.ReferenceValue.class_id;
				}
				else
				{
					classEventId = EventDefinition.CLASS_AWARD + (int)GameManager.UserData.ReferenceValue.class_id;
				}
				yield return StartCoroutine(PlayHomeBonusEvent(classEventId));
				Debug.PrintA("_______ClassResult E");
				GameManager.LastReceiveClassAwardItemList = null;
				GameManager.LastReceiveAllResult = null;
				// Resets the class tracking values to the same defaults as the tutorial path
				// above.
				GameManager.LastReceiveClassId = SchoolClass.Class12;
				GameManager.ReceiveClassIdFlag = false;
				GameManager.SelectMaxClassFlag = false;
				if (isOpening)
				{
					this.LocalVisible = false;
				}
				else
				{
					homeMenu.StartMenu();
				}
				yield return StartCoroutine(UpdateUserReceiveBonus(isOpening, isTutorial));
			}
		}
		else if (GlobalDefinition.DEBUG && !String.IsNullOrEmpty(debugZeroVisitString) || zero_visit_event_id > 0)
		{
			// Reached with no server event only in debug builds, so the debug values fill the
			// zero-visit fields only there.
			if (!String.IsNullOrEmpty(debugZeroVisitString) && zero_visit_event_id == 0)
			{
				debugZeroVisit = long.Parse(debugZeroVisitString);

				zero_visit_message = "debug message";
				zero_visit_voice = "ACE_RELATIONSHIP_BESTFRIEND";
				ZeroVisitBond = 150;
				ZeroVisitNpcId = debugZeroVisitNpcId;
			}

			
			// On opening, the NPC is loaded and the chain parks until the home move-in releases
			// it. Inside the menu, the menu closes, the screen fades out, the NPC loads, a knock
			// sound plays, then after one second the screen fades back in.
			if (isOpening)
			{
				yield return StartCoroutine(LoadNPCAvatar(ZeroVisitNpcId));
				receiveBonusState = ReceiveBonusState.WaitHomeMoveIn;
				while (receiveBonusState == ReceiveBonusState.WaitHomeMoveIn)
				{
					yield return null;
				}
			}
			else
			{
				homeMenu.EndMenu();
				while (!homeMenu.IsMoveEnd())
				{
					yield return null;
				}
				yield return StartCoroutine(homeMenu.fadeOut());
				yield return StartCoroutine(LoadNPCAvatar(ZeroVisitNpcId));
				SoundUtility.PlaySE("EVENT_KNOCK");
				yield return new WaitForSeconds(1.0f);
				yield return StartCoroutine(homeMenu.fadeIn());
			}
			bool isSkip = false;
			// A tap on the mask ends the 2.5-second NPC talk wait early.
			homeMenu.OnMaskClickCallBack = () => { isSkip = true; };
			partnerAvatar[0].StopTalk();
			partnerAvatar[0].Talk(true);
			DateTime endTime = DateTime.Now.AddSeconds(2.5);
			while (!isSkip && (DateTime.Now < endTime)) { yield return null; }
			isSkip = false;
			homeMenu.OnMaskClickCallBack = null;

			// The server event id takes priority over the debug id.
			long eventId = debugZeroVisit;
			if (zero_visit_event_id > 0)
			{
				eventId = zero_visit_event_id;
			}
			yield return StartCoroutine(PlayHomeBonusEvent(eventId));

			debugZeroVisit = 0;
			debugZeroVisitString = null;
			zero_visit_event_id = 0;
			// The rest of the chain is handled with the in-menu path, because the home scene is
			// already shown at this point.
			yield return StartCoroutine(UpdateUserReceiveBonus(false, isTutorial));

			// The menu is reopened only after the recursive chain has finished.
			if (!isOpening)
			{
				homeMenu.StartMenu();
				while (!homeMenu.IsMoveEnd())
				{
					yield return null;
				}
			}
		}
		else if (GlobalDefinition.DEBUG && debugLoginBonus || (homeLoginBonus == null && receiveLoginBonusItemList != null && receiveLoginBonusItemList.Count > 0))
		{
			Debug.PrintA("_______receiveLoginBonusWait  S");
			if (isOpening)
			{
				receiveBonusState = ReceiveBonusState.WaitHomeMoveIn;
				while (receiveBonusState == ReceiveBonusState.WaitHomeMoveIn)
				{
					yield return null;
				}
			}

			Debug.PrintA("_______receiveLoginBonus  S");
			// Created hidden, made visible once it reports isStart, given the items, and destroyed
			// once it reports isEnd.
			homeLoginBonus = HomeAdditionalContentLoginBonus.Create(gameObject);
			ContentManager.AddContent(homeLoginBonus.gameObject);
			homeLoginBonus.LocalVisible = false;
			while (!homeLoginBonus.isStart)
			{
				yield return null;
			}
			homeLoginBonus.LocalVisible = true;
			homeLoginBonus.StartMenu(receiveLoginBonusItemList);
			while (!homeLoginBonus.isEnd)
			{
				yield return null;
			}
			Destroy(homeLoginBonus.gameObject);
			homeLoginBonus = null;
			Debug.PrintA("_______LoginBonus E");
			// Clearing the list stops this branch from repeating and lets RunSendUserReceiveBonus
			// request again.
			receiveLoginBonusItemList.Clear();
			yield return StartCoroutine(UpdateUserReceiveBonus(false, isTutorial));
		}
		else if (GlobalDefinition.DEBUG && debugLoginBonusCampaign || (homeLoginBonusCampaign == null && receiveLoginBonusCampaignItemList != null && receiveLoginBonusCampaignItemList.Count > 0))
		{
			Debug.PrintA("_______receiveLoginBonusWait  S");
			if (isOpening)
			{
				receiveBonusState = ReceiveBonusState.WaitHomeMoveIn;
				while (receiveBonusState == ReceiveBonusState.WaitHomeMoveIn)
				{
					yield return null;
				}
			}
			Debug.PrintA("_______receiveLoginBonus  S");

			// Same create, show, wait and destroy sequence as the login bonus screen, with the
			// campaign list.
			homeLoginBonusCampaign = HomeAdditionalContentLoginBonusCampaign.Create(gameObject);
			ContentManager.AddContent(homeLoginBonusCampaign.gameObject);
			homeLoginBonusCampaign.LocalVisible = false;
			while (!homeLoginBonusCampaign.isStart)
			{
				yield return null;
			}
			homeLoginBonusCampaign.LocalVisible = true;
			homeLoginBonusCampaign.StartMenu(receiveLoginBonusCampaignItemList);
			while (!homeLoginBonusCampaign.isEnd)
			{
				yield return null;
			}
			Destroy(homeLoginBonusCampaign.gameObject);
			homeLoginBonusCampaign = null;
			Debug.PrintA("_______LoginBonus E");
			receiveLoginBonusCampaignItemList.Clear();
			yield return StartCoroutine(UpdateUserReceiveBonus(false, isTutorial));
		}
		else
		{
			// Final branch: no results are pending, so warnings are shown and the state returns to
			// Standby.
			if (isOpening)
			{
				receiveBonusState = ReceiveBonusState.WaitHomeMoveIn;
				while (receiveBonusState == ReceiveBonusState.WaitHomeMoveIn)
				{
					yield return null;
				}
			}

			// 受け取ったアイテムの数が規定数以上の場合に警告ダイアログを表示する
			var count = GameManager.DeliveryItems.Value.Count;
			var warningCount =Database<GameConstantDatabase, GameConstantData>.Get("WARNING_INVENTORY_NUM").IntValue;
            // The box warning appears when the delivery count reaches the constant and the warning
            // is enabled; the flag is turned off so it stays off until something enables it again.
            if (count >= warningCount && GameManager.IsViewBoxWarningEnable)
            {
				GameManager.IsViewBoxWarningEnable = false;
                var dialog = ApplicationDialog<SystemDialog>.Create();
                var message = MenuUtility.GetText("C_MENU_RECEIPTBOX_MESSAGE_1", ReceiptBoxContent.InboxRecordMax);
                dialog.Setup(SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, message);
                // titleは浮いてしまうので調整
                var titleLabel = dialog.LabelTitle;
                var messageLabel = dialog.LabelMessage;
                titleLabel.SetFontWH(60, 65);
                titleLabel.RenewWH();
                messageLabel.SetFontWH(45, 50);
                messageLabel.RenewWH();
                MenuUtility.SetLocalPositionY(titleLabel.gameObject, 150);
                // Started on the GameManager singleton, so the dialog coroutine is tied to that
                // object's lifetime rather than to this content.
                yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(dialog.Show());
            }

            // パスワード未設定警告
            if (!GameManager.IsChangedPassword && GameManager.UserData.Value.level >= Database<GameConstantDatabase, GameConstantData>.Get("PASSWORD_CHANGED_DIALOG_DISP_LV").IntValue)
			{ 
                if (isOpening)
                {
					receiveBonusState = ReceiveBonusState.WaitHomeMoveIn;
					while (receiveBonusState == ReceiveBonusState.WaitHomeMoveIn)
					{
						yield return null;
					}
                }

                var passwordWarningDialog = ApplicationDialog<SystemDialog>.Create();
                string dialogMessageTitle = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_PASSWORD_NOT_SET_TITLE");
                string dialogMessage = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_PASSWORD_NOT_SET_MESSAGES");
                passwordWarningDialog.Setup(dialogMessageTitle, SystemDialog.ButtonType.Ok, dialogMessage);
                passwordWarningDialog.AutoDestroy = false;
                yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(passwordWarningDialog.Show());
                passwordWarningDialog.Destroy();
            }
            // Set after the check, so the warning does not show again while this stays true.
            GameManager.IsChangedPassword = true;

			if (_isOpend)
			{
				SystemBgmDatabase.Play(typeof(HomeContent));
			}
			Debug.PrintA("_______receiveBonus  E");
			// Standby releases CheckPoling's wait and allows the next bonus check.
			receiveBonusState = ReceiveBonusState.Standby;
		}


	}

	internal IEnumerator RunSendUserReceiveBonus()
	{
		if (NetworkDefinition.IsStop) {
			yield break;
		}
		// No request is sent while a result from an earlier response is still waiting to be shown,
		// so it is not overwritten before display.
		if ((receiveLoginBonusItemList != null    && receiveLoginBonusItemList.Count > 0) ||
            (GameManager.LastReceiveRaidAwardItemList != null && GameManager.LastReceiveRaidAwardItemList.Count > 0) ||
			(GameManager.LastReceiveClassAwardItemList != null && GameManager.LastReceiveClassAwardItemList.Count > 0) ||
			(GameManager.LastReceiveTermRankingAwardItemList != null && GameManager.LastReceiveTermRankingAwardItemList.Count > 0) ||
			 (GameManager.LastReceiveLvResetAwardItemList != null))
		{
			yield break;
		}
		_isConnecting = true;

		MessageUserReceiveBonus msg = new MessageUserReceiveBonus(null);
		yield return StartCoroutine(msg.RequestConnection());
		if (msg.IsSucceed)
		{
			// Kept so that a change of episode caused by this response can be detected after
			// ReflectedGame.
			int oldEpsodeId = GameManager.UserData.ReferenceValue.episode_id;
			msg.ReflectedGame();
			MessageUserReceiveBonus.MessageRecieveData recieveData = msg.RecieveData as MessageUserReceiveBonus.MessageRecieveData;
			if (!GameManager.DebugNoEvent)
			{
				receiveLoginBonusItemList = recieveData.login_bonuses;
				receiveLoginBonusCampaignItemList = recieveData.login_bonuse_campaigns;
			}

			// Any award category in the response clears the stored home-info update time, which
			// CheckPoling measures its polling interval from.
			if (recieveData.class_awards != null || recieveData.login_bonuses != null || recieveData.raid_awards != null || recieveData.term_ranking_awards != null || recieveData.cour_reset_awards != null)
			{
				GameManager.ClearLastUpdateHomeInfoTime();
			}

			// An episode change while the content is open reloads HomeContent.
			if (_isOpend && oldEpsodeId != GameManager.UserData.ReferenceValue.episode_id)
			{
				QuestManager.IsPause = false;
				ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
				yield break;
			}
		}
        _isConnecting = false;
	}

	private IEnumerator LoadAvatar(bool isFriendVisit)
	{
		Debug.PrintA("_______AvatarLoad A");
		// Resets the motion flags for both sexes before a new pose is chosen.
		for (int count = 0; count < 2; ++count)
		{
			if (this.motionTypeList[count].ContainsKey(11))
			{
				this.motionTypeList[count][11] = false;
			}
			else
			{
				this.motionTypeList[count].Add(11, false);
			}
			if (this.motionTypeList[count].ContainsKey(12))
			{
				this.motionTypeList[count][12] = false;
			}
			else
			{
				this.motionTypeList[count].Add(12, false);
			}
			if (this.motionTypeList[count].ContainsKey(13))
			{
				this.motionTypeList[count][13] = false;
			}
			else
			{
				this.motionTypeList[count].Add(13, false);
			}
		}

		//ホームシーンを読み込んだ
		var isComplete = false;

		int visitorNum = 0;
		if (visitors != null)
		{
			visitorNum = visitors.Count;
		}
		// An NPC visitor counts as exactly one visitor, whatever the visitor list holds.
		if (this.visitorNpcId != GlobalDefinition.UNKNOWN_INT)
		{
			visitorNum = 1;
		}
		int friend = -1;

		// Pose priority: a room or furnishing location pose first, then the solo home poses, then
		// the NPC visit pose, then a friend visit pose, then the single visitor pose.
		AvatarControllerType defaultPoseType = AvatarControllerType.Home_000;
		bool isLocateCameraAngle = false;
		if (GameManager.LastHouseLocate == HouseItemCategory.Room)
		{
			defaultPoseType = AvatarControllerType.Home_LookRoom;
			isLocateCameraAngle = true;
		}
		else if (GameManager.LastHouseLocate == HouseItemCategory.Furnishing)
		{
			defaultPoseType = AvatarControllerType.Home_LookFurnishing;
			isLocateCameraAngle = true;
		}
		else if (visitorNum <= 0)
		{
			// フレンド訪問してない
			defaultPoseType = AvatarControllerType.Home_004;
			// Range(0, 100) returns 0 to 99, so values 6 to 99 (94 %) pick one of enum values 5, 6
			// or 7 (Range max is exclusive), and Home_004 stays with 6 % probability.
			if (UnityEngine.Random.Range(0, 100) > 5)
			{
				defaultPoseType = (AvatarControllerType)UnityEngine.Random.Range(5, 8);
			}
		}
		else if (visitorNpcId != GlobalDefinition.UNKNOWN_INT)
		{
			// 特定NPC訪問
			defaultPoseType = AvatarControllerType.HomeVisit_004;
			this.motionTypeList[GameManager.UserData.Value.sex == Sex.Man ? 0 : 1][(int)defaultPoseType] = true;
		}
		else if (isFriendVisit)
		{
			// フレンド訪問
			defaultPoseType = (AvatarControllerType)(AvatarControllerType.HomeVisit_000 + UnityEngine.Random.Range(0, 3));
			// One of three visit poses, flagged in the motion map of the player's sex.
			this.motionTypeList[GameManager.UserData.Value.sex == Sex.Man ? 0 : 1][(int)defaultPoseType] = true;
		}
		else
		{
			int vNum = 4;
			// friend is 0 or 1 and selects a block of four poses: friend 1 gives
			// HomeVisitSingle_000 + 4. The same value is passed to CreateFriend.
			friend = UnityEngine.Random.Range(0, 2);
			defaultPoseType = (AvatarControllerType)(AvatarControllerType.HomeVisitSingle_000 + friend * vNum);
		}

		// The first load creates the avatar and makes it visible; later loads only swap its
		// controller. Both set isComplete from their callbacks.
		if (!playerAvatar.IsCreated)
		{
			playerAvatar.CreateAvatar(defaultPoseType, () =>
			{
				playerAvatar.controller.Visible = true;
				isComplete = true;
			});
		}
		else
		{
			playerAvatar.ChangeController(defaultPoseType, () =>
			{
				isComplete = true;
			});
		}

		while (isComplete == false)
		{
			yield return null;
		}
		// An extra frame after completion before the camera reads the avatar's bones.
		yield return null;

		// The current angles are kept so the camera controller can be reset from the old angle to
		// the new one.
		Vector3 temp = homeCamera.transform.localEulerAngles;
		GameObject bone = null;
		if (!isFriendVisit)
		{
			bone = Utility.SearchGameObjectInChildren(playerAvatar.gameObject, "Hips");
			homeCamera.transform.LookAt(bone.transform.position);
		}else{
			homeCamera.transform.localEulerAngles = defaultCameraAngle;
		}
		homeMenu.cameraController.Reset(homeCamera.transform.localEulerAngles, temp);
		// Location poses keep the looked-at angle and clear LastHouseLocate, so the next load uses
		// the normal pose selection.
		if (isLocateCameraAngle == false)
		{
			homeMenu.cameraController.SetAngle(defaultCameraAngle);
		}
		else
		{
			GameManager.LastHouseLocate = HouseItemCategory.NULL;
		}

		// During the tutorial, props, placement and visitors are left untouched.
		if (GameManager.InTutorial)
		{
			yield break;
		}
		// ポップコーンカップセット表示
		cupset.SetActive(!isFriendVisit && visitorNum > 0);
		// ケリスの本表示
		book.SetActive(GameManager.UserData.Value.sex == Sex.Woman && defaultPoseType == AvatarControllerType.Home_002);
		if (visitorNpcId != GlobalDefinition.UNKNOWN_INT)
		{
			playerAvatar.transform.position = playerAvatarPosWithNpc.position;
			playerAvatar.transform.rotation = playerAvatarPosWithNpc.rotation;
		}
		else if(visitorNum>0 && isFriendVisit)
		{
			playerAvatar.transform.position = playerAvatarPosWithFriend.position;
			playerAvatar.transform.rotation = playerAvatarPosWithFriend.rotation;
		}
		else
		{
			playerAvatar.transform.localPosition = Vector3.zero;
			playerAvatar.transform.rotation = Quaternion.identity;
		}

		if (this.visitorNpcId == GlobalDefinition.UNKNOWN_INT)
		{
			Camera sceneUiCamera = GetComponentInChildren<Camera>();
			Camera ownUiCamera = homeMenu.GetComponentInChildren<Camera>();
			// Reaches this loop only when there is no NPC visitor. visitorNum then comes from
			// visitors, so a null list gives zero iterations.
			for (int count = 0; count < visitorNum; ++count)
			{
				if (partnerAvatar.Length <= count || visitors.Count <= count)
				{
					Debug.PrintError("friend over :" + partnerAvatar.Length + ":" + visitors.Count +":"+count+":");
					continue;
				}
				yield return StartCoroutine(partnerAvatar[count].CreateFriend(
					visitors[count].user,
					visitors[count].bond_point,
					motionTypeList[visitors[count].user.sex == Sex.Man ? 0 : 1],
					friend,
					count+1
				));

				// A message dialog is created once per slot and reused on later loads.
				if (partnerAvatar[count].messageDialog == null)
				{
					AvatarMessageDialog dialog = null;
					yield return StartCoroutine(AvatarMessageDialog.Create(this, ownUiCamera.gameObject, (dialog_) => { dialog = dialog_; }));
					partnerAvatar[count].messageDialog = dialog;
				}

				partnerAvatar[count].messageDialog.Init(partnerAvatar[count].gameObject, homeMenu.mAtlas, AvatarMessageDialog.Type.HomeFriend, sceneUiCamera, ownUiCamera, visitors[count].user.char_name);
				if (isFriendVisit == false)
				{
					// Slot 1 gets a higher dialog offset (1.3 instead of 1.0) than the other
					// slots.
					if (count != 1)
					{
						partnerAvatar[count].messageDialog.InitHipPosition(partnerAvatar[count].GetComponentInChildren<AvatarController>(), new Vector3(0, 1.0f, 0));
					}
					else
					{
						partnerAvatar[count].messageDialog.InitHipPosition(partnerAvatar[count].GetComponentInChildren<AvatarController>(), new Vector3(0, 1.3f, 0));
					}
				}
			}
		}
		else
		{
			// The NPC always uses slot 0 and is moved to the NPC position.
			yield return StartCoroutine(partnerAvatar[0].CreateNPC(visitorNpcId, zero_visit_message, zero_visit_voice));

			partnerAvatar[0].transform.position = partnerAvatarNpcPos.position;
			partnerAvatar[0].transform.rotation = partnerAvatarNpcPos.rotation;

			if (partnerAvatar[0].messageDialog == null)
			{
				AvatarMessageDialog dialog = null;
				Camera sceneUiCamera = GetComponentInChildren<Camera>();
				Camera ownUiCamera = homeMenu.GetComponentInChildren<Camera>();
				yield return StartCoroutine(AvatarMessageDialog.Create(this, ownUiCamera.gameObject, (dialog_) => { dialog = dialog_; }));
				partnerAvatar[0].messageDialog = dialog;
				partnerAvatar[0].messageDialog.Init(partnerAvatar[0].gameObject, homeMenu.mAtlas, AvatarMessageDialog.Type.HomeFriend, sceneUiCamera, ownUiCamera, null);
			}
			partnerAvatar[0].messageDialog.InitHeadPosition(partnerAvatar[0].gameObject, new Vector3(0, 0.5f, 0));
		}

		// 余った場所の削除
		for (int count = visitorNum; count < partnerAvatar.Length; ++count)
		{
			partnerAvatar[count].DeleteModel();
		}

		Debug.PrintA("_______AvatarLoad E");

	}


	internal IEnumerator LoadNPCAvatar(int npcId)
	{
		// Stored even when the menu does not exist yet, so a later LoadAvatar still shows the NPC.
		visitorNpcId = npcId;
		if (homeMenu != null)
		{
			yield return StartCoroutine(LoadAvatar(true));
		}
	}

	internal IEnumerator FadeOut(Action OnCompleted)
	{
		yield return StartCoroutine(homeMenu.fadeOut());
		OnCompleted();
	}


	/// <summary>
	/// _isDemo stops Update from polling, and the mask collider blocks menu input until the visit
	/// flow ends.
	/// </summary>
	internal IEnumerator VisitFriend()
	{
		if (_isConnecting)
		{
			yield break;
		}

		_isDemo = true;
		homeMenu.mMaskCollider.enabled = true;
		QuestManager.IsPause = true;
		HomeAdditionalContentFriendVisitDialog acceptDialog = null;
		yield return StartCoroutine(HomeAdditionalContentFriendVisitDialog.Create(this, (content_) => {
			acceptDialog = content_;
		}));

		friendBonusContent = acceptDialog.gameObject;
		acceptDialog.init( waiting_visitor_id, waiting_visitors, recover_act);
		ContentManager.AddContent(acceptDialog.gameObject);
		yield return StartCoroutine(acceptDialog.RunInit());

		QuestManager.IsPause = false;
		// Cancelling undoes the dialog setup and leaves the waiting visitor and home info
		// unchanged.
		if (acceptDialog.isCancel)
		{
			ContentManager.RemoveContent(acceptDialog.gameObject);
			Destroy(acceptDialog.gameObject);
			friendBonusContent = null;
			homeMenu.mMaskCollider.enabled = false;
			_isDemo = false;
			yield break;
		}
		// Replaced through the property, so the cap of three applies.
		visitors = acceptDialog.result.visitors;
		bool isAccept = acceptDialog.isAccept;
		int afterAct = GameManager.UserData.ReferenceValue.ActionPoint;
		// The action points before the visit are derived from the recovery amount. Example: 50 AP
		// now with 10 recovered gives 40 before, so the rest popup below shows only when some AP
		// was recovered.
		int beforeAct = afterAct - acceptDialog.result.visitor_action_point;
		List<HomeAdditionalContentFriendBonus.ItemData> receiveFriendBonusItemList = null;
		if (isAccept)
		{
			// Reward list order: class points, then experience, then each delivered item with its
			// count and, for system items, their amount.
			receiveFriendBonusItemList = new List<HomeAdditionalContentFriendBonus.ItemData>();
			if (acceptDialog.result.visitor_class_point > 0)
			{
				HomeAdditionalContentFriendBonus.ItemData item = new HomeAdditionalContentFriendBonus.ItemData();
				item.cp = acceptDialog.result.visitor_class_point;
				item.quantity = 1;
				receiveFriendBonusItemList.Add(item);
			}
			if (acceptDialog.result.visitor_exp > 0)
			{
				HomeAdditionalContentFriendBonus.ItemData item = new HomeAdditionalContentFriendBonus.ItemData();
				item.exp = acceptDialog.result.visitor_exp;
				item.quantity = 1;
				receiveFriendBonusItemList.Add(item);
			}

			if (acceptDialog.result.visitor_items != null)
			{
				foreach (DeliveryItemData temp in acceptDialog.result.visitor_items)
				{
					HomeAdditionalContentFriendBonus.ItemData itemData = new HomeAdditionalContentFriendBonus.ItemData();
					itemData.item_id = temp.ownedCommonData.ItemData.id;
					itemData.quantity = temp.ownedCommonData.Count;
					if (temp.user_system_item != null)
					{
						itemData.amount = (int)temp.user_system_item.amount;
					}
					receiveFriendBonusItemList.Add(itemData);
				}
			}
		}
		ContentManager.RemoveContent(acceptDialog.gameObject);
		Destroy(acceptDialog.gameObject);
		friendBonusContent = null;

		if (isAccept)
		{
			// フェードアウトしてからホームモデルの再取得
			yield return StartCoroutine(homeMenu.fadeOut());
			yield return StartCoroutine(LoadAvatar(true));

			// フェードイン
			yield return StartCoroutine(homeMenu.fadeIn());

			bool isSkip = false;
			homeMenu.OnMaskClickCallBack = () => { isSkip = true; };

			UserProfileSetDataVisitor selectedVisitor = null;

			// Each visitor greets for one second, skippable by tapping the mask. selectedVisitor
			// ends as the last visitor, whose name the bonus screen shows.
			if (visitors != null)
			{
				int count = 0;
				while (count < visitors.Count)
				{
					selectedVisitor = visitors[count];
					partnerAvatar[count].StopTalk();
					partnerAvatar[count].Talk(true);
					DateTime endTime = DateTime.Now.AddSeconds(1);
					while (!isSkip && (DateTime.Now < endTime)) { yield return null; }
					isSkip = false;
					++count;
				}
			}

			DateTime messageEndTime = DateTime.Now.AddSeconds(2.5);
			while (!isSkip && (DateTime.Now < messageEndTime)) { yield return null; }
			isSkip = false;

			bool isMessage = false;
			{
				int count = 0;
				while (visitors != null && count < visitors.Count)
				{
					partnerAvatar[count].messageDialog.StopShow();
					var offsetTime = new UnixTimeForServer(GameManager.ServerTime.AddSeconds(-Database<GameConstantDatabase, GameConstantData>.Get("VISITOR_MESSAGE_TIME").IntValue));
					// A message is shown only for a like or companion time newer than
					// VISITOR_MESSAGE_TIME seconds ago, and the newer of the two selects the text.
					// Range(1, 4) picks suffix 1, 2 or 3.
					if (offsetTime < visitors[count].liked_at || offsetTime < visitors[count].companied_at)
					{
						if (visitors[count].liked_at < visitors[count].companied_at)
						{
							// ミッション着手時間を表示
							partnerAvatar[count].messageDialog.ShowDialoge(MenuUtility.GetText("C_MENU_HOME_FRIEND_BONUS_MISSION_MESSAGE_" + UnityEngine.Random.Range(1, 4)), 3.0f);
						}
						else
						{
							// いいねを表示
							partnerAvatar[count].messageDialog.ShowDialoge(MenuUtility.GetText("C_MENU_HOME_FRIEND_BONUS_LIKE_MESSAGE_" + UnityEngine.Random.Range(1, 4)), 3.0f);
						}
						isMessage = true;
					}
					++count;
				}
			}
			if (isMessage)
			{
				DateTime endTime = DateTime.Now.AddSeconds(3);
				while (!isSkip && (DateTime.Now < endTime)) { yield return null; }
				isSkip = false;
			}

			homeMenu.OnMaskClickCallBack = null;

			HomeAdditionalContentFriendBonus content = null;
			yield return StartCoroutine(HomeAdditionalContentFriendBonus.Create(this, (content_) => {
				content = content_;
			}));
			friendBonusContent = content.gameObject;
			// With no visitors, init is skipped and the bonus screen runs uninitialised.
			if (selectedVisitor != null)
			{
				content.init( receiveFriendBonusItemList, selectedVisitor.user.char_name , visitors.Count );
			}
			ContentManager.AddContent(content.gameObject);
			yield return StartCoroutine(content.RunInit());
			ContentManager.RemoveContent(content.gameObject);
			Destroy(content.gameObject);
			friendBonusContent = null;
		}
		else
		{
			// フレンド未表示の場合フェード不要
			if (partnerAvatar[0].IsCreated)
			{
				// フェードアウトしてからホームモデルの再取得
				yield return StartCoroutine(homeMenu.fadeOut());
				yield return StartCoroutine(LoadAvatar(true));

				// フェードイン
				yield return StartCoroutine(homeMenu.fadeIn());

			}
			if (beforeAct < afterAct)
			{
				HomeAdditionalContentFriendRest content = null;
				yield return StartCoroutine(HomeAdditionalContentFriendRest.Create(this, (content_) => {
					content = content_;
				}));
				friendBonusContent = content.gameObject;
				content.init(beforeAct, afterAct);
				ContentManager.AddContent(content.gameObject);
				yield return StartCoroutine(content.RunInit());
				ContentManager.RemoveContent(content.gameObject);
				Destroy(content.gameObject);
				friendBonusContent = null;
			}
		}
		homeMenu.mMaskCollider.enabled = false;
		_isDemo = false;

		// Cleared before the refresh, so IsWaitingVisitor reports false until the server reports a
		// new visitor.
		waiting_visitor_id = 0;
		yield return StartCoroutine(UpdateHomeGetHomeInfo());
	}

	internal IEnumerator PlayHomeBonusEvent(long eventId)
	{
		// Plays the event with empty info text and URL.
		yield return StartCoroutine(PlayHomeBonusEvent(eventId, string.Empty, string.Empty));
	}

	internal IEnumerator PlayHomeBonusEvent(long eventId, string infoText, string infoUrl)
	{
		// The flag is set only while the event plays and is cleared once AdventureManager stops
		// playing.
		AdventureManager.instance.android_unsupported = true;
		AdventureManager.PlayEvent(new EventResultData(eventId, infoText, infoUrl, null), null);
		while (AdventureManager.IsPlaying)
		{
			yield return null;
		}
		AdventureManager.instance.android_unsupported = false;
	}

	private HomeContentDelivery contentDelivery = null;
	internal List<GachaInfo> gachaInfos;
	internal List<ActiveGacha> activeGachas;
	internal int shopSaleItemCount = 0;
	private IEnumerator RunGetUserGachaInfo()
	{
		// Cleared first, so after a failed request both lists stay null;
		// MenuMessage.ErrorAction.Cont lets the flow continue past an error.
		gachaInfos = null;
		activeGachas = null;
		MessageGachaGetGachaInfo msg = new MessageGachaGetGachaInfo(null);
		msg.isForce = true; //  これを入れるまで、取れなかった
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));

		if (msg.IsSucceed)
		{
			gachaInfos = msg.GetRecieveData().gacha_infos;
			activeGachas = msg.GetRecieveData().active_gachas;
		}
	} 

	internal void setSaveDataSaleIconTouch()
	{
		// Stores today's day number from server time and writes the save file, so the sale icon
		// counts as touched for the rest of that day.
		int day = DataTimeToTotalDay(GameManager.ServerTime);
		SaveData saveData = SaveDataManager.Instance;
		saveData.homeTouchSaleIconDay = day;
		saveData.UpdateOptions();
		SaveDataManager.Instance = saveData;
		SaveDataManager.SaveToFile();
	}

	internal bool getSaveDataSaleIconTouchToday()
	{
		int day = DataTimeToTotalDay(GameManager.ServerTime);
		SaveData saveData = SaveDataManager.Instance;
		return day == saveData.homeTouchSaleIconDay;
	}

	private int DataTimeToTotalDay(DateTime dateTime)
	{
		// DayOfYear is at most 366, below 400, so distinct dates give distinct numbers in date
		// order: day-of-year 32 in year Y gives Y × 400 + 32. No day-boundary shift is applied.
		int day = dateTime.DayOfYear + (dateTime.Year * 400);
		return day;

	}
}
