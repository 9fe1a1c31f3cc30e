/*
 * Runs the member-selection step shared by quest screens (MissionSelectContent) and raid screens
 * (RaidContent). It casts `this` to one of those two types to choose text keys, request types and
 * sub-scene objects. It fetches the friend, team and guest candidate lists and checks whether the
 * player may start: box capacity, action points, ability cost, job-restricted equipment and chosen
 * members. RunChangeSubScene stores the target in nextScene and hands off to the subclass's own
 * sub-scene change. GotoNextScene then reads that stored target, either requesting a plain content
 * change or opening a begin-transaction request, building a MissionStartRecieveData and waiting
 * for battle preload. Coroutines return nothing, so results go out through isGotoBattle,
 * isSuccessMessageMissionGetCandidate and isSuccessTransNextScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameDataEnum;

/// <summary>クエストおよびレイドメンバーセレクト汎用化コンテンツ.</summary>
internal class MenuContentMemberSelectBase : MenuContentBase
{
	// 遷移先.
	internal enum NextScene
	{
		/// <summary>
		/// Values count up from 0. GotoNextScene has a named branch for every member except Battle
		/// and Max, so both of those fall through to the battle start path.
		/// </summary>
		Home = 0,
		Battle,
		Shop,
		QuestJournal,
		Setting,
		Gacha,
		Composition,

		Max
	}

	/// <summary>
	/// Written by RunChangeSubScene before the subclass transition runs and read later by
	/// GotoNextScene, so the two must be called in that order.
	/// </summary>
	private MenuContentMemberSelectBase.NextScene nextScene = MenuContentMemberSelectBase.NextScene.Home;
	/// <summary>
	/// Passed on only for the Gacha and Composition targets; every other target ignores it and
	/// builds its own delivery or passes null.
	/// </summary>
	private object nextSceneDelively = null;

	/// <summary>
	/// These stay null until SetCandidatesList gets non-null data, and a null payload leaves the
	/// previous lists in place.
	/// </summary>
	internal List<MissionGuestData> listFriend = null;
	internal List<MissionGuestData> listTeam = null;
	internal List<MissionGuestData> listGuest = null;
	/// <summary>
	/// Rewritten on every RunMessageMissionGetCandidates run, because a coroutine cannot return the
	/// request result directly.
	/// </summary>
	internal bool isSuccessMessageMissionGetCandidate = false;
	/// <summary>
	/// Kept in a field while the recovery dialog is open, so OnFinalize can delete it if the
	/// content is torn down mid-dialog.
	/// </summary>
	private ActRecoveryDialogAdditionalContent actionRecoveryDialog = null;
	/// <summary>
	/// Output of RunCheckGotoBattle: reset to false at its start and set to true only on a passing
	/// path.
	/// </summary>
	internal bool isGotoBattle = false;
	/// <summary>
	/// Set to true only on the GotoNextScene paths that issue a content change request; it stays
	/// false when a battle start request fails.
	/// </summary>
	internal bool isSuccessTransNextScene = false;
	/// <summary>
	/// When true, IsSelectStageActPointEnough reports a shortage whatever the real balance, so the
	/// recovery dialog always opens.
	/// </summary>
	internal bool debugActionPointDialogCheck = false;

	public MenuContentMemberSelectBase()
	{
	}

	// 詳細情報表示ボタン表示フラグ.
	public static bool IsDispMemberSelectDialog = true;

	// 絆詳細情報　表示ボタン表示フラグ.
	public static bool IsDispBondMemberSelectDialog = true;

	/// <summary>初期化.</summary>
	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);
	}

	/// <summary>終了処理.</summary>
	public override void OnFinalize()
	{
		// Covers finalization while RunCheckGotoBattle is still waiting on the dialog; nulling the
		// field makes a repeat call do nothing.
		if (this.actionRecoveryDialog != null)
		{
			MenuUtility.ActRecoveryDialogDelete(this.actionRecoveryDialog);
			this.actionRecoveryDialog = null;
		}

		base.OnFinalize();
	}

	/// <summary>このコンテンツからの戻り時の遷移処理.</summary>
	public override void OnResume(object delivery)
	{
		base.OnResume(delivery);
	}

	/// <summary>サブシーン移動.</summary>
	internal virtual IEnumerator RunChangeSubScene(MenuContentMemberSelectBase.NextScene nextScene)
	{
		// Forwards a null delivery, so Gacha or Composition reached through this overload receive
		// null.
		yield return base.StartCoroutine(this.RunChangeSubScene(nextScene, null));
	}

	/// <summary>サブシーン移動.</summary>
	internal virtual IEnumerator RunChangeSubScene(MenuContentMemberSelectBase.NextScene nextScene, object nextSceneDelively)
	{
		// The `as` casts give null for other types; if `this` is neither subclass, only the two
		// fields are stored and no transition runs.
		MissionSelectContent contentMissionSelect = this as MissionSelectContent;
		RaidContent contentRaid = this as RaidContent;
		this.nextScene = nextScene;
		this.nextSceneDelively = nextSceneDelively;
		if (contentMissionSelect != null)
		{
			// Hands off to the subclass with its SubScene.Max; what that change does is decided by
			// the subclass's own RunChangeSubScene.
			yield return base.StartCoroutine(contentMissionSelect.RunChangeSubScene(MissionSelectContent.SubScene.Max));
		}
		else if (contentRaid != null)
		{
			yield return base.StartCoroutine(contentRaid.RunChangeSubScene(RaidContent.SubScene.Max));
		}

		yield break;
	}

	/// <summary>MemberSelectIndがとっているContentMissionSelectからフレンドサブシーンを返します</summary>
	/// <returns>フレンドサブシーン</returns>
	private MissionSelectContentSubFriend GetSubSceneFriend()
	{
		// Returns null when `this` is neither subclass; OnRightMenuButtonGo reads .memberSelect
		// from the result directly, so it relies on one of the two.
		MissionSelectContentSubFriend subSceneFriend = null;
		MissionSelectContent contentMissionSelect = this as MissionSelectContent;
		RaidContent contentRaid = this as RaidContent;
		if (contentMissionSelect != null)
		{
			subSceneFriend = contentMissionSelect.subFriend;
		}
		else if (contentRaid != null)
		{
			subSceneFriend = contentRaid.subFriend;
		}
		return subSceneFriend;
	}

	/// <summary>ミッションに参加可能なキャラクターのリストを取得.</summary>
	internal IEnumerator RunMessageMissionGetCandidates()
	{
		// Only the MenuMessage.Run callback changes this from Non, and any value other than
		// Success is treated as failure.
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		MessageMissionGetCandidates msg = new MessageMissionGetCandidates(null);
		msg.isBackground = true;

		// On failure the error action is Home, unlike the battle start requests in GotoNextScene,
		// which use Cont.
		yield return base.StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Home, null, null, MenuUtility.GetText("C_MENU_MISSIONSELECT_FAILURE_GET_CANDIDATES"), delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
		{
			msgAfterAction = _afterAction;
		}));

		// 取れたリストを保存.
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			// If the cast yields null, SetCandidatesList leaves the lists untouched, yet the
			// success flag below still becomes true.
			MessageMissionGetCandidates.MessageRecieveData recieve = msg.recieveData as MessageMissionGetCandidates.MessageRecieveData;
			this.SetCandidatesList(recieve);
			this.isSuccessMessageMissionGetCandidate = true;
		}
		else
		{
			this.isSuccessMessageMissionGetCandidate = false;
		}

		yield break;
	}

	/// <summary>受信データからメンバー候補リストを作る</summary>
	/// <param name="recieve">受信データ</param>
	internal void SetCandidatesList(MessageMissionGetCandidates.MessageRecieveData recieve)
	{
		if (recieve != null)
		{
			// Friend uses the one-argument overload, team passes true and guest passes false to
			// ChangeList.
			this.listFriend = MessageMissionGetCandidates.ChangeList(recieve.friend);
			this.listTeam = MessageMissionGetCandidates.ChangeList(recieve.team, true);
			this.listGuest = MessageMissionGetCandidates.ChangeList(recieve.guest, false);
		}

		return;
	}

	/// <summary>受信データからメンバー候補リストを作る</summary>
	/// <param name="recieve">受信データ</param>
	internal void SetCandidatesList(MessageRaidGetStatusGetCandidates.MessageRecieveData recieve)
	{
		if (recieve != null)
		{
			// The raid status payload carries the same friend/team/guest fields and is converted
			// with the same ChangeList calls as the quest payload.
			this.listFriend = MessageMissionGetCandidates.ChangeList(recieve.friend);
			this.listTeam = MessageMissionGetCandidates.ChangeList(recieve.team, true);
			this.listGuest = MessageMissionGetCandidates.ChangeList(recieve.guest, false);
		}

		return;
	}

	/// <summary>バトル遷移チェック.</summary>
	internal IEnumerator RunCheckGotoBattle(int needActionPoint)
	{
		// Checks run in a fixed order: box capacity, then need above MaxActionPoint, then current
		// ActionPoint below the need. For example, with MaxActionPoint 50 and a need of 60 only a
		// message appears; with a need of 10 and 5 held the recovery dialog opens.
		_Log._PP("MenuContentMemberSelectBase.RunCheckGotoBattle() needActionPoint:" + needActionPoint);

		// The shop branches below leave with yield break before RetControl; each shop return
		// handler runs its own SetControl(false)/RetControl pair.
		this.SetControl(false);
		this.isGotoBattle = false;

		// まずはボックス情報をチェック.
		bool isBoxError = false;
		// Only the text keys differ between raid and quest; the box check itself is the same.
		RaidContent contentRaid = this as RaidContent;
		string strKeyItemBox = null;
		string strKeyAbilityBox = null;
		if (contentRaid != null)
		{
			strKeyItemBox = "C_MENU_CAN_NOT_ACTION_RAID_ITEMBOX";
			strKeyAbilityBox = "C_MENU_CAN_NOT_ACTION_RAID_ABILITYBOX";
		}
		else
		{
			strKeyItemBox = "C_MENU_CAN_NOT_ACTION_MISSION_ITEMBOX";
			strKeyAbilityBox = "C_MENU_CAN_NOT_ACTION_MISSION_ABILITYBOX";
		}

		// RunCheckBoxOver reports through the callback. On error every action point check is
		// skipped and isGotoBattle stays false.
		yield return base.StartCoroutine(this.RunCheckBoxOver(
			strKeyItemBox, strKeyAbilityBox,
			delegate (bool _isError)
			{
				isBoxError = _isError;
			}
		));

		if (!isBoxError)
		{
			// リーダー選択時にStage所持ActionPoint最大値を越えていないかチェック.
			if (this.IsSelectStageMaxActPointOver(needActionPoint))
			{
				// Tested before the shortage check. When the need exceeds MaxActionPoint, only
				// this message is shown and no recovery is offered.
				string text = MenuUtility.GetText("C_MENU_MISSIONSELECT_ACTOVER_MISSION_SELECT_MESSAGE");
				MenuSimpleDialog dialog = MenuSimpleDialog.Create(text);
				yield return base.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
			}
			// リーダー選択時にStage必要ActionPoint以上の所持ActionPointが無いかチェック.
			else if (!this.IsSelectStageActPointEnough(needActionPoint))
			{
				// Stays None unless the dialog sets its result; None or any unlisted result leaves
				// isGotoBattle false.
				ActRecoveryDialogAdditionalContent.Result result = ActRecoveryDialogAdditionalContent.Result.None;

				// 回復ダイアログ.
				this.actionRecoveryDialog = MenuUtility.ActRecoveryDialogCreate(base.gameObject);
				// The dialog is given the required amount before it starts.
				this.actionRecoveryDialog.needActionPoint = needActionPoint;

				// Waits frame by frame, first for the dialog to start and then for it to end;
				// yield return 0 resumes on the next frame.
				while (!this.actionRecoveryDialog.isStart)
				{
					yield return 0;
				}

				while (!this.actionRecoveryDialog.IsEnd())
				{
					yield return 0;
				}
				
				// 戻ってきたら結果を取得.
				result = this.actionRecoveryDialog.result;
				MenuUtility.ActRecoveryDialogDelete(this.actionRecoveryDialog);
				this.actionRecoveryDialog = null;

				// クリスタルショップ.
				if (result == ActRecoveryDialogAdditionalContent.Result.TransCrystalShop)
				{
					// クリスタルショップへ遷移.
					yield return base.StartCoroutine(this.RunGotoCrystalShopContent());
					yield break;
				}
				// 消耗品ショップ.　ハートもこっち
				else if (result == ActRecoveryDialogAdditionalContent.Result.TransItemShop)
				{
					// 消耗品ショップへ遷移.
					yield return base.StartCoroutine(this.RunGotoConsumeShopContent());
					yield break;
				}
				// 回復して戻ってきた場合はOK.
				else if (result == ActRecoveryDialogAdditionalContent.Result.RecoverAction)
				{
					// Both checks run again against the values after recovery. For example, with a
					// need of 10, a max of 50 and a recovered balance of 30, the result is true.
					this.isGotoBattle = (!this.IsSelectStageMaxActPointOver(needActionPoint) && this.IsSelectStageActPointEnough(needActionPoint));
				}
			}
			else
			{
				this.isGotoBattle = true;
			}
		}

		this.RetControl();
	}

	/// <summary>クエスト遷移時のアクションポイント最大値のチェック.</summary>
	/// <returns>falseで問題なしtrueで問題あり</returns>
	private bool IsSelectStageMaxActPointOver(int needActionPoint)
	{
		// スタート時にActionPoint所持数を越えていないかチェック.
		int maxHaveStageActionPoint = GameManager.UserData.ReferenceValue.MaxActionPoint;
		// Only strictly greater counts as over: a max of 50 with a need of 50 returns false.
		if (maxHaveStageActionPoint < needActionPoint)
		{
			return true;
		}

		return false;
	}

	/// <summary>クエスト遷移時のアクションポイントのチェック.</summary>
	/// <returns>falseで問題なしtrueで問題あり</returns>
	private bool IsSelectStageActPointEnough(int needActionPoint)
	{
		// Returns true when the balance covers the need, so the caller negates it to detect a
		// shortage.
		_Log._Warning("MenuContentMemberSelectBase.IsSelectStageActPointEnough() S needActionPoint:" + needActionPoint);
		if (this.debugActionPointDialogCheck)
		{
			// デバッグのため必ず回復ダイアログを表示.
			return false;
		}

		// スタート時に足りているかチェック.
		int nowHaveStageActionPoint = GameManager.UserData.ReferenceValue.ActionPoint;
		// Equality is enough: holding 10 with a need of 10 returns true.
		if (nowHaveStageActionPoint >= needActionPoint)
		{
			return true;
		}

		return false;
	}

	/// <summary>クリスタルショップコンテンツ遷移処理</summary>
	private IEnumerator RunGotoCrystalShopContent()
	{
		// With no current content there is nothing to return to, so the method logs and does
		// nothing.
		if (ContentManager.NowContent == null)
		{
			// プレハブシーンだった場合
			Debug.Log("Please Use Prefab Content.");
			yield break;
		}

		// クエスト選択コンテンツを後ろに表示.
		yield return base.StartCoroutine(this.RunChangeContentDispOut());
		// Waits one frame after the display-out before pushing the shop.
		yield return 0;

		// Tells the shop whether the action point shortage came from a quest or from a raid.
		PurchasePathType pathType = PurchasePathType.MissionSelectShortageAct;
		if (this as RaidContent != null)
		{
			pathType = PurchasePathType.RaidShortageAct;
		}

		// NowContent goes in as the return target. The callback restarts
		// RunReturnCrystalShopContent on this component with the shop's success flag.
		ShopContentDelivery contentDelivery = new ShopContentDelivery(
			ShopContent.SubScene.ShopCrystal, pathType, false, RightMenu.BackType.Prev,
			ContentManager.NowContent, delegate (bool success)
				{
					base.StartCoroutine(this.RunReturnCrystalShopContent(success));
				}
			);
		// The shop is pushed rather than swapped in, so this content stays underneath to return
		// to.
		ContentManager.ReqPushContentFromClass(typeof(ShopContent), contentDelivery, null);
		yield return 0;
	}

	/// <summary>回復ダイアログからタップショップコンテンツ遷移処理</summary>
	private IEnumerator RunGotoConsumeShopContent()
	{
		// Same flow as RunGotoCrystalShopContent, but it opens the ShopConsume sub-scene and
		// returns through RunReturnConsumeShopContent.
		if (ContentManager.NowContent == null)
		{
			// プレハブシーンだった場合
			Debug.Log("Please Use Prefab Content.");
			yield break;
		}

		// クエスト選択コンテンツを後ろに表示.
		yield return base.StartCoroutine(this.RunChangeContentDispOut());
		yield return 0;

		PurchasePathType pathType = PurchasePathType.MissionSelectShortageAct;
		if (this as RaidContent != null)
		{
			pathType = PurchasePathType.RaidShortageAct;
		}

		ShopContentDelivery contentDelivery = new ShopContentDelivery(
			ShopContent.SubScene.ShopConsume, pathType, false, RightMenu.BackType.Prev,
			ContentManager.NowContent, delegate (bool success)
				{
					base.StartCoroutine(this.RunReturnConsumeShopContent(success));
				}
			);
		ContentManager.ReqPushContentFromClass(typeof(ShopContent), contentDelivery, null);
		yield return 0;
	}

	/// <summary>クリスタルショップから戻ってきたときの処理</summary>
	private IEnumerator RunReturnCrystalShopContent(bool success)
	{
		// The success flag is only logged; the display is restored whether or not the purchase
		// succeeded.
		_Log._Warning("MenuContentMemberSelectBase.RunReturnCrystalShopContent() S success:" + success);
		this.SetControl(false);

		// クエスト表示に戻る.
		yield return base.StartCoroutine(this.RunChangeContentDispIn());

		this.RetControl();
		_Log._Warning("MenuContentMemberSelectBase.RunReturnCrystalShopContent() E");
	}

	/// <summary>タップショップから戻ってきたときの処理</summary>
	private IEnumerator RunReturnConsumeShopContent(bool success)
	{
		// Same restore as the crystal shop return, only with different logging.
		_Log._Warning("MenuContentMemberSelectBase.RunReturnConsumeShopContent() S success:" + success);
		this.SetControl(false);

		// クエスト表示に戻る.
		yield return base.StartCoroutine(this.RunChangeContentDispIn());

		this.RetControl();
		_Log._Warning("MenuContentMemberSelectBase.RunReturnConsumeShopContent() E");
	}

	// 次のシーンへ.
	internal IEnumerator GotoNextScene()
	{
		// Each non-battle target sets the success flag, requests its content change and leaves at
		// once. Only the Battle target (or Max) reaches the battle start code.
		_Log._Warning("MenuContentMemberSelectBase.GotoNextScene() S");

		MissionSelectContent contentMissionSelect = this as MissionSelectContent;
		RaidContent contentRaid = this as RaidContent;

		this.isSuccessTransNextScene = false;


		// ホーム.
		if (this.nextScene == MenuContentMemberSelectBase.NextScene.Home)
		{
			this.isSuccessTransNextScene = true;
			ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
			yield break;
		}
		// クエストジャーナル.
		else if (this.nextScene == MenuContentMemberSelectBase.NextScene.QuestJournal)
		{
			this.isSuccessTransNextScene = true;
			ContentManager.ReqChangeContentFromClass(typeof(QuestJournalContent), null, null);
			yield break;
		}
		// 設定.
		else if (this.nextScene == MenuContentMemberSelectBase.NextScene.Setting)
		{
			this.isSuccessTransNextScene = true;
			// Settings gets a delivery built for entry from outside the home content.
			SettingContentDelivery delivery = SettingContentDelivery.CreateFromNotHomeContent();
			ContentManager.ReqChangeContentFromClass(typeof(SettingContent), delivery, null);
			yield break;
		}
		// ガチャ.
		else if (this.nextScene == MenuContentMemberSelectBase.NextScene.Gacha)
		{
			this.isSuccessTransNextScene = true;
			ContentManager.ReqChangeContentFromClass(typeof(GachaContent), this.nextSceneDelively, null);
			yield break;
		}
		// 販売.
		else if (this.nextScene == MenuContentMemberSelectBase.NextScene.Shop)
		{
			this.isSuccessTransNextScene = true;
			// Opens ShopSymbolAgito with no return content or callback, unlike the shortage-driven
			// shop pushes, and replaces this content.
			ShopContentDelivery contentDelivery = new ShopContentDelivery(
				ShopContent.SubScene.ShopSymbolAgito, PurchasePathType.Shop, false,
				RightMenu.BackType.Prev, null, null
			);
			ContentManager.ReqChangeContentFromClass(typeof(ShopContent), contentDelivery, null);
			yield break;
		}
		// 合成.
		else if (this.nextScene == MenuContentMemberSelectBase.NextScene.Composition)
		{
			this.isSuccessTransNextScene = true;
			ContentManager.ReqChangeContentFromClass(typeof(ItemSynthContent), this.nextSceneDelively, null);
			yield break;
		}

		// Battle
		if (contentMissionSelect != null)
		{
			// クエストで、前にクリアするべきイベントミッションがあったらそれを起こす(ストーリー用).
			MissionData eventMissionData = Database<MissionDatabase, MissionData>.Get(contentMissionSelect.selectStageMissionData.id);
			long eventId = eventMissionData.pre_event_id;
			if (eventId != GlobalDefinition.NONE_VALUE && !GameManager.EventStatuses.GetListItemAtType(eventId).IsCleared)
			{
				QuestManager.StartEvent(eventId, null);
				// The short wait gives the event a moment to begin before the loop below checks
				// QuestManager.IsInProgress.
				yield return new WaitForSeconds(0.1f);
			}

			// Resumes only once control is back and no quest event is running; it then also waits
			// for the network to go idle.
			while (!this.ManagementControl || QuestManager.IsInProgress)
			{
				yield return null;
			}

			while (NetworkManager.IsBusy)
			{
				yield return null;
			}
		}

		// DebugBattleLoading timers bracket the total load and the start request for timing only.
		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.Total);
		MissionGuestData memberInfo1 = null;
		MissionGuestData memberInfo2 = null;
		// Both companions stay null when no member selector exists; their user ids are then sent
		// as 0.
		MemberSelect memberSelect = null;
		if (contentMissionSelect != null)
		{
			memberSelect = contentMissionSelect.subFriend.memberSelect;
		}
		else if (contentRaid != null)
		{
			memberSelect = contentRaid.subFriend.memberSelect;
		}

		if (memberSelect != null)
		{
			memberInfo1 = memberSelect.recordMember1.infoFriend;
			memberInfo2 = memberSelect.recordMember2.infoFriend;
		}

		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.MissionStartAPI);
		// マルチプレイ用
		MissionController.MissionStartRecieveData missionData = new MissionController.MissionStartRecieveData();
		// Stays null on any failed request, which skips the content change at the end and leaves
		// isSuccessTransNextScene false.
		Type gotoContentType = null;

		int missionId = 0;
		if (contentMissionSelect != null)
		{
			missionId = contentMissionSelect.selectStageMissionData.id;
		}
		else if (contentRaid != null)
		{
			missionId = contentRaid.raidData.id;
		}

		if (contentMissionSelect != null)
		{
			// トランザクション開始APIの発行.
			MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

			// A missing companion is sent as user id 0.
			MessageMissionGetCompaniesProfileBeginTransaction msg = new MessageMissionGetCompaniesProfileBeginTransaction(missionId, (memberInfo1 != null) ? memberInfo1.user.id : 0, (memberInfo2 != null) ? memberInfo2.user.id : 0, null);

			yield return base.StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, null, null, MenuUtility.GetText("C_MENU_FAILURE_START_MISSION"), delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
			{
				msgAfterAction = _afterAction;
			}));

			// 成功.
			if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
			{
				// The response replaces each companion's profile and deck, and a companion the
				// server returns null for is dropped.
				MessageMissionGetCompaniesProfileBeginTransaction.MessageRecieveData receive = msg.recieveData as MessageMissionGetCompaniesProfileBeginTransaction.MessageRecieveData;

				if (receive != null)
				{
					if (receive.user1 != null)
					{
						memberInfo1.userProfileData = receive.user1.user;
						memberInfo1.deckData = new BattleDeckData(receive.user1.user_deck);
					}
					else
					{
						memberInfo1 = null;
					}
					if (receive.user2 != null)
					{
						memberInfo2.userProfileData = receive.user2.user;
						memberInfo2.deckData = new BattleDeckData(receive.user2.user_deck);
					}
					else
					{
						memberInfo2 = null;
					}
				}

				missionData.missionId = missionId;
				missionData.playerData = GameManager.UserData.Value;
				missionData.companyData1 = memberInfo1;
				missionData.companyData2 = memberInfo2;
				missionData.transactionId = receive.transaction_id;
				missionData.missionWaveDataList = new List<BattleMissionWaveData>(receive.mission_waves);
				// An event_raid_enemy of 0 means a normal quest. Any other value starts a
				// raid-style battle from local user data with the mission's enemy and level,
				// missionRaid true and npc_type 0.
				if (contentMissionSelect.selectStageMissionData.event_raid_enemy == 0)
				{
					gotoContentType = typeof(SampleMissionContent);
				}
				else
				{
					missionData.raidExtraData = new MissionController.RaidExtraData();
					missionData.raidExtraData.user = GameManager.UserData.ReferenceValue;
					missionData.raidExtraData.raid_id = contentMissionSelect.selectStageMissionData.event_raid_enemy;
					missionData.raidExtraData.raid_level = contentMissionSelect.selectStageMissionData.event_raid_level;
					missionData.raidExtraData.missionRaid = true;
					missionData.raidExtraData.user_raid = null;
					missionData.raidExtraData.job_abilities = null;
					missionData.raidExtraData.team_members = null;
					missionData.raidExtraData.in_cooltime = false;
					missionData.npc_type = 0;
					gotoContentType = typeof(SampleRaidMissionContent);
				}
			}
			else
			{
				// A failed quest start request ends the coroutine with no transition.
				yield break;
			}
		}
		else if (contentRaid != null)
		{
			// Normal raids open a begin-transaction request. When DebugRaidId is set, the branch
			// below fetches only companion profiles.
			if (!GameManager.DebugRaidId.HasValue)
			{
				// トランザクション開始APIの発行.
				MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

				MessageRaidGetCompaniesProfileBeginTransaction.MessageSendData sendData = new MessageRaidGetCompaniesProfileBeginTransaction.MessageSendData();
				// 1 when IsSingleActRate, otherwise 2; the same value is copied into
				// raidExtraData.act_type after success.
				sendData.act_type = 1;
				if (!contentRaid.IsSingleActRate)
				{
					sendData.act_type = 2;
				}
				if (memberInfo1 != null)
				{
					sendData.user_id1 = memberInfo1.user.id;
				}
				else
				{
					sendData.user_id1 = 0;
				}
				if (memberInfo2 != null)
				{
					sendData.user_id2 = memberInfo2.user.id;
				}
				else
				{
					sendData.user_id2 = 0;
				}
				// LOW, MIDDLE and HIGH map to 1, 2 and 3; any other value leaves difficulty at its
				// default.
				switch (contentRaid.SelectedDifficulty)
				{
					case RaidContent.Difficulty.LEVEL_LOW:
						sendData.difficulty = 1;
						break;
					case RaidContent.Difficulty.LEVEL_MIDDLE:
						sendData.difficulty = 2;
						break;
					case RaidContent.Difficulty.LEVEL_HIGH:
						sendData.difficulty = 3;
						break;
				}
				MessageRaidGetCompaniesProfileBeginTransaction msg = new MessageRaidGetCompaniesProfileBeginTransaction(sendData, null);

				yield return base.StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, null, null, MenuUtility.GetText("C_MENU_FAILURE_START_RAID"), delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
				{
					msgAfterAction = _afterAction;
				}));

				// 成功.
				if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
				{
					MessageRaidGetCompaniesProfileBeginTransaction.MessageRecieveData receive = msg.recieveData as MessageRaidGetCompaniesProfileBeginTransaction.MessageRecieveData;
					if (receive != null)
					{
						if (receive.user1 != null)
						{
							memberInfo1.userProfileData = receive.user1.user;
							memberInfo1.deckData = new BattleDeckData(receive.user1.user_deck);
						}
						else
						{
							memberInfo1 = null;
						}
						if (receive.user2 != null)
						{
							memberInfo2.userProfileData = receive.user2.user;
							memberInfo2.deckData = new BattleDeckData(receive.user2.user_deck);
						}
						else
						{
							memberInfo2 = null;
						}
					}
					missionData.missionId = missionId;
					missionData.playerData = GameManager.UserData.Value;
					missionData.companyData1 = memberInfo1;
					missionData.companyData2 = memberInfo2;
					missionData.raidExtraData = new MissionController.RaidExtraData();
					missionData.transactionId = receive.transaction_id;
					missionData.raidExtraData.user = receive.user;
					missionData.raidExtraData.raid_id = receive.raid_id;
					missionData.raidExtraData.user_raid = receive.user_raid;
					missionData.raidExtraData.raid_level = receive.raid_level;
					// Copies the response raid_level into user_raid as well, so both fields carry
					// the same level.
					if (missionData.raidExtraData.user_raid != null)
					{
						missionData.raidExtraData.user_raid.raid_level = receive.raid_level;
					}
					missionData.raidExtraData.job_abilities = new List<RaidJobAbilityStatusData>(receive.job_abilities);
					// A null team_members becomes an empty list, so raid code downstream always
					// gets a list.
					if (receive.team_members != null)
					{
						missionData.raidExtraData.team_members = new List<RaidTeamMemberData>(receive.team_members);
					}
					else
					{
						missionData.raidExtraData.team_members = new List<RaidTeamMemberData>();
					}
					missionData.raidExtraData.in_cooltime = receive.in_cooltime;
					missionData.raidExtraData.act_type = sendData.act_type;
					missionData.raidExtraData.missionRaid = false;

					// With a bond member chosen and NPC data present, its id and bond value go to
					// the battle; otherwise npc_type is 0 and npc_bond is left unset.
					if (contentRaid.subFriend.bondMemberSelect != null)
					{
						MenuRecordMemberBond recordBond = contentRaid.subFriend.bondMemberSelect.recordBondMember.recordBond;
						if (recordBond != null && recordBond.npcData != null)
						{
							missionData.npc_type = recordBond.npcData.id;
							missionData.npc_bond = recordBond.bondValue;
						}
						else
						{
							missionData.npc_type = 0;
						}
					}
					else
					{
						missionData.npc_type = 0;
					}

					RaidContent.RaidRecieveStatus receiveStatus = null;
					// The receive status comes from the current menu content cast to RaidContent,
					// not from `this`.
					MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
					receiveStatus = (nowContent as RaidContent).receiveStatus;

					missionData.raidExtraData.team_number = receiveStatus.team_number;

					gotoContentType = typeof(SampleRaidMissionContent);
				}
			}
			else
			{
				// 募集なしのレイドなのでDebug用のRaidIDからの開始APIを呼び出す
				MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

				// Companion ids default to 0 when nobody is chosen, as in the other request paths.
				int memberUserId1 = 0;
				int memberUserId2 = 0;
				if (memberInfo1 != null)
				{
					memberUserId1 = memberInfo1.user.id;
				}
				if (memberInfo2 != null)
				{
					memberUserId2 = memberInfo2.user.id;
				}

				// This branch only fetches companion profiles; no server transaction is opened,
				// and the transaction id below is a fixed literal.
				MessageUserGetCompaniesProfile msg = new MessageUserGetCompaniesProfile(memberUserId1, memberUserId2, null);

				yield return base.StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, null, null, MenuUtility.GetText("C_MENU_FAILURE_GET_COMPANIES_PROFILE"), delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
				{
					msgAfterAction = _afterAction;
				}));

				// 成功.
				if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
				{
					MessageUserGetCompaniesProfile.MessageRecieveData receive = msg.recieveData as MessageUserGetCompaniesProfile.MessageRecieveData;
					// The battle data and target type are set only when the payload is non-null;
					// otherwise no transition happens.
					if (receive != null)
					{
						if (receive.user1 != null)
						{
							memberInfo1.userProfileData = receive.user1.user;
							memberInfo1.deckData = new BattleDeckData(receive.user1.user_deck);
						}
						else
						{
							memberInfo1 = null;
						}
						if (receive.user2 != null)
						{
							memberInfo2.userProfileData = receive.user2.user;
							memberInfo2.deckData = new BattleDeckData(receive.user2.user_deck);
						}
						else
						{
							memberInfo2 = null;
						}
						// マルチプレイ用
						missionData.missionId = missionId;
						missionData.playerData = GameManager.UserData.Value;
						missionData.companyData1 = memberInfo1;
						missionData.companyData2 = memberInfo2;
						missionData.raidExtraData = new MissionController.RaidExtraData();
						missionData.transactionId = "DebugRaid";
						missionData.raidExtraData.user = GameManager.UserData.ReferenceValue;
						// The raid id comes from DebugRaidId, while the ability and team lists
						// start empty.
						missionData.raidExtraData.raid_id = GameManager.DebugRaidId.Value;
						missionData.raidExtraData.user_raid = null;
						missionData.raidExtraData.job_abilities = new List<RaidJobAbilityStatusData>();
						missionData.raidExtraData.team_members = new List<RaidTeamMemberData>();
						missionData.raidExtraData.in_cooltime = false;
						missionData.raidExtraData.missionRaid = false;

						if (contentRaid.subFriend.bondMemberSelect != null)
						{
							MenuRecordMemberBond recordBond = contentRaid.subFriend.bondMemberSelect.recordBondMember.recordBond;
							if (recordBond != null && recordBond.npcData != null)
							{
								missionData.npc_type = recordBond.npcData.id;
								missionData.npc_bond = recordBond.bondValue;
							}
							else
							{
								missionData.npc_type = 0;
							}
						}
						else
						{
							missionData.npc_type = 0;
						}

						gotoContentType = typeof(SampleRaidMissionContent);
					}
				}
			}
		}

		DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.MissionStartAPI);

		// Battle preload must finish before the content change is requested.
		if (gotoContentType != null)
		{
			// バトルプリロードを待つ

			yield return base.StartCoroutine(PreloadManager.PollingPreload());

			// ここでバトルテスト画面に遷移.
			this.isSuccessTransNextScene = true;
			// MissionContentDelivery is used only for a normal quest; raid-enemy quests and raids
			// get RaidMissionContentDelivery, matching the gotoContentType chosen above.
			if (contentMissionSelect != null && contentMissionSelect.selectStageMissionData.event_raid_enemy == 0)
			{
				ContentManager.ReqChangeContentFromClass(gotoContentType, new MissionContentDelivery(missionData), null);
			}
			else
			{
				ContentManager.ReqChangeContentFromClass(gotoContentType, new RaidMissionContentDelivery(missionData), null);
			}
		}

		_Log._Warning("MenuContentMemberSelectBase.GotoNextScene() E");
		yield break;
	}

	/// <summary>編成ボタン選択時の処理.</summary>
	internal virtual IEnumerator OnRightMenuButtonDeck()
	{
		// Input stays locked through the display-out animation and the deck editor run, and is
		// released after both coroutines finish.
		this.SetControl(false);

		// 戻りの準備とアニメーションを行い、編成コンテンツに遷移.
		yield return base.StartCoroutine(this.RunChangeContentDispOut(true));
		yield return base.StartCoroutine(this.RunDeckMakeContent(DeckMakeAdditionalContent.SubScene.Edit));

		this.RetControl();
	}

	/// <summary>GOボタン選択時の処理.</summary>
	internal virtual IEnumerator OnRightMenuButtonGo()
	{
		// The checks run in order, and each failing check shows a dialog and clears gotoBattle.
		// Only when all pass is the quest marked played and the Battle sub-scene change started.
		_Log._Warning("MenuContentMemberSelectBase.OnRightMenuButtonGo() S");
		this.SetControl(false);

		RaidContent contentRaid = this as RaidContent;
		bool gotoBattle = true;
		// gotoBattle is always true at this point, so the test reduces to being a raid.
		if (gotoBattle && contentRaid != null)
		{
			if (!GameManager.DebugRaidId.HasValue)
			{
				// レイドの終了情報を確認してみる
				gotoBattle = (!contentRaid.CheckRaidEnded());
				if (!gotoBattle)
				{
					MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuUtility.GetText("C_MENU_RAID_ALREADY_ENDED"));
					yield return base.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
					MenuUtility.Destroy(dialog.gameObject);
					yield return base.StartCoroutine(contentRaid.OnRightMenuButtonBack());
				}
			}
		}

		// アビリティコストオーバーなら、ダイアログを表示して終了
		if (gotoBattle)
		{
			int costNow = 0;
			// The current deck's ability costs are summed over all slots. For example, 3 + 4 + 5 =
			// 12 against a limit of 10 fails, while equality passes.
			int costMax = BattleParameterCharacter.Create().ability_cost_plus;

			bool isSetSummonedNpcAbility = false;

			// 使用しているセットからできているリストを作る.
			DeckData deckData = GameManager.Decks.GetListItemAtType(DeckData.GetCurrentDeckId());
			foreach (DeckSlotData slots in deckData.slots)
			{
				foreach (int idnt in slots.user_ability_ids)
				{
					OwnedAbilityData ownedAbilityData = GameManager.Abilities.GetListItemAtType(idnt);
					costNow += BattleParameterAbility.Create(ownedAbilityData).cost;

					AbilityData abilityData = ownedAbilityData.itemData.abilityData;
					// Any set ability in the SummonNpc category marks the deck for the bond check
					// below.
					if (abilityData != null && abilityData.category_id == AbilityCategory.SummonNpc)
					{
						isSetSummonedNpcAbility = true;
					}
				}
			}

			_Log._Warning("CostNow = " + costNow + "  CostMax = " + costMax);
			if (costNow > costMax)
			{
				MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuUtility.GetText("C_MENU_MISSIONSELECT_ABILITY_COST_OVER"));
				yield return base.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
				gotoBattle = false;
			}

			// 絆有りでセットアビリティに召喚アビリティが入っている状態なら、ダイアログを表示して終了
			if (contentRaid != null && contentRaid.subFriend.bondMemberSelect != null && isSetSummonedNpcAbility)
			{
				MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuUtility.GetText("C_MENU_MISSIONSELECT_BOND_ABILITY_INHIBIT"));
				yield return base.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
				gotoBattle = false;
			}
		}

		// 職業制約のある装備をしていたら、ダイアログを表示して終了
		if (gotoBattle)
		{
			// The job comes from the raid status data for both quests and raids.
			Job jobId = GameManager.RaidStatusData.ReferenceValue.user_raid.job_id;

			// 装備品リストを作成
			List<int> listEquipOwnId = new List<int>();

			EquipmentData equipmentData = GameManager.UserData.ReferenceValue.equipment;

			// Only slots with an id above 0 are collected, across the seven equipment slots.
			if (equipmentData.weapon_item_id > 0)
			{
				listEquipOwnId.Add(equipmentData.weapon_item_id);
			}
			if (equipmentData.clothes_item_id > 0)
			{
				listEquipOwnId.Add(equipmentData.clothes_item_id);
			}
			if (equipmentData.hat_item_id > 0)
			{
				listEquipOwnId.Add(equipmentData.hat_item_id);
			}
			if (equipmentData.glasses_item_id > 0)
			{
				listEquipOwnId.Add(equipmentData.glasses_item_id);
			}
			if (equipmentData.mask_item_id > 0)
			{
				listEquipOwnId.Add(equipmentData.mask_item_id);
			}
			if (equipmentData.ring_item_id > 0)
			{
				listEquipOwnId.Add(equipmentData.ring_item_id);
			}
			if (equipmentData.pendant_item_id > 0)
			{
				listEquipOwnId.Add(equipmentData.pendant_item_id);
			}

			// 装備品の中に装備不可能なものがあったら
			foreach (int ownId in listEquipOwnId)
			{
				OwnedEquippableItemData ownedData = GameManager.EquippableItems.GetListItemAtType(ownId);
				// Ids with no owned record are skipped; the first item the job cannot equip ends
				// the scan.
				if (ownedData != null)
				{
					if (!ownedData.itemData.equippableItemData.IsCanEquippedJob(jobId))
					{
						// 装備不可能
						gotoBattle = false;
						break;
					}
				}
			}

			if (!gotoBattle)
			{
				string strKey = "C_MENU_CAN_NOT_ACTION_MISSION_JOB_EQUIP";
				if (contentRaid != null)
				{
					strKey = "C_MENU_CAN_NOT_ACTION_RAID_JOB_EQUIP";
				}

				MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuUtility.GetText(strKey));
				yield return base.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
			}
		}

		// メンバーが誰もいなかったら、ダイアログを表示して終了
		if (gotoBattle)
		{
			// Both member records must be set; if there is no selector at all, this check is
			// skipped.
			MemberSelect memberSelect = this.GetSubSceneFriend().memberSelect;
			if (memberSelect != null)
			{
				if (memberSelect.recordMember1 == null || memberSelect.recordMember2 == null)
				{
					MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuUtility.GetText("C_MENU_MISSIONSELECT_FRIEND_NOT_SELECT"));
					yield return base.StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
					MenuUtility.Destroy(dialog.gameObject);
					gotoBattle = false;
				}
			}
		}

		if (gotoBattle)
		{
			MissionSelectContent contentMissionSelect = this as MissionSelectContent;
			if (contentMissionSelect != null)
			{
				// A mission_id above 0 means a status record exists; it is marked played and
				// written back before the transition starts.
				MissionStatusData statusData = GameManager.MissionStatuses.GetListItemAtType(contentMissionSelect.selectStageMissionData.id);
				if (statusData.mission_id > 0)
				{
					statusData.is_played = true;
					GameManager.MissionStatuses.ReplaceListItem(statusData);
				}
			}
			// Battle has no named branch in GotoNextScene, so this leads into the battle start
			// path there.
			yield return base.StartCoroutine(this.RunChangeSubScene(MenuContentMemberSelectBase.NextScene.Battle));
		}

		this.RetControl();
		_Log._Warning("MenuContentMemberSelectBase.OnRightMenuButtonGo() E");
	}
}
