/*
 * Runs the game-over screen of a mission and its chain of dialogs, ending in one of four outcomes:
 * revive, rescue request, retire, or a trip to the crystal shop. Start plays the intro tween and
 * enters the state machine through ChangeState. If Start has not finished within two seconds,
 * Update launches Restart to do the same. Each state starts one coroutine that shows a dialog,
 * waits for dialogResult or a MenuSimpleDialog result, stores requestNextState and calls
 * ChangeState again. Recovery goes through RecoverApi or RaidRecoverApi, which report through
 * msgAfterAction. The owner can poll IsEnd and then read result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The state field records which dialog coroutine is running. result stays None until a terminal
/// path chooses an outcome.
/// </summary>
internal sealed class MissionGameOverAdditionalContent : AdditionalContentAdapterForNGUI
{
	/// <summary>
	/// Local Y position for the BuyGiveup and Giveup simple dialogs; the finish and raid-ended
	/// dialogs are placed at 0 instead.
	/// </summary>
	static readonly float GameOverDispDialogPosY = -90f;
	/// <summary>
	/// Item id looked up for the crystal icon and name. It also names crystals in the recovery
	/// failure message.
	/// </summary>
	static readonly int CrystalItemId = 1;

	/// <summary>
	/// Outcome read once IsEnd is true. Revive is set by the finish dialog, Rescue by
	/// RescueRequest, Retire by the give-up paths and the raid-ended dialog, and TransShop by the
	/// buy dialog.
	/// </summary>
	internal enum Result
	{
		None,
		Revive,
		Rescue,
		Retire,
		TransShop,
	}

	/// <summary>
	/// Answer for the dialog built into the prefab, set by OnClickButton1 and OnClickButton2. The
	/// dialog coroutines reset it to None before showing and loop until it changes.
	/// </summary>
	internal enum DialogResult
	{
		None,
		Yes,
		No,
	}

	[SerializeField] internal UIAtlas atlas;
	[SerializeField] private GameObject panelRoot;
	[SerializeField] internal MenuTween gameOverTween;

	[SerializeField] internal GameObject waveGroup;
	[SerializeField] internal BattleWaveNum waveNum;

	[SerializeField] internal UISprite gameOverTitle;
	[SerializeField] internal UISprite timeUpTitle;

	[SerializeField] private MenuTween characterTween;
	[SerializeField] private UIPlayTween characterChangeTween;
	[SerializeField] internal MenuTween rescueRequestWindowTween;
	[SerializeField] internal UILabel labelRescueRequestMessage;

	[SerializeField] private MenuTween dialog;
	/// <summary>
	/// Yes and No lists are walked with the same index, so dialogButtonsNo needs at least as many
	/// entries as dialogButtonsYes. Index 0 is shown by the use-confirm dialog, index 1 by the
	/// reconfirm dialog when drops exist, and index 2 by the reconfirm dialog when nothing dropped.
	/// </summary>
	[SerializeField] private List<UISprite> dialogButtonsYes;
	[SerializeField] private List<UISprite> dialogButtonsNo;
	[SerializeField] private GameObject enoughHaveNumGroup;
	[SerializeField] private GameObject notenoughHaveNumGroup;
	[SerializeField] private UILabel labelEnoughHaveNum;
	[SerializeField] private UILabel labelEnoughUsedNum;
	[SerializeField] private UILabel labelNotEnoughHaveNum;
	[SerializeField] private ItemIconSetter dialogIcon;
	[SerializeField] private UILabel labelItemName;

	[SerializeField] private GameObject useConfirmGroup;
	[SerializeField] private UILabel useConfirmDialogLabel1;
	[SerializeField] private UILabel useConfirmDialogLabel2;
	[SerializeField] private GameObject notUseReconfirmGroup;
	[SerializeField] private UISprite dialogText;

	/// <summary>
	/// One slot per rarity, filled at index category minus one, so rarity values 1 to 5 map to
	/// slots 0 to 4.
	/// </summary>
	[SerializeField] private List<GameObject> itemCountGroups;
	[SerializeField] private List<MenuNumberSprite> itemCounts;

	/// <summary>
	/// ChangeState starts one coroutine for every value except None and End; End only hides the
	/// tweens that are still showing.
	/// </summary>
	private enum State
	{
		None,
		UseConfirmDialog,
		NotUseReconfirmDialog,
		CrystalBuyConfirmDialog,
		UseFinishDialog,
		DisableBuyCrystalGiveupDialog,
		RescueRequest,
		RaidAlreadyTimeOver,
		End,
	}

	/// <summary>
	/// Resource offered by the confirm dialogs. GetUseConfirmDialogType picks it from held items
	/// and crystals; a return from the shop sets UseCrystal directly.
	/// </summary>
	private enum UseConfirmDialogType
	{
		UseItem,
		UseCrystal,
		NotUse,
	}

	/// <summary>
	/// Becomes true once Start or Restart has entered the first dialog state; from then on Update
	/// stops counting toward a restart.
	/// </summary>
	internal bool isStart { get; private set; }
	internal Result result { get; private set; }

	[SerializeField] private UISprite DeadOrTimeUpText;
	/// <summary>
	/// Seconds counted by Update while the screen has not started; at 2 it triggers Restart.
	/// </summary>
	private float startWaitElapsedTime = 0f;
	/// <summary>
	/// Set when Restart is launched. Start checks it after its intro tween so that the dialog chain
	/// is not entered twice.
	/// </summary>
	private bool isRestart;

	/// <summary>
	/// True when the ENABLE_BUY_CRYSTAL constant is nonzero. It decides between the buy dialog and
	/// the give-up dialog when crystals are short.
	/// </summary>
	private bool isEnableBuyCrystal = false;

	private State state = State.None;
	/// <summary>
	/// Coroutines write their follow-up state here and pass it to ChangeState when they finish.
	/// ChangeState resets it to None first, so a coroutine that chooses nothing leaves the machine
	/// where it is. UseItem and UseCrystal fill it for the dialog coroutine that awaits them.
	/// </summary>
	private State requestNextState;
	private UseConfirmDialogType useConfirmDialogType;

	private DialogResult dialogResult = DialogResult.None;
	/// <summary>
	/// The single simple dialog on screen, created and destroyed inside each dialog coroutine.
	/// </summary>
	private MenuSimpleDialog simpleDialog;

	/// <summary>
	/// Highest-priority recovery item the player holds, or null when none is held; refilled by
	/// SetupItemData.
	/// </summary>
	private ItemData useItemData = null;
	/// <summary>
	/// Total count across every recovery item in the category, not only the chosen one; the labels
	/// show this total.
	/// </summary>
	private int haveUseItemNum = 0;
	/// <summary>
	/// Crystals one continue costs, read once from the CRYSTAL_FOR_GAMEOVER_RECOVERY constant.
	/// </summary>
	private int needCrystalNum = 0;
	/// <summary>
	/// Crystal balance read in OnInitialize; the code here does not reread it after a recovery.
	/// </summary>
	private int haveCrystalNum = 0;

	/// <summary>
	/// True when the drop dictionary had any entry, even one with a count of 0. It selects the
	/// reconfirm button pair and whether the text sprite is swapped.
	/// </summary>
	private bool isItemLost = false;

	private string transactionId = string.Empty;
	private int missionId = 0;
	/// <summary>
	/// Passed unchanged into both continue requests.
	/// </summary>
	private int continueCount = 0;

	// レイド用
	internal bool raidMission = false;
	/// <summary>
	/// Copied from the raid continue response on success. It sends UseItem and UseCrystal to
	/// RaidAlreadyTimeOver instead of the finish dialog.
	/// </summary>
	private bool raidAlreadyTimeOut = false;
	/// <summary>
	/// Raid data kept only to be handed to RaidMissionFailedApi.
	/// </summary>
	private List<int> ability_ids = null;
	private List<string> taken_job_ability_ids = null;

	// ショップから復帰したか
	private bool isReturnShop = false;

	// メッセージ表示アクション
	private MessageResultCodeUtility.AfterExpectAction msgAfterAction;


	/// <summary>
	/// Loads the prefab from Resources, instantiates it under parent with NGUITools.AddChild and
	/// returns its component.
	/// </summary>
	public static MissionGameOverAdditionalContent Create( GameObject parent )
	{
		GameObject prefab = Resources.Load( "Menu/AdditionalContent/MissionGameOverAdditionalContent/MissionGameOverAdditionalContent" ) as GameObject;
		MissionGameOverAdditionalContent content = NGUITools.AddChild( parent, prefab ).GetComponent<MissionGameOverAdditionalContent>();
		return content;
	}

	/// <summary>
	/// Normal-mission setup; raidMission is left as it is, false by default.
	/// </summary>
	internal void SetupMissionInfo( string transactionId, int missionId, int continueCount )
	{
		this.transactionId = transactionId;
		this.missionId = missionId;
		this.continueCount = continueCount;
	}

	/// <summary>
	/// Raid setup. Setting raidMission sends recoveries through RaidRecoverApi and give-ups through
	/// RaidMissionFailedApi. missionId keeps its previous value.
	/// </summary>
	internal void SetupRaidMissionInfo( string transactionId, List<int> ability_ids, List<string> taken_job_ability_ids, int continueCount )
	{
		this.transactionId = transactionId;
		this.ability_ids = ability_ids;
		this.taken_job_ability_ids = taken_job_ability_ids;
		this.continueCount = continueCount;
		this.raidMission = true;
	}

	/// <summary>
	/// Makes Start or Restart open directly on the crystal path instead of the normal item check.
	/// </summary>
	internal void SetupReturnFromShop()
	{
		this.isReturnShop = true;
	}

	/// <summary>
	/// Reads the constants and the crystal balance, totals dropped items by rarity and lays out
	/// their slots. Then sets up the wave display and the confirm wording, and hides the tweens
	/// until Start shows them.
	/// </summary>
	internal override void OnInitialize()
	{
		base.OnInitialize();
		
		this.isEnableBuyCrystal = ( Database<GameConstantDatabase, GameConstantData>.Get( "ENABLE_BUY_CRYSTAL" ).IntValue != 0 ) || false;
		this.needCrystalNum = Database<GameConstantDatabase, GameConstantData>.Get( "CRYSTAL_FOR_GAMEOVER_RECOVERY" ).IntValue;
		this.haveCrystalNum = GameManager.UserData.ReferenceValue.TotalCrystal;

		// In a debug standalone session the balance is set equal to the cost, so IsEnoughCrystal
		// passes and RecoverApi short-circuits to success.
		if ( GlobalDefinition.IsDebug )
		{
			if ( MissionController.Instance != null && MissionController.Instance.standAloneMode )
			{
				this.haveCrystalNum = needCrystalNum;
			}
		}

		MissionController missionController = MissionController.Instance;
		Dictionary<int, int> dictStacks = missionController.getDropItems;
		int[] itemNum = new int[5] { 0, 0, 0, 0, 0 };

		// Each dictionary value is added to the slot of its item's rarity. Any entry at all marks
		// items as lost.
		foreach( var kv in dictStacks )
		{
			RarityCategory category = ItemDatabase.GetRarityCategory( kv.Key );
			itemNum[( int )category - 1] += kv.Value;
			isItemLost = true;
		}

		// First pass hides empty slots, writes counts into the others and counts how many stay
		// visible.
		int activeGroupNum = 0;
		for( int i = 0; i < 5; i++ )
		{
			if( itemNum[i] == 0 )
			{
				itemCountGroups[i].SetActive( false );
				continue;
			}
			itemCounts[i].Value = itemNum[i];
			activeGroupNum++;
		}

		// Second pass spaces the visible slots 110 apart and centres them on x = -15. With three
		// visible slots, x = 2 * -55 + k * 110 - 15 gives -125, -15 and 95; a single slot sits at
		// -15.
		int localIndex = 0;
		for( int i = 0; i < 5; i++ )
		{
			if( itemNum[i] == 0 ) continue;
			itemCountGroups[i].transform.localPosition = new Vector3( ( activeGroupNum - 1 ) * -55 + localIndex * 110 - 15, -16 );
			localIndex++;
		}

		// Wave progress is shown only outside raids, as current progress out of the number of
		// objectives.
		if( !missionController.raidMission )
		{
			waveNum.Setup( missionController.missionProgress, missionController.objectives.Length );
		}
		else
		{
			waveGroup.SetActive( false );
		}

		// ダイアログメッセージを設定する (復帰可能な時間を設定値から取得する)
		int recoverableTime = Database<GameConstantDatabase, GameConstantData>.Get( "CONTINUE_INVINCIBLE_DURATION" ).IntValue;

		// The standard wording is used outside raids or when IsMissionRaid returns true. Other
		// raid cases get raid wording, and all variants show recoverableTime in the second label.
		if( !missionController.raidMission || missionController.IsMissionRaid() )
		{
			// サークルミッションまたは、クエスト（エージェントミッションだけどエージェントがいてレイドだけど、進行できるクエスト）の場合は通常のミッションのダイアログを使用する
			useConfirmDialogLabel1.text = MenuUtility.GetText( "C_MENU_MISSIONGAMEOVER_CONFIRM_USE_DESCRIPTION1" );
			useConfirmDialogLabel2.text = MenuUtility.GetText( "C_MENU_MISSIONGAMEOVER_CONFIRM_USE_DESCRIPTION2", recoverableTime );
		}
		else
		{
			// A dead player gets the revival button and header sprites; a live one gets the extend
			// variants.
			if( missionController.thePlayer.IsDead() )
			{
				useConfirmDialogLabel1.text = MenuUtility.GetText( "C_MENU_RAIDMISSIONGAMEOVER_CONFIRM_USE_DESCRIPTION1" );
				dialogButtonsYes[0].spriteName = "uiButtonRevival";
				DeadOrTimeUpText.spriteName = "uiGameOvertextStrength";
			}
			else
			{
				useConfirmDialogLabel1.text = MenuUtility.GetText( "C_MENU_RAIDMISSIONGAMEOVER_CONFIRM_USE_DESCRIPTION2" );
				dialogButtonsYes[0].spriteName = "uiButtonExtend";
				DeadOrTimeUpText.spriteName = "uiGameOvertextExtend";
			}
			useConfirmDialogLabel2.text = MenuUtility.GetText( "C_MENU_RAIDMISSIONGAMEOVER_CONFIRM_USE_DESCRIPTION3", recoverableTime );
		}

		// Starting visibility: the confirm group is on, the reconfirm group, rescue window and
		// both intro tweens are off until Start shows them.
		useConfirmGroup.SetActive( true );
		notUseReconfirmGroup.SetActive( false );
		rescueRequestWindowTween.gameObject.SetActive( false );

		gameOverTween.gameObject.SetActive( false );
		characterTween.gameObject.SetActive( false );

		// Resets the restart watchdog read by Update.
		startWaitElapsedTime = 0f;
		isRestart = false;
	}

	/// <summary>
	/// Scans the recovery category, adds every held count to haveUseItemNum and keeps the held item
	/// with the highest priority. Ties keep the earlier id. For example, counts {0, 2, 1} with
	/// priorities {5, 3, 7} skip the first, pick the second (3 &gt; -1), then the third (7 &gt; 3),
	/// and the total is 3.
	/// </summary>
	private void SetupItemData()
	{
		this.useItemData = null;
		this.haveUseItemNum = 0;

		int[] recoveryItemIdArray = ConsumableItemDatabase.MakeCategoryList( ConsumableItemCategory.RecoverMission );

		// 一番高い優先度の回復アイテムを使用する
		int bestPriority = -1;
		for( int i = 0; i < recoveryItemIdArray.Length; ++i )
		{
			int itemId = recoveryItemIdArray[i];
			int num = GameManager.GetItemCount( itemId );
			haveUseItemNum += num;

			if( num <= 0 )
				continue;

			ItemData itemData = Database<ItemDatabase, ItemData>.Get( itemId );
			if( i == 0 || itemData.consumableItemData.priority > bestPriority )
			{
				useItemData = itemData;
				bestPriority = itemData.consumableItemData.priority;
			}
		}
	}

	/// <summary>
	/// Waits for the base Start, shows the intro tween and picks the title. A player with HP above
	/// 0 gets the time-up title; a dead or missing player gets the game-over title. After the tween
	/// it enters the first dialog state unless Restart already has.
	/// </summary>
	protected override IEnumerator Start()
	{
		yield return StartCoroutine( base.Start() );

		this.gameOverTween.gameObject.SetActive( true );
		this.gameOverTween.ReqDisp( true );

		if( MissionController.Instance != null &&
			MissionController.Instance.thePlayer != null &&
			MissionController.Instance.thePlayer.attribute.HP > 0 )
		{
			gameOverTitle.gameObject.SetActive( false );
			timeUpTitle.gameObject.SetActive( true );
		}
		else
		{
			gameOverTitle.gameObject.SetActive( true );
			timeUpTitle.gameObject.SetActive( false );
		}

		while( !this.gameOverTween.IsDispInEnd() ) yield return 0;
		// Restart has taken over the sequence, so entering a state here would run two dialog
		// chains.
		if( this.isRestart ) yield break;

		// ChangeState recomputes useConfirmDialogType for UseConfirmDialog. The UseCrystal set
		// below therefore only carries into NotUseReconfirmDialog when crystals are short.
		if (!this.isReturnShop)
		{
			ChangeState(State.UseConfirmDialog);
		}
		else
		{
			// ショップ画面から戻ってきた場合はクリスタル消費確認のみ表示する
			this.useConfirmDialogType = UseConfirmDialogType.UseCrystal;
			if (IsEnoughCrystal())
			{
				ChangeState(State.UseConfirmDialog);
			}
			else
			{
				ChangeState(State.NotUseReconfirmDialog);
			}
		}

		// Runs after ChangeState has started the first coroutine and that coroutine has reached
		// its first yield.
		this.result = Result.None;
		this.isStart = true;
	}

	/// <summary>
	/// Same entry as the tail of Start, but it also brings in the character tween. It skips the
	/// title choice, which Start already made before its wait.
	/// </summary>
	private IEnumerator Restart()
	{
		this.gameOverTween.gameObject.SetActive( true );
		this.gameOverTween.ReqDisp( true );

		this.characterTween.gameObject.SetActive( true );
		this.characterTween.ReqDisp( true );

		while( !this.gameOverTween.IsDispInEnd() ) yield return 0;

		if (!this.isReturnShop)
		{
			ChangeState(State.UseConfirmDialog);
		}
		else
		{
			// ショップ画面から戻ってきた場合はクリスタル消費確認のみ表示する
			this.useConfirmDialogType = UseConfirmDialogType.UseCrystal;
			if (IsEnoughCrystal())
			{
				ChangeState(State.UseConfirmDialog);
			}
			else
			{
				ChangeState(State.NotUseReconfirmDialog);
			}
		}

		this.result = Result.None;
		this.isStart = true;
	}

	/// <summary>
	/// Counts time only while neither a start nor a restart has happened, so Restart fires at most
	/// once.
	/// </summary>
	void Update()
	{
		// 少し待ったあとに、一気に背景や他のUIが動く様に見えてしまうので、
		// 2秒待っても開始されていなかったら内部的にStartメソッドを再実行する
		if (!isStart)
		{
			if (!isRestart)
			{
				startWaitElapsedTime += Time.deltaTime;
				if (startWaitElapsedTime >= 2.0f)
				{
					StartCoroutine(Restart());
					isRestart = true;
				}
			}
		}
	}

	internal bool IsEnd()
	{
		return this.state == State.End;
	}

	/// <summary>
	/// Sets state, clears requestNextState and starts the matching coroutine. UseConfirmDialog
	/// first rescans items and redirects to the buy or give-up dialog when neither an item nor
	/// enough crystals are available.
	/// </summary>
	private void ChangeState( State nextState )
	{
		this.state = nextState;
		this.requestNextState = State.None;

		switch( nextState )
		{
		case State.UseConfirmDialog:
			SetupItemData();
			useConfirmDialogType = GetUseConfirmDialogType();
			if (useConfirmDialogType == UseConfirmDialogType.NotUse)
			{
				// どちらのアイテムも持っていない場合は、クリスタル購入できないかによって専用のダイアログに飛ばす
				if (isEnableBuyCrystal)
				{
					ChangeState(State.CrystalBuyConfirmDialog);
				}
				else
				{
					ChangeState(State.DisableBuyCrystalGiveupDialog);
				}
			}
			else
			{
				StartCoroutine( UseConfirmDialog() );
			}
			break;
		case State.NotUseReconfirmDialog:
			StartCoroutine( NotUseReconfirmDialog() );
			break;
		case State.CrystalBuyConfirmDialog:
			StartCoroutine( CrystalBuyConfirmDialog() );
			break;
		case State.UseFinishDialog:
			StartCoroutine( UseFinishDialog() );
			break;
		case State.DisableBuyCrystalGiveupDialog:
			StartCoroutine( DisableBuyCrystalGiveupDialog() );
			break;
		case State.RescueRequest:
			StartCoroutine( RescueRequest() );
			break;
		case State.RaidAlreadyTimeOver:
			StartCoroutine( RaidAlreadyTimeOver() );
			break;
		case State.End:
			// Only tweens that are neither out nor idle are told to hide; ones already gone are
			// left alone.
			if( !dialog.IsStatusOut() && !dialog.IsStatusIdle() )
			{
				dialog.ReqDisp( false );
			}
			if( !this.gameOverTween.IsStatusOut() && !this.gameOverTween.IsStatusIdle() )
			{
				this.gameOverTween.ReqDisp( false );
			}
			if( !characterTween.IsStatusOut()&& !characterTween.IsStatusIdle() )
			{
				characterTween.ReqDisp( false );
			}
			break;
		}
	}

	/// <summary>
	/// Preference order is a held item, then enough crystals, then nothing. It relies on
	/// SetupItemData having just refreshed useItemData.
	/// </summary>
	private UseConfirmDialogType GetUseConfirmDialogType()
	{
		UseConfirmDialogType dialogType = UseConfirmDialogType.UseItem;
		if (useItemData != null)
		{
			dialogType = UseConfirmDialogType.UseItem;
		}
		else if (IsEnoughCrystal())
		{
			dialogType = UseConfirmDialogType.UseCrystal;
		}
		else
		{
			dialogType = UseConfirmDialogType.NotUse;
		}
		return dialogType;
	}

	/// <summary>
	/// The type is copied locally so the branch taken after the answer matches what was shown. The
	/// labels show the balance before and after one use. For example, 1250 crystals at a cost of 50
	/// read "1,250" and "1,200".
	/// </summary>
	private IEnumerator UseConfirmDialog()
	{
		UseConfirmDialogType localDialogType = this.useConfirmDialogType;

		this.useConfirmGroup.SetActive( true );
		this.notUseReconfirmGroup.SetActive( false );

		this.enoughHaveNumGroup.SetActive( true );
		this.notenoughHaveNumGroup.SetActive( false );

		ItemData itemData = null;
		int itemNum = 1;
		switch (localDialogType)
		{
		case UseConfirmDialogType.UseItem:
			itemData = this.useItemData;
			this.labelEnoughHaveNum.text = MenuUtility.GetText("C_MENU_MISSIONGAMEOVER_CONFIRM_USE_HAVENUM", this.haveUseItemNum);
			this.labelEnoughUsedNum.text = MenuUtility.GetText("C_MENU_MISSIONGAMEOVER_CONFIRM_USED_NUM", this.haveUseItemNum - 1);
			break;
		case UseConfirmDialogType.UseCrystal:
			itemData = Database<ItemDatabase, ItemData>.Get(CrystalItemId);
			this.labelEnoughHaveNum.text = MenuUtility.GetText("C_MENU_MISSIONGAMEOVER_CONFIRM_USE_HAVENUM", CrystalNum(this.haveCrystalNum));
			this.labelEnoughUsedNum.text = MenuUtility.GetText("C_MENU_MISSIONGAMEOVER_CONFIRM_USED_NUM", CrystalNum(this.haveCrystalNum - this.needCrystalNum));
			itemNum = this.needCrystalNum;
			break;
		}
		// ChangeState starts this coroutine only for UseItem or UseCrystal, so itemData is set by
		// one of the cases above.
		dialogIcon.ReqSet(itemData);
		this.labelItemName.text = itemData.name;
		// Crystals get a multiplier suffix when the cost exceeds one; an item always counts as
		// one.
		if (itemNum > 1) this.labelItemName.text = itemData.name + MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", itemNum);

		for( int i = 0 ; i < this.dialogButtonsYes.Count ; i++ )
		{
			this.dialogButtonsYes[i].gameObject.SetActive( i == 0 );
			this.dialogButtonsNo[i].gameObject.SetActive( i == 0 );
		}

		this.dialogResult = DialogResult.None;

		this.dialog.ReqDispIn();
		// The character tween is requested only if it is not already entering or on screen.
		if( !this.characterTween.IsStatusIn() &&
			!this.characterTween.IsStatusDisp() )
		{
			this.characterTween.ReqDisp( true );
		}
		while( !this.dialog.IsDispInEnd() ) yield return 0;

		// LocalControl is raised only while the dialog waits for an answer and cleared as soon as
		// one arrives.
		StandardContentAdapter content = ContentManager.NowContent as StandardContentAdapter;
		content.LocalControl = true;

		while( this.dialogResult == DialogResult.None ) yield return 0;

		content.LocalControl = false;

		this.dialog.ReqDispOut();
		// On No the character stays for the reconfirm dialog; on Yes it leaves with the dialog.
		if( this.dialogResult == DialogResult.Yes )
		{
			this.characterTween.ReqDispOut();
		}
		while( !this.dialog.IsDispOutEnd() ) yield return 0;

		yield return 0; // × Boxコライダ対策、ResetXYが効かなくバランスが取れてない時

		// No leads to the reconfirm dialog. Yes awaits UseItem or UseCrystal, which fill
		// requestNextState themselves.
		if( this.dialogResult == DialogResult.No )
		{
			requestNextState = State.NotUseReconfirmDialog;
		}
		else if( this.dialogResult == DialogResult.Yes )
		{
			switch (localDialogType)
			{
			case UseConfirmDialogType.UseItem:
				yield return StartCoroutine(UseItem());
				break;
			case UseConfirmDialogType.UseCrystal:
				yield return StartCoroutine(UseCrystal());
				break;
			}
		}

		if( requestNextState != State.None )
		{
			ChangeState( requestNextState );
		}
	}

	/// <summary>
	/// Asks once more whether to give up. In the crystal and no-resource cases it shows either the
	/// enough or the not-enough group.
	/// </summary>
	private IEnumerator NotUseReconfirmDialog()
	{
		UseConfirmDialogType localDialogType = this.useConfirmDialogType;

		this.useConfirmGroup.SetActive(false);
		this.notUseReconfirmGroup.SetActive(true);

		ItemData itemData = null;
		switch (localDialogType)
		{
		case UseConfirmDialogType.UseItem:
			this.enoughHaveNumGroup.SetActive(true);
			this.notenoughHaveNumGroup.SetActive(false);
			this.dialogIcon.ReqSet(this.useItemData);
			this.labelItemName.text = this.useItemData.name;
			this.labelEnoughHaveNum.text = MenuUtility.GetText("C_MENU_MISSIONGAMEOVER_CONFIRM_USE_HAVENUM", this.haveUseItemNum);
			this.labelEnoughUsedNum.text = MenuUtility.GetText("C_MENU_MISSIONGAMEOVER_CONFIRM_USED_NUM", this.haveUseItemNum-1);
			break;
		case UseConfirmDialogType.UseCrystal:
		case UseConfirmDialogType.NotUse:
			this.enoughHaveNumGroup.SetActive(IsEnoughCrystal());
			this.notenoughHaveNumGroup.SetActive(!IsEnoughCrystal());
			itemData = Database<ItemDatabase, ItemData>.Get(CrystalItemId);
			this.dialogIcon.ReqSet(itemData);
			this.labelItemName.text = itemData.name + MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", this.needCrystalNum);
			this.labelEnoughHaveNum.text = MenuUtility.GetText("C_MENU_MISSIONGAMEOVER_CONFIRM_USE_HAVENUM", CrystalNum(this.haveCrystalNum));
			// The remaining balance is clamped at zero for display. For example, 30 held against a
			// cost of 50 shows 0.
			int restCrystalNum = this.haveCrystalNum - this.needCrystalNum;
			if (restCrystalNum < 0) restCrystalNum = 0;
			this.labelEnoughUsedNum.text = MenuUtility.GetText("C_MENU_MISSIONGAMEOVER_CONFIRM_USED_NUM", CrystalNum(restCrystalNum));
			this.labelNotEnoughHaveNum.text = MenuUtility.GetText("C_MENU_MISSIONGAMEOVER_CONFIRM_NOTENOUGH_HAVENUM", CrystalNum(this.haveCrystalNum));
			break;
		}

		// Pair 1 is shown when drops exist, pair 2 otherwise.
		for( int i = 0 ; i < this.dialogButtonsYes.Count ; i++ )
		{
			if( this.isItemLost )
			{
				this.dialogButtonsYes[ i ].gameObject.SetActive( i == 1 );
				this.dialogButtonsNo[ i ].gameObject.SetActive( i == 1 );
			}
			else
			{
				this.dialogButtonsYes[ i ].gameObject.SetActive( i == 2 );
				this.dialogButtonsNo[ i ].gameObject.SetActive( i == 2 );
			}
		}

		// With no drops the text sprite is replaced, moved to the origin and resized to its pixel
		// size.
		if( !this.isItemLost )
		{
			this.dialogText.spriteName = "uiGameOvertextLost";
			this.dialogText.transform.localPosition = Vector3.zero;
			this.dialogText.MakePixelPerfect();
		}

		this.dialogResult = DialogResult.None;

		this.dialog.ReqDispIn();
		if( !this.characterTween.IsStatusIn() &&
			!this.characterTween.IsStatusDisp() )
		{
			this.characterTween.ReqDisp( true );
		}
		this.characterTween.gameObject.SetActive( false ); // キャラテンウィート同時に動かさない,フェードアウトの関係
		this.characterTween.gameObject.SetActive( true );  // キャラテンウィート同時に動かさない,フェードアウトの関係
		characterChangeTween.Play( true );

		while( !this.dialog.IsDispInEnd() ) yield return 0;

		StandardContentAdapter content = ContentManager.NowContent as StandardContentAdapter;
		content.LocalControl = true;

		while( this.dialogResult == DialogResult.None ) yield return 0;

		content.LocalControl = false;

		this.dialog.ReqDispOut();

		this.characterTween.ReqDispOut();
		while( !this.dialog.IsDispOutEnd() ) yield return 0;

		yield return 0; // × Boxコライダ対策、ResetXYが効かなくバランスが取れてない時

		// No picks rescue or retire according to USE_RESCUE, then awaits the mission or raid
		// failure call. The chosen state is applied only after that call returns.
		if( this.dialogResult == DialogResult.No )
		{
			// 復帰しなかった時、救援ボタン表示するか？
			if(GlobalDefinition.USE_RESCUE)
			{
				requestNextState = State.RescueRequest;
			}
			else
			{
				this.result = Result.Retire;
				requestNextState = State.End;
			}

			// 復帰せずリタイアした場合、進行ステータスをミッション失敗にする
			if(!this.raidMission)
			{
				yield return StartCoroutine(MissionFailedApi(this.transactionId, this.missionId));
			}
			else
			{
				yield return StartCoroutine(RaidMissionFailedApi(this.transactionId, this.ability_ids, this.taken_job_ability_ids));
			}
		}
		else if( this.dialogResult == DialogResult.Yes )
		{
			switch (localDialogType)
			{
			case UseConfirmDialogType.UseItem:
				yield return StartCoroutine(UseItem());
				break;
			case UseConfirmDialogType.UseCrystal:
				yield return StartCoroutine(UseCrystal());
				break;
			// UseCrystal checks IsEnoughCrystal again, so a short balance leads to the buy or
			// give-up dialog and no request is sent.
			case UseConfirmDialogType.NotUse:
				// 0個以下のクリスタル消費の場合、通常専用メッセージではなくクリスタル消費専用メッセージとして受け取る
				yield return StartCoroutine(UseCrystal());
				break;
			}
		}

		if( requestNextState != State.None )
		{
			ChangeState( requestNextState );
		}
	}

	/// <summary>
	/// Shows the crystal cost and the last recovery item in the category list. Button1 ends with
	/// TransShop, Button2 returns to the reconfirm dialog, and any other result leaves the state
	/// unchanged.
	/// </summary>
	private IEnumerator CrystalBuyConfirmDialog()
	{
		this.simpleDialog = CreateDialog( MenuSimpleDialog.Type.BuyGiveup, "", GameOverDispDialogPosY );
		this.simpleDialog.SetDisplayMask( false );

		this.simpleDialog.AddItemPopup( Database<ItemDatabase, ItemData>.Get( CrystalItemId ), CrystalNum( needCrystalNum ), 150f );

		// クリスタル購入確認のみの場合は専用の回復アイテムより基礎のアイテムを選択する
		int[] recoveryItemIdArray = ConsumableItemDatabase.MakeCategoryList( ConsumableItemCategory.RecoverMission );
		if( 0 < recoveryItemIdArray.Length )
		{
			this.simpleDialog.AddItemPopup(
				Database<ItemDatabase, ItemData>.Get( recoveryItemIdArray[ recoveryItemIdArray.Length - 1 ] ),
				null, 50f
				);
		}

		this.simpleDialog.AddLabel( MenuUtility.GetText( "C_MENU_MISSIONGAMEOVER_DISABLE_BUY_CRYSTAL_MESSAGE_01" ), 0f, -20f, 52, 52 );
		this.simpleDialog.AddLabel( MenuUtility.GetText( "C_MENU_MISSIONGAMEOVER_CRYSTAL_SHOP" ), 0f, -60f, 52, 52 );

		// Every simple dialog here has its menu tween toggled on and off before RunDisp shows it.
		this.simpleDialog.menuTween.gameObject.SetActive( true );
		this.simpleDialog.menuTween.gameObject.SetActive( false );
		yield return StartCoroutine( MenuSimpleDialog.RunDisp( this.simpleDialog ) );

		if( this.simpleDialog.result == MenuSimpleDialog.Result.Button2 )
		{
			requestNextState = State.NotUseReconfirmDialog;
		}
		else if( this.simpleDialog.result == MenuSimpleDialog.Result.Button1 )
		{
			this.result = Result.TransShop;
			requestNextState = State.End;
		}

		DestroyDialog( this.simpleDialog );
		this.simpleDialog = null;

		if( requestNextState != State.None )
		{
			ChangeState( requestNextState );
		}
	}

	/// <summary>
	/// Hides the intro, then shows an OK dialog with the used item, without a count, or the
	/// crystals with their cost. Button1 ends with Revive.
	/// </summary>
	private IEnumerator UseFinishDialog()
	{
		this.gameOverTween.ReqDisp( false );
		this.characterTween.ReqDisp( false );
		while( !this.gameOverTween.IsDispOutEnd() ) yield return 0;

		UseConfirmDialogType localDialogType = this.useConfirmDialogType;

		this.simpleDialog = CreateDialog( MenuSimpleDialog.Type.Ok, "", 0f );
		this.simpleDialog.SetDisplayMask( false );
		ItemData dialogItemData = null;
		string strUseNum = null;
		switch (localDialogType)
		{
		case UseConfirmDialogType.UseItem:
			dialogItemData = this.useItemData;
			break;
		case UseConfirmDialogType.UseCrystal:
			dialogItemData = Database<ItemDatabase, ItemData>.Get(CrystalItemId);
			strUseNum = CrystalNum(this.needCrystalNum);
			break;
		}
		this.simpleDialog.AddItemPopup(
			dialogItemData,
			strUseNum, 140f
			);
		this.simpleDialog.AddLabel( MenuUtility.GetText( "C_MENU_MISSIONGAMEOVER_USE_ITEM_OR_CRYSTAL_01" ), 0f, 50f, 52, 52 );
		this.simpleDialog.AddLabel( MenuUtility.GetText( "C_MENU_MISSIONGAMEOVER_USE_ITEM_OR_CRYSTAL_02" ), 0f, -30f, 42, 42 );

		this.simpleDialog.menuTween.gameObject.SetActive( true );
		this.simpleDialog.menuTween.gameObject.SetActive( false );
		yield return StartCoroutine( MenuSimpleDialog.RunDisp( this.simpleDialog ) );

		if( this.simpleDialog.result == MenuSimpleDialog.Result.Button1 )
		{
			this.result = Result.Revive;
			requestNextState = State.End;
		}

		DestroyDialog( this.simpleDialog );
		this.simpleDialog = null;

		if( requestNextState != State.None )
		{
			ChangeState( requestNextState );
		}
	}

	/// <summary>
	/// Used when crystals are short and cannot be bought. Button1 retires or requests rescue
	/// according to USE_RESCUE; other results leave the state unchanged.
	/// </summary>
	private IEnumerator DisableBuyCrystalGiveupDialog()
	{
		this.simpleDialog = CreateDialog( MenuSimpleDialog.Type.Giveup, "", GameOverDispDialogPosY );
		this.simpleDialog.SetDisplayMask( false );
		this.simpleDialog.SetButtonPosY( -120 );

		this.simpleDialog.AddItemPopup( Database<ItemDatabase, ItemData>.Get( CrystalItemId ), CrystalNum( needCrystalNum ), 150f );

		// クリスタル購入確認のみの場合は専用の回復アイテムより基礎のアイテムを選択する
		int[] recoveryItemIdArray = ConsumableItemDatabase.MakeCategoryList( ConsumableItemCategory.RecoverMission );
		if( 0 < recoveryItemIdArray.Length )
		{
			this.simpleDialog.AddItemPopup( Database<ItemDatabase, ItemData>.Get( recoveryItemIdArray[recoveryItemIdArray.Length - 1] ), null, 50f );
		}

		this.simpleDialog.AddLabel( MenuUtility.GetText( "C_MENU_MISSIONGAMEOVER_DISABLE_BUY_CRYSTAL_MESSAGE_01" ), 0f, -15f, 52, 52 );
		this.simpleDialog.AddLabel( MenuUtility.GetText( "C_MENU_MISSIONGAMEOVER_DISABLE_BUY_CRYSTAL_MESSAGE_02" ), 0f, -50f, 42, 42 );
		this.simpleDialog.AddLabel( MenuUtility.GetText( "C_MENU_COMMON_DISABLE_BUY_CRYSTAL_MESSAGE" ), 0f, -190f, 32, 32 );

		this.simpleDialog.menuTween.gameObject.SetActive(true);
		this.simpleDialog.menuTween.gameObject.SetActive(false);
		yield return StartCoroutine( MenuSimpleDialog.RunDisp( this.simpleDialog ) );

		if( this.simpleDialog.result == MenuSimpleDialog.Result.Button1 )
		{
			if(!GlobalDefinition.USE_RESCUE)
			{
				// リタイア
				this.result = Result.Retire;
				requestNextState = State.End;
			}
			else
			{
				// 救援
				requestNextState = State.RescueRequest;
			}
		}

		DestroyDialog( this.simpleDialog );
		this.simpleDialog = null;

		if( requestNextState != State.None )
		{
			ChangeState( requestNextState );
		}
	}

	/// <summary>
	/// Hides the intro, shows the rescue message and holds it for 2 seconds after its tween
	/// finishes. It then hides it and ends with Rescue.
	/// </summary>
	private IEnumerator RescueRequest()
	{
		this.gameOverTween.ReqDisp( false );
		this.characterTween.ReqDisp( false );
		while( !this.gameOverTween.IsDispOutEnd() ) yield return 0;

		this.labelRescueRequestMessage.text = MenuUtility.GetText( "C_MENU_MISSIONGAMEOVER_RESCUE_REQUEST" );

		this.rescueRequestWindowTween.gameObject.SetActive( true );
		this.rescueRequestWindowTween.ReqDisp( true );
		while( !this.rescueRequestWindowTween.IsDispInEnd() ) yield return 0;

		yield return new WaitForSeconds( 2.0f );

		this.rescueRequestWindowTween.ReqDisp( false );
		while( !this.rescueRequestWindowTween.IsDispOutEnd() ) yield return 0;

		this.result = Result.Rescue;
		ChangeState( State.End );
	}

	/// <summary>
	/// Shown when a raid continue succeeded but the server reported the raid already over; Button1
	/// ends with Retire.
	/// </summary>
	private IEnumerator RaidAlreadyTimeOver()
	{
		this.gameOverTween.ReqDisp( false );
		this.characterTween.ReqDisp( false );
		while( !this.gameOverTween.IsDispOutEnd() ) yield return 0;

		this.simpleDialog = CreateDialog( MenuSimpleDialog.Type.Ok, MenuUtility.GetText( "C_MENU_RAID_ALREADY_ENDED" ), 0f );
		this.simpleDialog.SetDisplayMask( false );

		this.simpleDialog.menuTween.gameObject.SetActive( true );
		this.simpleDialog.menuTween.gameObject.SetActive( false );
		yield return StartCoroutine( MenuSimpleDialog.RunDisp( this.simpleDialog ) );

		if( this.simpleDialog.result == MenuSimpleDialog.Result.Button1 )
		{
			this.result = Result.Retire;
			this.requestNextState = State.End;
		}

		DestroyDialog( this.simpleDialog );
		this.simpleDialog = null;

		if( this.requestNextState != State.None )
		{
			ChangeState( requestNextState );
		}
	}


	/// <summary>
	/// Sends a continue request with the chosen item's id. Success leads to the finish dialog, or
	/// to the raid-ended dialog for a timed-out raid. Any other outcome returns to
	/// UseConfirmDialog, which rescans held items.
	/// </summary>
	private IEnumerator UseItem()
	{
		int useItemId = this.useItemData.id;

		if( !this.raidMission )
		{
			yield return StartCoroutine( RecoverApi( this.transactionId, this.continueCount, RequestMethodType.Item, useItemId ) );
		}
		else
		{
			yield return StartCoroutine(RaidRecoverApi(this.transactionId, this.continueCount, RequestMethodType.Item, useItemId));
		}

		if( this.msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success )
		{
			requestNextState = State.UseFinishDialog;

			if(raidMission && raidAlreadyTimeOut)
			{
				// 受取可能時間を超えていた場合は既に終了しているのでクエストの挑戦し直しを促す
				requestNextState = State.RaidAlreadyTimeOver;
			}
		}
		else
		{
			requestNextState = State.UseConfirmDialog;
		}
	}

	/// <summary>
	/// Sends item id 0 with the crystal method, and only when the balance covers the cost.
	/// Otherwise it routes to the buy or give-up dialog according to isEnableBuyCrystal.
	/// </summary>
	private IEnumerator UseCrystal()
	{
		if ( IsEnoughCrystal() )
		{
			if( !this.raidMission )
			{
				yield return StartCoroutine( RecoverApi( this.transactionId, this.continueCount, RequestMethodType.Crystal, 0 ) );
			}
			else
			{
				yield return StartCoroutine(RaidRecoverApi(this.transactionId, this.continueCount, RequestMethodType.Crystal, 0));
			}

			if (this.msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
			{
				requestNextState = State.UseFinishDialog;

				if (raidMission && raidAlreadyTimeOut)
				{
					// 受取可能時間を超えていた場合は既に終了しているのでクエストの挑戦し直しを促す
					requestNextState = State.RaidAlreadyTimeOver;
				}
			}
			else
			{
				requestNextState = State.UseConfirmDialog;
			}
		}
		else
		{
			if( this.isEnableBuyCrystal )
			{
				requestNextState = State.CrystalBuyConfirmDialog;
			}
			else
			{
				requestNextState = State.DisableBuyCrystalGiveupDialog;
			}
		}
	}

	/// <summary>
	/// Builds a simple dialog under panelRoot, passing this object to Init, and sets its local Y.
	/// </summary>
	private MenuSimpleDialog CreateDialog( MenuSimpleDialog.Type dialogType, string message, float posY )
	{
		MenuSimpleDialog dlg = MenuSimpleDialog.Create( this.panelRoot.gameObject );
		dlg.Init( dialogType, message, this.gameObject );
		MenuUtility.SetLocalPositionY( dlg.gameObject, posY );
		return dlg;
	}

	private void DestroyDialog( MenuSimpleDialog dialog )
	{
		MenuUtility.Destroy( dialog.gameObject );
	}


	/// <summary>
	/// An equal balance counts as enough; for example, 50 held against a cost of 50 is true.
	/// </summary>
	private bool IsEnoughCrystal()
	{
		if( this.haveCrystalNum >= this.needCrystalNum ) return true;
		return false;
	}

	/// <summary>
	/// Formats with group separators and no decimals; 1234567 becomes "1,234,567" with the current
	/// culture's separator, and 0 stays "0".
	/// </summary>
	private string CrystalNum( int crystalNum )
	{
		return crystalNum.ToString( "#,0" );
	}

	/// <summary>
	/// Resets msgAfterAction to Non, then either short-circuits to Success in a debug standalone
	/// session or sends the continue message. The callback stores the outcome in msgAfterAction,
	/// which callers read once this coroutine finishes.
	/// </summary>
	private IEnumerator RecoverApi( string transactionId, int continueCount, RequestMethodType methodId, int itemId )
	{
		this.msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		if(GlobalDefinition.IsDebug)
		{
			if( MissionController.Instance != null && MissionController.Instance.standAloneMode )
			{
				this.msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Success;
				yield break;
			}
		}

		MessageMissionContinuePlay.MessageSendData sendData = new MessageMissionContinuePlay.MessageSendData();
		sendData.transaction_id = transactionId;
		sendData.continue_count = continueCount;
		sendData.method_id = methodId;
		sendData.item_id = itemId;

		// Names the resource in the failure text: crystals by default, the requested item when the
		// method is Item.
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(CrystalItemId);
		if (methodId == RequestMethodType.Item)
		{
			itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		}

		MessageMissionContinuePlay msg = new MessageMissionContinuePlay(sendData, null);
		yield return StartCoroutine(
			MenuMessage.Run(
				msg,
				MenuMessage.ErrorAction.Cont,
				this.panelRoot,
				null, null,
				MenuUtility.GetText( "C_MENU_MISSIONGAMEOVER_FAILURE_RECOVER",  itemData.name ),
				(_afterAction)=>
				{
					this.msgAfterAction = _afterAction;
				}
				)
			);
	}

	/// <summary>
	/// Same flow as RecoverApi over the raid message. On success it also records whether the raid
	/// had already timed out; the debug shortcut leaves that flag unchanged.
	/// </summary>
	private IEnumerator RaidRecoverApi( string transactionId, int continueCount, RequestMethodType methodId, int itemId )
	{
		this.msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		if(GlobalDefinition.IsDebug)
		{
			if( MissionController.Instance != null && MissionController.Instance.standAloneMode )
			{
				this.msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Success;
				yield break;
			}
		}

		MessageRaidContinuePlay.MessageSendData sendData = new MessageRaidContinuePlay.MessageSendData();
		sendData.transaction_id = transactionId;
		sendData.continue_count = continueCount;
		sendData.method_id = methodId;
		sendData.item_id = itemId;

		ItemData itemData = Database<ItemDatabase, ItemData>.Get(CrystalItemId);
		if (methodId == RequestMethodType.Item)
		{
			itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		}

		MessageRaidContinuePlay msg = new MessageRaidContinuePlay(sendData, null);
		yield return StartCoroutine(
			MenuMessage.Run(
				msg,
				MenuMessage.ErrorAction.Cont,
				this.panelRoot,
				null, null,
				MenuUtility.GetText( "C_MENU_MISSIONGAMEOVER_FAILURE_RECOVER",  itemData.name ),
				(_afterAction)=>
				{
					this.msgAfterAction = _afterAction;
				}
				)
			);

		if(this.msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			// 受取可能時間を超えたかどうかの結果を受け取る
			raidAlreadyTimeOut = msg.IsAlreadyTimeOver;
		}
	}

	private IEnumerator MissionFailedApi(string transactionId, int missionId)
	{
		yield break;
	}

	private IEnumerator RaidMissionFailedApi(string transactionId, List<int> ability_ids, List<string> taken_job_ability_ids)
	{
		yield break;
	}

	/// <summary>
	/// Setting dialogResult ends the wait loop of whichever built-in dialog coroutine is waiting.
	/// </summary>
	private void OnClickButton1()
	{
		this.dialogResult = DialogResult.Yes;
	}

	private void OnClickButton2()
	{
		this.dialogResult = DialogResult.No;
	}
}
