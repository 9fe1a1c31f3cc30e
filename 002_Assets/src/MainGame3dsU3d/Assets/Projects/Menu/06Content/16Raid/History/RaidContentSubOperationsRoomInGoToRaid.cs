/*
 * Drives the raid room screen shown before entering a raid. It fills in the enemy panel, HP
 * gauges, rest time, bonus multipliers and gacha banners, and builds a scrolling list of
 * difficulty records. The player can flip between single and multiplied AP cost, or swap the
 * difficulty list for the team chat. RunInit must finish before the list, the chat badge and the
 * flip button exist. The polling callbacks keep the status labels, chat messages and NEW badge
 * current. The shared flags isSelectDifficultyMode, isSwitchingSelectAndChat and
 * isNewChatAlreadyRead decide which panel is visible, whether polling may update, and whether the
 * badge shows.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// RaidContent 処理サブオペレーション　ルーム中関連　探索
/// </summary>
[System.Serializable]
internal class RaidContentSubOperationsRoomInGoToRaid
	: RaidContentSubOperationsRoomBase
{
	// シリアライズフィールド

	[SerializeField]
	private MenuTween menuTweenRestTime;
	[SerializeField]
	private MenuTween menuTweenGacha;
	[SerializeField]
	private MenuTween menuTweenStatus;
	[SerializeField]
	private MenuTween menuTweenSwitchButton;
	[SerializeField]
	private MenuTween menuTweenBoostInfo;
	[SerializeField]
	private MenuTween menuTweenPlatoonInfo;
	[SerializeField]
	private MenuTween menuTweenDifficultyOrChat;
	[SerializeField]
	private MenuTween menuTweenFlipActionPoint;

	[SerializeField]
	private EnemyImageSetter enemyImage;

	[SerializeField]
	private UILabel labelEnemyName;
	[SerializeField]
	private UILabel labelEnemyLevel;
	[SerializeField]
	private UISprite spriteEnemyKnockDown;
	[SerializeField]
	internal UILabel labelRestTime;
	[SerializeField]
	private UILabel labelRestTimeValue;

	[SerializeField]
	private UIFilledSprite fillSpriteHpGageFront;
	[SerializeField]
	private UIFilledSprite fillSpriteHpGageBack;

	[SerializeField]
	private MenuButtonSetterSimple buttonFlipAct;
	[SerializeField]
	internal UISprite spriteButtonFlipAct;
	[SerializeField]
	private UISprite spriteButton2ActRate;

	[SerializeField]
	private GameObject groupBonusDrop;
	[SerializeField]
	private GameObject groupBonusCp;
	[SerializeField]
	private GameObject groupBonusExp;
	[SerializeField]
	private GameObject groupBonusGill;
	[SerializeField]
	private UISprite spriteBonusValueDrop;
	[SerializeField]
	private MenuDecimalSprite decimalBonusValueCp;
	[SerializeField]
	private MenuDecimalSprite decimalBonusValueExp;
	[SerializeField]
	private MenuDecimalSprite decimalBonusValueGill;

	[SerializeField]
	private GameObject groupSelectDifficulty;

	[SerializeField]
	private GameObject groupCrystalGacha;
	[SerializeField]
	private GameObject groupEventGacha;
	[SerializeField]
	private UILabel labelCrystalGachaName;
	[SerializeField]
	private UILabel labelEventGachaName;

	[SerializeField]
	private UILabel labelPlatoonRankValue;
	[SerializeField]
	internal UILabel labelMemberNum;

	[SerializeField]
	internal GameObject groupSwitchDifficultyAndChat;
	[SerializeField]
	private GameObject groupSwitchButtonNewBadge;
	[SerializeField]
	private UISprite spriteFlipDifficultyAndChat;



	// フィールド

	private RecordList recordListInside;
	/// <summary>
	/// Ratio of current to base enemy HP, set in RunInit. It starts at 2 so that, if Update runs
	/// before RunInit, both HP gauge layers read full.
	/// </summary>
	private float enemyHpRate = 2f;

	private bool isSelectDifficultyMode = true;
	/// <summary>
	/// True only while OnClickButtonSwitchDifficultyAndChat is animating.
	/// CanUpdateNowByPollingExceptForDefaultCondition then refuses polling updates.
	/// </summary>
	private bool isSwitchingSelectAndChat = false;
	private bool isNewChatAlreadyRead = true;	// NEW表示を制御するフラグ



	// プロパティ

	internal RecordList DifficultyRecordList
	{
		private set
		{
			recordListInside = value;
		}

		get
		{
			return recordListInside;
		}
	}


	/// <summary>
	/// Scans the current records for the LEVEL_LOW one. Returns null when no list exists or when
	/// LOW was skipped because its start level exceeds MaxLevel.
	/// </summary>
	internal MenuRecordRaidDifficulty LevelLowRecord
	{
		get
		{
			if(DifficultyRecordList == null)
			{
				return null;
			}

			List<GameObject> recordList = DifficultyRecordList.GetList();
			foreach(GameObject obj in recordList)
			{
				MenuRecordRaidDifficulty record = obj.GetComponent<MenuRecordRaidDifficulty>();
				if(record != null && record.Difficulty == RaidContent.Difficulty.LEVEL_LOW)
				{
					return record;
				}
			}

			return null;
		}
	}



	// メソッド

	internal override IEnumerator RunInit()
	{
		// raidContent is assigned before the base init runs, and every later step reads raidData
		// and receiveStatus through it.
		raidContent = content as RaidContent;

		yield return StartCoroutine(base.RunInit());

		// この下に派生先の初期化を書きます。

		RaidContent raidCont = raidContent;
		RaidData raidData = raidCont.raidData;
		RaidContent.RaidRecieveStatus receiveStatus = raidCont.receiveStatus;

		// Forces the boost info panel to X = 120 both as its tween target and as its current
		// position, so that ReqDisp moves it only along the other axes.
		if(menuTweenBoostInfo != null)
		{
			Vector3 menuTweenEndPos = menuTweenBoostInfo.DispPos;
			menuTweenBoostInfo.DispPos = new Vector3(120f, menuTweenEndPos.y, menuTweenEndPos.z);
			MenuUtility.SetLocalPositionX(menuTweenBoostInfo.gameObject, 120f);
		}

		enemyImage.ReqSet(raidData);
		labelEnemyName.text = raidData.raid_enemy_name;
		if(receiveStatus != null)
		{
			RaidContentSubOperationsRoomBase.ApplyRaidEnemyLevel(labelEnemyLevel, raidData, receiveStatus);
		}

		// Only the prefix goes into labelRestTime here; the remaining time value is written to
		// labelRestTimeValue by RenewVariableStatus.
		string prefix;
		if(raidCont.IsRaidKnockDown)	// ノックダウン（＝撃破表示）
		{
			prefix = MenuUtility.GetText("C_MENU_RAID_IN_TO_END_WHEN_ENEMY_KNOCK_DOWN");	// テロップのプレフィックスが別途する
		}
		else
		{
			prefix = MenuUtility.GetText("C_MENU_RAID_IN_TO_END", string.Empty);
		}
		labelRestTime.text = prefix;	// テロップただし値は含まない

		// With no receive status the current HP stays 0, so the gauges show empty. For example,
		// 150 current over 100 base gives a rate of 1.5.
		float hpNow = 0f;
		if(receiveStatus != null)
		{
			hpNow = receiveStatus.raid_enemy_hp;
		}
		float hpGageMax = raidData.raid_enemy_hp;
		enemyHpRate = hpNow / hpGageMax;

		spriteEnemyKnockDown.gameObject.SetActive(raidCont.IsRaidKnockDown);

		int actPointShowRate = raidData.act_factor;
		MenuUtility.ChangeSpriteTexture(spriteButton2ActRate, "ATCBoostBefore" + actPointShowRate);

		// ボーナス表示
		{
			// Each bonus block follows one rule: the group is shown and its value set only when
			// the factor is positive; a zero or negative factor hides the group and leaves the old
			// value untouched.
			int rate = raidData.drop_num_factor;
			if(rate > 0)
			{
				MenuUtility.ChangeSpriteTexture(spriteBonusValueDrop, "RaidGetTimesNum_" + rate);
			}
			groupBonusDrop.SetActive(rate > 0);
		}
		{
			float rate = raidData.class_point_factor;
			if(rate > 0f)
			{
				decimalBonusValueCp.Value = rate;
			}
			groupBonusCp.SetActive(rate > 0f);
		}
		{
			float rate = raidData.exp_factor;
			if(rate > 0f)
			{
				decimalBonusValueExp.Value = rate;
			}
			groupBonusExp.SetActive(rate > 0f);
		}
		{
			float rate = raidData.gill_factor;
			if(rate > 0f)
			{
				decimalBonusValueGill.Value = rate;
			}
			groupBonusGill.SetActive(rate > 0f);
		}


		// 消費AP倍率が２以上なら、いずれかの難易度で切り替えボタンが有効か判定する
		int multiAct_consume = raidData.act_factor;
		// The flip button appears only when AP cost is multiplied by at least 2 and at least one
		// difficulty's enemy at that level has act_button_off equal to 0.
		if(multiAct_consume >= 2)
		{
			bool allOffBig = true;
			RaidEnemyData smallEnemy = RaidEnemyDatabase.GetFromIdLv(raidData.raid_enemy_id, raidCont.GetRaidLevel(RaidContent.Difficulty.LEVEL_LOW));
			if(smallEnemy != null && smallEnemy.act_button_off == 0)
			{
				allOffBig = false;
			}

			RaidEnemyData middleEnemy = RaidEnemyDatabase.GetFromIdLv(raidData.raid_enemy_id, raidCont.GetRaidLevel(RaidContent.Difficulty.LEVEL_MIDDLE));
			if(middleEnemy != null && middleEnemy.act_button_off == 0)
			{
				allOffBig = false;
			}

			RaidEnemyData bigEnemy = RaidEnemyDatabase.GetFromIdLv(raidData.raid_enemy_id, raidCont.GetRaidLevel(RaidContent.Difficulty.LEVEL_HIGH));
			if(bigEnemy != null && bigEnemy.act_button_off == 0)
			{
				allOffBig = false;
			}

			// OVERTOP is checked only when its level is positive, so a raid without that tier can
			// never enable the button through it.
			int overtop_level = raidCont.GetRaidLevel(RaidContent.Difficulty.LEVEL_OVERTOP);
			if(overtop_level > 0)
			{
				RaidEnemyData overtopEnemy = RaidEnemyDatabase.GetFromIdLv(raidData.raid_enemy_id, overtop_level);
				if(overtopEnemy != null && overtopEnemy.act_button_off == 0)
				{
					allOffBig = false;
				}
			}

			// allOffBig stays true, and the button hidden, when every looked-up enemy is missing
			// or has the button switched off.
			buttonFlipAct.gameObject.SetActive(!allOffBig);
		}
		else
		{
			buttonFlipAct.gameObject.SetActive(false);
		}

		// 残り時間・人数のアップデート
		RenewVariableStatus();

		// ガチャ設定
		InitGachaInfo();

		// まず最初は難易度選択
		isSelectDifficultyMode = true;

		// 難易度選択リストビューの初期化
		yield return StartCoroutine(RunInitDifficultySelection());

		// AP消費定数ボタン
		RenewFlipButton(1);

		// 表示モードの切り替え
		RenewByDifficultyOrChatMode();

		// チャット関係基本処理

		bool hasNewMessage = false;
		if(subChat != null)
		{
			hasNewMessage = subChat.IsNewIconEnabled;
		}

		RenewChatReadStateAndBadge(hasNewMessage);

		yield return 0;
	}


	internal IEnumerator RunInitDifficultySelection()
	{
		// Builds the list at AP rate 1, the single-cost state that RunInit pairs with
		// RenewFlipButton(1).
		return RunInitDifficultySelection(1);
	}

	/// <summary>
	/// 難易度選択リストビューの初期化
	/// </summary>
	internal IEnumerator RunInitDifficultySelection(int actRate /* AP消費倍率 */)
	{
		// 以前のリストがあれば消す
		if(DifficultyRecordList != null)
		{
			// The old list is cleared and nulled so that RunDifficultyRecordListInit creates a
			// fresh RecordList instead of reusing this one.
			DifficultyRecordList.RemoveRecordAll();
			DifficultyRecordList = null;
		}

		// Fixed clip and scroll bar rectangles for the list area; each record cell is 140 high.
		Rect rectClip = new Rect(117f, 105f, 590f, 530f);
		Rect rectScrollBar = new Rect(180f, -105f, 11f, 320f);

		yield return StartCoroutine(RunDifficultyRecordListInit(groupSelectDifficulty, content.atlas, 140f, rectClip, rectScrollBar));

		// 難易度選択肢を追加
		List<RaidContent.Difficulty> difficulties = new List<RaidContent.Difficulty>()
		{
			RaidContent.Difficulty.LEVEL_HIGH,
			RaidContent.Difficulty.LEVEL_MIDDLE,
			RaidContent.Difficulty.LEVEL_LOW,
		};


		if(difficulties != null && difficulties.Count > 0)
		{
			foreach(RaidContent.Difficulty diff in difficulties)
			{
				// Records are added in HIGH, MIDDLE, LOW order. A difficulty whose start level
				// exceeds MaxLevel gets no record, so the list may hold fewer than three rows.
				int startLv = raidContent.GetRaidStartLevel(diff);
				if(startLv <= raidContent.MaxLevel)
				{
					MenuRecordRaidDifficulty record = MenuRecordRaidDifficulty.Create(groupSelectDifficulty, actRate);
					record.Init(raidContent, diff, content.gameObject);
					bool blIns = false;
					DifficultyRecordList.AddRecord(record.gameObject, blIns);
				}
			}
			// Realigns after all rows are added and waits a frame before scrolling to the top, so
			// the scroll range reflects the new rows.
			DifficultyRecordList.ReAlignment();

			yield return 0;


			// 先頭要素で表示するようにする
			DifficultyRecordList.ReqScrollMin(0f);
			yield return 0;
		}
	}

	/// <summary>
	/// ガチャ情報の初期化
	/// クリスタルガチャ、イベントガチャの表示名設定。
	/// それぞれが有効なガチャかどうかを日付や公開フラグで判定する。
	/// </summary>
	private void InitGachaInfo()
	{
		// A gacha counts as shown only when its id is positive and CheckTermActiveGacha reports it
		// active at the current server time.
		int eventGachaId = raidContent.raidData.event_gacha_id;
		int crystalGachaId = raidContent.raidData.crystal_gacha_id;

		System.DateTime now = GameManager.ServerTime;
		bool isEventGachaOpened = GachaDatabase.CheckTermActiveGacha(now, raidContent.activeGachas, eventGachaId);
		bool isCrystalGachaOpened = GachaDatabase.CheckTermActiveGacha(now, raidContent.activeGachas, crystalGachaId);

		// どっちか片方の時は中央に表示
		if(isEventGachaOpened && eventGachaId > 0)
		{
			groupEventGacha.SetActive(true);

			GachaData gachaData = GachaDatabase.Get(eventGachaId);
			labelEventGachaName.text = gachaData.name;

			if(!isCrystalGachaOpened || crystalGachaId <= 0)
			{
				// With only one banner open, it moves to the midpoint of the two groups' Y
				// positions. For example, event at 40 and crystal at -40 puts the single banner at
				// 0.
				Vector3 evPos = groupEventGacha.transform.localPosition;
				Vector3 crPos = groupCrystalGacha.transform.localPosition;
				MenuUtility.SetLocalPositionY(groupEventGacha, (evPos.y + crPos.y) / 2f);
			}
		}
		else
		{
			groupEventGacha.SetActive(false);
		}

		if(isCrystalGachaOpened && crystalGachaId > 0)
		{
			groupCrystalGacha.SetActive(true);

			GachaData gachaData = GachaDatabase.Get(crystalGachaId);
			labelCrystalGachaName.text = gachaData.name;

			if(!isEventGachaOpened || eventGachaId <= 0)
			{
				Vector3 evPos = groupEventGacha.transform.localPosition;
				Vector3 crPos = groupCrystalGacha.transform.localPosition;
				MenuUtility.SetLocalPositionY(groupCrystalGacha, (evPos.y + crPos.y) / 2f);
			}
		}
		else
		{
			groupCrystalGacha.SetActive(false);
		}
	}


	/// <summary>
	/// 難易度選択表示かチャット表示か、表示状態とフリップボタンの表示を設定する
	/// (モード切り替え時と、チャット初期化時に使う)
	/// </summary>
	private void RenewByDifficultyOrChatMode()
	{
		// Exactly one of the difficulty list and the chat group is active at a time.
		groupSelectDifficulty.SetActive(isSelectDifficultyMode);
		groupChat.SetActive(!isSelectDifficultyMode);

		// The switch button shows the mode it will change to: "Chat" while the difficulty list is
		// up, "Raids" while chat is up.
		string switchButtonNextSpriteName = "ButtonChangePanel" + (isSelectDifficultyMode ? "Chat" : "Raids");
		MenuUtility.ChangeSpriteTexture(spriteFlipDifficultyAndChat, switchButtonNextSpriteName);
	}

	private void RenewChatReadStateAndBadge(bool hasNewMessage)
	{
		// While the list is shown, a read state can only turn unread. Once a new message marks it
		// unread, later polls without news keep it unread until chat is opened. For example, read
		// with new messages becomes unread with the badge on, and a following poll with no news
		// leaves the badge on.
		if(isSelectDifficultyMode == true)	// 難易度選択表示中は、新着があれば未読にする
		{
			if(isNewChatAlreadyRead == true)
			{
				isNewChatAlreadyRead = !hasNewMessage;
			}
		}
		else	// チャット表示中は常に既読
		{
			isNewChatAlreadyRead = true;
		}

		// The NEW badge on the switch button is visible exactly when the chat is unread.
		groupSwitchButtonNewBadge.SetActive(isNewChatAlreadyRead == false);
	}


	/// <summary>
	/// 変動ステータスの更新処理
	/// </summary>
	protected override void RenewVariableStatus()
	{
		base.RenewVariableStatus();

		// Refreshes the rest time value and party rank/member count after the base update. It runs
		// at init and after every state poll.
		RaidData raidData = raidContent.raidData;
		RaidContent.RaidRecieveStatus receiveStatus = raidContent.receiveStatus;

		// 残り時間の更新
		RaidContentSubOperationsRoomBase.ApplyRaidRestTime(labelRestTimeValue, raidData);

		// パーティ情報（パーティランク・パーティメンバー数）の更新
		RaidContentSubOperationsRoomBase.ApplyRaidPlatoonInfo(labelPlatoonRankValue, labelMemberNum, receiveStatus);
	}


	private IEnumerator StartObjectScalingAnimation(GameObject targetObject, Vector3 targetScale, float time)
	{
		// Stops any running iTween on the object first so that a new scale does not fight a
		// previous one. Then it scales linearly in local space for the given time and waits that
		// long.
		iTween.Stop(targetObject);
		iTween.ScaleTo(targetObject, iTween.Hash("scale", targetScale, "time", time, "islocal", true, "easetype", iTween.EaseType.linear));

		yield return new WaitForSeconds(time);

		//スプライトアニメーションのTimeScaleが0に初期化されてしまうのを避けるため、消して再表示する
		targetObject.SetActive(false);
		targetObject.SetActive(true);
	}

	private void RenewFlipButton(int newAct)
	{
		// An act value of 1 means the button switches to the "Before" (single cost) look; any
		// other value selects the "After" look.
		bool changingToBefore = (newAct == 1);	// 消費AP変動の方向

		string beforeOrAfterString = changingToBefore ? "Before" : "After";
		MenuUtility.ChangeSpriteTexture(spriteButtonFlipAct, "ButtonATCBoost" + beforeOrAfterString);

		int actPointShowRate = raidContent.raidData.act_factor;
		MenuUtility.ChangeSpriteTexture(spriteButton2ActRate, "ATCBoost" + beforeOrAfterString + actPointShowRate);

		// Shifts the rate sprite to X 8 in the Before state or 25 in the After state so it lines
		// up with the different button art.
		MenuUtility.SetLocalPositionX(spriteButton2ActRate.gameObject, changingToBefore ? 8 : 25);
	}


	/// <summary>
	/// AP消費表示切り替えボタン押下
	/// </summary>
	internal IEnumerator OnClickButtonFlipActionPoint()
	{
		_Log.W("RaidContentSubOperationsRoomInGoToRaid.OnClickButtonFlipActionPoint() S");

		// Control stays locked until RetControl at the end, so the rebuild and both animations
		// cannot be interrupted.
		content.SetControl(false);	// 他のメニュー項目を操作不可にしておく

		Vector3 originalScl = new Vector3(
			buttonFlipAct.transform.localScale.x,
			buttonFlipAct.transform.localScale.y,
			buttonFlipAct.transform.localScale.z);
		float time = 0.15f;

		// Toggles the AP rate. If the first record currently shows single cost, the list is
		// rebuilt at act_factor; otherwise, or with an empty list, it goes back to 1.
		int newAct = 1;
		if(DifficultyRecordList.Count > 0)
		{
			List<GameObject> recordList = DifficultyRecordList.GetList();
			MenuRecordRaidDifficulty record = recordList[0].GetComponent<MenuRecordRaidDifficulty>();
			if(record.IsSingleAct)
			{
				newAct = raidContent.raidData.act_factor;
			}
		}


		// 非表示→表示の順で実行していく

		Coroutine deleteButtonCoroutine = StartCoroutine(StartObjectScalingAnimation(buttonFlipAct.gameObject, new Vector3(originalScl.x, 0f, originalScl.z), time));
		// The list tween out and in runs only while the difficulty list is visible. In chat mode
		// the list is rebuilt while hidden and only the button animates.
		if(isSelectDifficultyMode)
		{
			menuTweenDifficultyOrChat.ReqDispOut();

			while(!menuTweenDifficultyOrChat.IsDispOutEnd())
			{
				yield return 0;
			}
			yield return 0;
		}

		// Rebuilding replaces every record so that each row shows the cost for the new rate.
		yield return StartCoroutine(RunInitDifficultySelection(newAct));

		// Waits for the button to finish shrinking before swapping its sprites, so the change
		// happens while it is flattened.
		yield return deleteButtonCoroutine;
		RenewFlipButton(newAct);
		buttonFlipAct.gameObject.transform.localScale = new Vector3(originalScl.x, 0f, originalScl.z);	// 戻しておく

		// Grows the button back to its recorded scale while the new list slides in, then waits for
		// both.
		Coroutine appearButtonCoroutine = StartCoroutine(StartObjectScalingAnimation(buttonFlipAct.gameObject, originalScl, time));
		if(isSelectDifficultyMode)
		{
			menuTweenDifficultyOrChat.ReqDispIn();

			while(!menuTweenDifficultyOrChat.IsDispInEnd())
			{
				yield return 0;
			}
			yield return 0;
		}

		yield return appearButtonCoroutine;

		content.RetControl();

		_Log.W("RaidContentSubOperationsRoomInGoToRaid.OnClickButtonFlipActionPoint() E");
	}


	/// <summary>
	/// 難易度選択表示とチャット表示の切り替え
	/// </summary>
	internal IEnumerator OnClickButtonSwitchDifficultyAndChat()
	{
		_Log.W("RaidContentSubOperationsRoomInGoToRaid.OnClickButtonSwitchDifficultyAndChat() S");

		content.SetControl(false);	// 他のメニュー項目を操作不可にしておく

		// Set before any animation and cleared just before control returns, so polling updates are
		// suppressed for the whole switch.
		isSwitchingSelectAndChat = true;


		float time = 0.15f;
		{
			// The switch button flattens to Y 0 while the shared panel tweens out. The mode flips
			// only after both have finished.
			Coroutine switchButtonCoroutine = StartCoroutine(StartObjectScalingAnimation(menuTweenSwitchButton.gameObject, new Vector3(1f, 0f, 1f), time));
			menuTweenDifficultyOrChat.ReqDispOut();

			yield return switchButtonCoroutine;
		}

		while(!menuTweenDifficultyOrChat.IsDispOutEnd())
		{
			yield return 0;
		}

		// 表示モードの切り替え
		isSelectDifficultyMode = !isSelectDifficultyMode;
		// Flipping the mode and applying it between the out and in tweens means the panel slides
		// back in already showing the other content.
		RenewByDifficultyOrChatMode();

		// チャット既読管理
		isNewChatAlreadyRead = true;
		// With the read flag forced true and no new messages passed, the badge always turns off on
		// a switch in either direction.
		RenewChatReadStateAndBadge(false);

		{
			Coroutine switchButtonCoroutine = StartCoroutine(StartObjectScalingAnimation(menuTweenSwitchButton.gameObject, new Vector3(1f, 1f, 1f), time));
			menuTweenDifficultyOrChat.ReqDispIn();

			yield return switchButtonCoroutine;
		}

		while(!menuTweenDifficultyOrChat.IsDispInEnd())	// 時間はdispIn, dispOutの回数で合わせる
		{
			yield return 0;
		}

		// Cleared only after the in tween ends, so polling resumes on a settled panel.
		isSwitchingSelectAndChat = false;

		content.RetControl();

		_Log.W("RaidContentSubOperationsRoomInGoToRaid.OnClickButtonSwitchDifficultyAndChat() E");
	}


	/// <summary>
	/// 通信完了：部屋中　凸人数とチーム掲示を取得　中→中
	/// </summary>
	protected override IEnumerator OnMessageGetStateAndTeamBoardFinished(RaidContent.NewRaidStateGetterByPolling getter)
	{
		// Plain polls and pull-down refreshes do not scroll; only the post-send variant passes
		// true to jump to the newest message.
		return OnMessageGetStateAndTeamBoardFinishedImpl(getter, false);
	}


	/// <summary>
	/// 通信完了：部屋中　凸人数とチーム掲示を取得　中→中（プルダウン）
	/// </summary>
	protected override IEnumerator OnMessageGetStateAndTeamBoardFinishedAfterPulldown(RaidContent.NewRaidStateGetterByPolling getter)
	{
		return OnMessageGetStateAndTeamBoardFinishedImpl(getter, false);
	}


	/// <summary>
	/// 通信完了：部屋中　凸人数とチーム掲示を取得　中→中（書き込み直後）
	/// </summary>
	protected override IEnumerator OnMessageGetStateAndTeamBoardFinishedAfterSendComment(RaidContent.NewRaidStateGetterByPolling getter)
	{
		return OnMessageGetStateAndTeamBoardFinishedImpl(getter, true);
	}


	/// <summary>
	/// 内部共通処理。
	/// </summary>
	/// <param name="scroll">メッセージリスト一番下にスクロールさせたい時はtrue</param>
	private IEnumerator OnMessageGetStateAndTeamBoardFinishedImpl(RaidContent.NewRaidStateGetterByPolling getter, bool scroll)
	{
		// Status labels and comment times refresh on every poll result, even with no new messages.
		RenewVariableStatus();

		subChat.RenewCommentTime();

		// メッセージが新しい
		if(getter.HasNewMessages)
		{
			// アニメーション開始直前にコントローラを止める
			raidContent.SetControl(false);	// コンテンツが全体経過を制御しているのでこちら制御
			// Control is locked on raidContent, and the insert coroutine runs on it, because that
			// object drives the overall flow; control returns only after the animated insert
			// finishes.
			yield return raidContent.StartCoroutine(subChat.RunInsertNewerMessagesInRaidContentWithAnimation(getter.GotMessages, scroll));
			raidContent.RetControl();
		}

		// チャット表示中であれば既読にしてNEW表示を消す。いずれにしてもバッジは新着受信結果にあわせてONOFFする
		RenewChatReadStateAndBadge(getter.HasNewMessages);
	}


	/// <summary>
	/// 各画面用の終了処理の違いによる派生部。ルーム系は、
	/// ・チーム
	/// ・宝箱に戻る
	/// ・退室
	/// ・戻る
	/// の４つがある。
	/// </summary>
	internal override IEnumerator RunEnd()
	{
		_Log.W("RaidContentSubOperationsRoomInGoToRaid.RunEnd() S");

		// Adds only start and end logging around the base teardown.
		yield return StartCoroutine(base.RunEnd());

		_Log.W("RaidContentSubOperationsRoomInGoToRaid.RunEnd() E");
	}


	/// <summary>
	/// 毎フレーム更新処理
	/// </summary>
	internal override void Update()
	{
		base.Update();

		// The gauge is drawn in two layers. The back fill shows the rate up to 1, and the front
		// fill shows the part above 1. For example, a rate of 1.5 gives back 1 and front 0.5, and
		// 0.4 gives back 0.4 and front 0; each is clamped to the range 0 to 1.
		float hpBack = enemyHpRate - 1f;
		if(hpBack > 1f)
		{
			hpBack = 1f;
		}
		if(hpBack < 0f)
		{
			hpBack = 0f;
		}
		fillSpriteHpGageFront.fillAmount = hpBack;

		float hpFront = enemyHpRate;
		if(hpFront > 1f)
		{
			hpFront = 1f;
		}
		if(hpFront < 0f)
		{
			hpFront = 0f;
		}
		fillSpriteHpGageBack.fillAmount = hpFront;
	}

	/// <summary>
	/// Polling may update only when no difficulty/chat switch is in progress.
	/// </summary>
	protected override bool CanUpdateNowByPollingExceptForDefaultCondition()
	{
		if(isSwitchingSelectAndChat == false)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	protected override IEnumerator OnMessageGetOlderTeamBoardFinished(RaidContent.NewRaidStateGetterByPolling getter)
	{
		subChat.RenewCommentTime();

		// A non-empty batch of older messages is inserted without animation. An empty batch marks
		// the oldest message as already received.
		if(getter.GotMessages.Count > 0)
		{
			yield return raidContent.StartCoroutine(subChat.RunInsertOlderMessagesInRaidContentWithoutAnimation(getter.GotMessages));

		}
		else
		{
			// 追加のメッセージは0件なので先頭にたどりついたと判定する
			subChat.IsOldestMessageReceived = true;
		}
	}


	/// <summary>
	/// 表示／非表示の開始要求
	/// </summary>
	public override void ReqDisp(bool blIn, float addDelay)
	{
		base.ReqDisp(blIn, addDelay);

		// Every tween except boost info follows the same show/hide request with the same extra
		// delay.
		menuTweenStatus.ReqDisp(blIn, addDelay);
		menuTweenSwitchButton.ReqDisp(blIn, addDelay);
		menuTweenRestTime.ReqDisp(blIn, addDelay);
		menuTweenGacha.ReqDisp(blIn, addDelay);
		menuTweenPlatoonInfo.ReqDisp(blIn, addDelay);
		menuTweenDifficultyOrChat.ReqDisp(blIn, addDelay);
		menuTweenFlipActionPoint.ReqDisp(blIn, addDelay);

		// Boost info is skipped only when showing while the difficulty list is up; every hide
		// request, and every show request in chat mode, includes it.
		if(blIn == true && isSelectDifficultyMode == true)	// 表示する要求で難易度選択中の場合はDispInしないものを切り出す
		{
		}
		else
		{
			menuTweenBoostInfo.ReqDisp(blIn, addDelay);		// アイコン表示がされる場合が、入れる時は全表示、出す時は全非表示
		}
	}


	/// <summary>
	/// 表示が完了しているかどうか
	/// </summary>
	public override bool IsDispInEnd()
	{
		// Boost info counts toward completion only if it is in its shown state, which matches
		// ReqDisp skipping it in difficulty mode.
		bool result = base.IsDispInEnd() &&
					  menuTweenStatus.IsDispInEnd() &&
					  menuTweenSwitchButton.IsDispInEnd() &&
					  menuTweenRestTime.IsDispInEnd() &&
					  menuTweenGacha.IsDispInEnd() &&
		              (
					  	(menuTweenBoostInfo.IsStatusIn() == false) ||
					  	(menuTweenBoostInfo.IsDispInEnd() == true)		// 表示が止まった時点では考慮しなくていいように
					  ) &&
					  menuTweenPlatoonInfo.IsDispInEnd() &&
					  menuTweenDifficultyOrChat.IsDispInEnd() &&
					  menuTweenFlipActionPoint.IsDispInEnd();

		return result;
	}


	/// <summary>
	/// 非表示が完了しているかどうか
	/// </summary>
	public override bool IsDispOutEnd()
	{
		// Hiding is complete only when every tween, boost info included, has finished its out
		// motion.
		bool result = base.IsDispOutEnd() &&
					  menuTweenStatus.IsDispOutEnd() &&
					  menuTweenSwitchButton.IsDispOutEnd() &&
					  menuTweenRestTime.IsDispOutEnd() &&
					  menuTweenGacha.IsDispOutEnd() &&
		              menuTweenBoostInfo.IsDispOutEnd() &&
					  menuTweenPlatoonInfo.IsDispOutEnd() &&
					  menuTweenDifficultyOrChat.IsDispOutEnd() &&
					  menuTweenFlipActionPoint.IsDispOutEnd();

		return result;
	}


	/// <summary>
	/// 指定分数分以内に戦闘したメンバー数を返す
	/// </summary>
	internal int GetBattledMemberNum(List<RaidTeamMemberData> members, int minute)
	{
		int num = 0;

		// Members with no battled_at are skipped. A member counts when the server time minus their
		// battle time is at most the given minutes; for example, with 30, a battle 20 minutes ago
		// counts and one 45 minutes ago does not.
		foreach(RaidTeamMemberData member in members)
		{
			if(member.battled_at == null)
			{
				continue;
			}

			System.TimeSpan timeSpan = GameManager.ServerTime - member.battled_at.ToDateTime();
			if(timeSpan.TotalMinutes <= minute)
			{
				num++;
			}
		}

		return num;
	}


	internal IEnumerator RunDifficultyRecordListInit(GameObject target, float cellH, Rect rectClip, Rect rectScrollBar)
	{
		// Shorter overloads fill in content.atlas and depth 0.
		return RunDifficultyRecordListInit(target, content.atlas, cellH, rectClip, rectScrollBar);
	}


	internal IEnumerator RunDifficultyRecordListInit(GameObject target, UIAtlas atlas, float cellH, Rect rectClip, Rect rectScrollBar)
	{
		return RunDifficultyRecordListInit(target, atlas, cellH, rectClip, rectScrollBar, 0);
	}


	internal IEnumerator RunDifficultyRecordListInit(GameObject target, UIAtlas atlas, float cellH, Rect rectClip, Rect rectScrollBar, int depth)
	{
		// A RecordList is created only when none exists, then one frame passes before it is
		// initialised. An existing list is reinitialised in place with the new geometry.
		if(DifficultyRecordList == null)
		{
			// レコードリストの作成
			DifficultyRecordList = RecordList.Create(target);
			yield return 0;
		}

		DifficultyRecordList.InitInside(target, atlas, cellH, rectClip, rectScrollBar, depth);
		// Sets a blank text to show when the list holds no records.
		DifficultyRecordList.SetStringRecordNone("  ");	// nullだと読み込みが走るので、１バイト分だけの文字のないスペースをいれる
	}
}
