/*
 * Drives the post-mission result screen as a chain of pages: result, score, friend card, item get,
 * battle friend, bond result and quest, each owned by its own sub-view component. Open waits until
 * it has control, loads a map and sends a save request for a normal or raid mission, and the reply
 * fills the shared ResultInfo on top of the fields copied from the initialization delivery. It
 * then shortens the chain by lowering maxMode when there are no quest or bond results. NextStep
 * advances mode, skipping pages that have nothing to show, and RunChangeMode swaps sub-views and
 * updates the title and page counter. Reaching maxMode calls ChangeContent, which picks the next
 * screen; a raid time-over shows an error dialog and jumps there directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal sealed class MissionResultContent : MenuContentBase
{
	#region [ Enumerations ]
	/// <summary>
	/// Pages are visited by adding one to the integer value, and that value also indexes the title
	/// and button-texture arrays, so the order must match those arrays. Max is the default end
	/// marker, and None is the state before the first page.
	/// </summary>
	internal enum Mode
	{
		None = -1,
		Result = 0,
		Score,
		FriendCard,
		ItemGet,
		BattleFriend,
		BondResult,
		Quest,
		Max
	}

	/// <summary>
	/// Destination used by ChangeContent. It starts as MissionSelect; raid saves set RaidSelect and
	/// the Evlatro button sets Evlatro.
	/// </summary>
	internal enum NextScene
	{
		Home = 0,
		MissionSelect,
		Evlatro,
		RaidSelect,
	}

	/// <summary>
	/// Reason recorded when a raid save reports a time-over, used by Open to choose the dialog
	/// message.
	/// </summary>
	private enum HandlingError
	{
		None = 0,
		RaidTimeOver,
		RaidPracticeTimeOver,
	}
	#endregion

	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/MissionResultContent/MissionResultContent";

	#region [ SerializeField ]
	[SerializeField]
	private UIPanel panelCommonButton;
	[SerializeField]
	private UISprite spriteCommonButton;
	[SerializeField]
	private UISprite spriteCommonButtonBase;
	[SerializeField]
	private BoxCollider colliderCommonButton;
	[SerializeField]
	private MissionResultContentSubResult scriptSubResult;
	[SerializeField]
	private MissionResultContentSubScore scriptSubScore;
	[SerializeField]
	private MissionResultContentSubFriendCard scriptSubFriendCard;
	[SerializeField]
	private MissionResultContentSubItemGet scriptSubItemGet;
	[SerializeField]
	private MissionResultContentSubBattleFriend scriptSubBattleFriend;
	[SerializeField]
	private MissionResultContentSubBondResult scriptSubBondResult;
	[SerializeField]
	private MissionResultContentSubQuest scriptSubQuest;
	[SerializeField]
	private Transform mapParent;
	[SerializeField]
	private string mapKey;
	[SerializeField]
	private UISprite spriteMask;
	#endregion

	#region [ Filed ]
	/// <summary>
	/// Current page. It stays None until the first RunChangeMode call, and NextStep adds one to it
	/// to find the next page.
	/// </summary>
	private Mode mode = Mode.None;
	/// <summary>
	/// End marker. Switching to this mode ends the result flow instead of showing a page. Open
	/// lowers it to Quest or BondResult when those pages have no data.
	/// </summary>
	private Mode maxMode = Mode.Max;
	private NextScene nextScene = NextScene.MissionSelect;
	private TweenPosSprite tweenPosCommonButton;

	internal MissionResultContentDelivery contentDelivery;
	private ResultInfo resultInfo;

	private Type nextSceneEvlatroContentType;
	private bool isRescue = false;

	/// <summary>
	/// Title type per page for normal missions, indexed by (int)Mode from Result to Quest. The
	/// BondResult entry is None, so the title is hidden on that page.
	/// </summary>
	private readonly MenuTitleAmount.Type[] missionTitleAmountTypeData = new MenuTitleAmount.Type[]{
		MenuTitleAmount.Type.ResultResult,
		MenuTitleAmount.Type.ResultScore,
		MenuTitleAmount.Type.ResultReward,
		MenuTitleAmount.Type.ResultReward,
		MenuTitleAmount.Type.ResultBattleFriend,
		MenuTitleAmount.Type.None,
		MenuTitleAmount.Type.ResultQuest,
	};
	/// <summary>
	/// Raid counterpart of the table above; only the Result and ItemGet entries differ.
	/// </summary>
	private readonly MenuTitleAmount.Type[] raidTitleAmountTypeData = new MenuTitleAmount.Type[]{
		MenuTitleAmount.Type.RaidResultResult,
		MenuTitleAmount.Type.ResultScore,
		MenuTitleAmount.Type.ResultReward,
		MenuTitleAmount.Type.RaidResultReward,
		MenuTitleAmount.Type.ResultBattleFriend,
		MenuTitleAmount.Type.None,
		MenuTitleAmount.Type.ResultQuest,
	};
	/// <summary>
	/// Button texture per page, indexed by (int)Mode. It is not readonly because Open rewrites
	/// entries. For example, with no quests and no bond events, maxMode becomes BondResult and
	/// index 4 (BattleFriend) is changed to "ButtonMission" so the last shown page gets that
	/// button.
	/// </summary>
	private string[] buttonTextureNameData = new string[]{
		"uiButtonNext",
		"uiButtonNext",
		"uiButtonNext",
		"ButtonGet",
		"uiButtonNext",
		"uiButtonNext",
		"ButtonMission",
	};

	/// <summary>
	/// NPC id passed as "npcId" in the navigation options built by StartNaviText.
	/// </summary>
	private readonly int TutorialNavigationNpcId = 32;

	/// <summary>
	/// Set by Open when the game is in the tutorial. It makes ReqDispCommonButton show the back
	/// icon on the last page.
	/// </summary>
	internal bool isTutorial;
	/// <summary>
	/// Tap-hint object. RunChangeMode destroys it on every page change, and StartTapCommonButton
	/// destroys the old one before creating a new one.
	/// </summary>
	internal GameObject fingerTap;

	/// <summary>
	/// True from the MapManager.Load call in Open until its callback runs. The BattleFriend page
	/// waits for it to clear.
	/// </summary>
	private bool isLightMapLoading = false;
	/// <summary>
	/// Set only by RaidMissionSaveApi on a time-over. Open then skips every page and shows an error
	/// instead.
	/// </summary>
	private bool isError = false;
	private HandlingError handlingError;

	/// <summary>
	/// Everything the sub-pages display. It is filled in two steps: SetupResultInfoFromDeliveryData
	/// copies the values known before the server call, then a save coroutine adds gains, score,
	/// items, bond events and quest statuses from the reply.
	/// </summary>
	internal class ResultInfo
	{
		internal int missionId;
		internal MissionGuestData companyData1;
		internal MissionGuestData companyData2;
		internal int getExpBeforeLevel;
		internal long getExpBeforeLevelExp;
		internal long getExp;
		internal int getClassPointBeforeJobLevel;
		internal long getClassPointBeforeClassPoint;
		internal long getClassPoint;
		internal long getFriendPoint;
		internal long getGill;
		internal int abilityKillCount;
		internal int sightKillCount;
		internal long abilityBonusGill;
		internal long sightBonusClassPoint;
		internal float clearTime;
		internal int battleScore;
		internal int oldBattleScore;
		internal MissionData.Rank oldBattleRank;
		internal Dictionary<int, int> getItems;
		internal List<int> firstBadgeItems;
		internal List<KeyValuePair<int, int>> battleScoreItems;
		internal MissionResultPointDetailData pointDetailData;
		internal List<QuestStatusData> questStatusDataList;
		internal MissionResultTermRankingData termRankingData;
		internal int classPointRankingAfterRank;
		internal bool raidMission;
		internal int raidId;
		internal int raidLevel;
		internal BondResultInfo[] bondResultEventInfos;
	}

	/// <summary>
	/// One bond event result. Both ids default to INVALID_ID; afterEventBond is the bond value
	/// after the event and deltaEventBond is the change.
	/// </summary>
	internal class BondResultInfo
	{
		internal long eventId = GlobalDefinition.INVALID_ID;
		internal int eventNpcId = GlobalDefinition.INVALID_ID;
		internal int afterEventBond;
		internal int deltaEventBond;
	}
	#endregion

	/// <summary>
	/// Returns the same instance this content fills, so a caller sees later updates made by the
	/// save coroutines.
	/// </summary>
	internal ResultInfo GetResultInfo()
	{
		return this.resultInfo;
	}

	#region [ StandardContentAdapter-[Festures] ]
	/// <summary>
	/// ステートマシンの初期化
	/// </summary>
	public override void OnInitialize(object delivery)
	{
		// Builds the background, sets up ResultInfo from the delivery (or from sample data when
		// there is none), creates the title, parks the common button and hides the mask.
		Debug.Log("MissionResultContent.OnInitialize() S");
		base.OnInitialize(delivery);

		// BG作成
		this.MenuBgCreate();

		// A null delivery sends setup to the sample-data path, and Open then skips both save
		// requests.
		this.contentDelivery = (MissionResultContentDelivery)delivery;
		if (this.contentDelivery != null)
		{
			SetupResultInfoFromDeliveryData(this.contentDelivery);
			// Logs each killed enemy id with its count. killEnemies must be non-null whenever a
			// delivery is given.
			foreach( var key in this.contentDelivery.killEnemies.Keys){
				Debug.Log( $"enemyId = {key}" +
					$" : killNum = {this.contentDelivery.killEnemies[key]}" 
				);
			}
		}
		else
		{
			SetupResultInfoTestData();
		}
		// タイトル作成
		this.TitleAmountCreate(this.atlas);

		// TweenPosの取得、初期化
		this.tweenPosCommonButton = this.panelCommonButton.gameObject.GetComponent<TweenPosSprite>();
		// Resetting to None means the first RunChangeMode(Result) has no previous page to hide or
		// end.
		this.mode = Mode.None;
		MenuUtility.InitTweenPosSprite(this.tweenPosCommonButton, 0.0f, -GlobalDefinition.SCREEN_UNDER);

		this.ReqDispMask(false);

		Debug.Log("MissionResultContent.OnInitialize() E");
	}

	/// <summary>
	/// ステートマシンの終了
	/// </summary>
	public override void OnFinalize()
	{
		// Only logs around the base finalization; no result state is released here.
		Debug.Log("MissionResultContent.OnFinalize() S");

		base.OnFinalize();

		Debug.Log("MissionResultContent.OnFinalize() E");
	}

	/// <summary>
	/// Order matters: base open, completion callback, wait for control, map load, save request,
	/// page-range trimming, then either the first page or the error dialog.
	/// </summary>
	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		Debug.Log("MissionResultContent.Open() S");
		// The content stays hidden while the base opens and the save runs. It becomes visible just
		// before the first page or the error dialog.
		LocalVisible = false;
		yield return StartCoroutine(base.Open());
		// The content manager is told the open has completed before the waits and network calls
		// below, which continue inside this coroutine afterwards.
		ContentManager.CallCompleted(onCompleted);

		// Polls once per frame until this content has management control and no quest or adventure
		// processing is running.
		while (!(this.ManagementControl && !QuestManager.IsInProgress && !AdventureManager.IsPlaying))
		{
			yield return null;
		}

		// The flag is raised before Load is called, so a callback that fires during Load still
		// leaves it cleared.
		this.isLightMapLoading = true;
		MapManager.Load(this.mapKey, this.mapParent.gameObject, () => this.isLightMapLoading = false);

		// Only real results are saved, and the delivery's raid flag picks the request. The
		// sample-data path never reaches this point with a delivery.
		if (this.contentDelivery != null)
		{
			if (!this.contentDelivery.raidMission)
			{
				yield return StartCoroutine(this.MissionSaveApi(this.contentDelivery));
			}
			else {
				yield return StartCoroutine(this.RaidMissionSaveApi(this.contentDelivery));
			}
		}
		// Shortens the page chain. Without quest statuses, BondResult gets the end button and the
		// flow ends at Quest. If there are also no bond events, BattleFriend gets the end button
		// and the flow ends at BondResult, so the pages run Result through BattleFriend.
		if( this.resultInfo.questStatusDataList == null || this.resultInfo.questStatusDataList.Count <= 0 )
		{
			this.buttonTextureNameData[(int)Mode.BondResult] = "ButtonMission";
			this.maxMode = Mode.Quest;
			if(this.resultInfo.bondResultEventInfos == null || this.resultInfo.bondResultEventInfos.Length <= 0 )
			{
				this.buttonTextureNameData[(int)Mode.BattleFriend] = "ButtonMission";
				this.maxMode = Mode.BondResult;
			}
		}
		// For raids, every button marked as the last one gets the raid texture instead. This runs
		// after the trimming above, so entries rewritten there are included.
		if( this.resultInfo.raidMission)
		{
			for( int i = 0; i < this.buttonTextureNameData.Length; i++)
			{
				if(this.buttonTextureNameData[i] == "ButtonMission")
				{
					this.buttonTextureNameData[i] = "uiButtonOperationsRoom";
				}
			}
		}
		if( !this.isError)
		{
			this.isTutorial = false;
			if( GameManager.InTutorial )
			{
				// Records the tutorial's result-scene step before any page is shown.
				yield return StartCoroutine(GameManager.SaveTutorialStateProcess(
					TutorialType.Basic, (int)((int)BasicSteps.RESULT_SCENE),
					null
				));
				this.isTutorial = true;
			}

			// Companion avatars for the BattleFriend page are created before the content becomes
			// visible.
			yield return StartCoroutine(this.scriptSubBattleFriend.CreateAvatar( this.resultInfo ));
			LocalVisible = true;
			// Starts the first page; later pages are reached through NextStep or
			// OnClickEvlatroButton.
			yield return StartCoroutine(RunChangeMode(Mode.Result));
		}
		else
		{
			// Despite its name, this holds the already translated message returned by GetText, not
			// a key.
			string errorMessageTextKey = null;
			switch (this.handlingError)
			{
				case HandlingError.RaidTimeOver:
				{
					errorMessageTextKey = MenuUtility.GetText("C_MENU_MISSIONRESULT_RAID_ALREADY_ENDED");
				}
				break;
				case HandlingError.RaidPracticeTimeOver:
				{
					errorMessageTextKey = MenuUtility.GetText("C_MENU_MISSIONRESULT_RAIDPRACTICE_ALREADY_ENDED");
				}
				break;
			}
			LocalVisible = true;
			// Any handlingError other than the two raid time-overs, such as None when the raid
			// category is neither Mission nor Practice, only logs an error. The flow moves on to
			// the next screen either way.
			if (errorMessageTextKey != null)
			{
				string titleText = MenuUtility.GetText("C_MENU_SYSTEMDIALOG_TITLE_ERROR");
				MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, errorMessageTextKey, this.gameObject );
				// Adds the localized error title as an extra label on the dialog, with a fixed
				// position and size.
				dialog.AddLabel(titleText, 0.0f, 180.0f, 45,45);
				yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
			}
			else
			{
				Debug.LogError($"MissionResultContent.Open : invalid handlingError[{this.handlingError}]");
			}

			// Leaves without showing any page. The raid save set nextScene to RaidSelect before
			// returning.
			ChangeContent();
		}
		Debug.Log("MissionResultContent.Open() E");
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		Debug.Log("MissionResultContent.ReqClose() S");

		// Clears friend avatars stored in PreloadManager before the base close runs, then reports
		// completion to the content manager.
		PreloadManager.ClearStoredFriendAvatar();

		yield return StartCoroutine(base.ReqClose());
		ContentManager.CallFinished(onFinished);
		Debug.Log("MissionResultContent.ReqClose() E");
	}
	#endregion

	#region [ Private ]
	/// <summary>
	/// Fills ResultInfo with fixed sample values when no delivery is given. Items are sorted the
	/// same way as on the real path, and the quest list is non-empty so Open keeps the Quest page.
	/// bondResultEventInfos stays null.
	/// </summary>
	internal void SetupResultInfoTestData()
	{
		this.resultInfo = new ResultInfo();
		this.resultInfo.missionId = 1;
		this.resultInfo.companyData1 = null;
		this.resultInfo.companyData2 = null;
		this.resultInfo.getExpBeforeLevel = 1;
		this.resultInfo.getExpBeforeLevelExp = 0;
		this.resultInfo.getExp = 10;
		this.resultInfo.getClassPointBeforeJobLevel = 1;
		this.resultInfo.getClassPointBeforeClassPoint = 0;
		this.resultInfo.getClassPoint = 10;
		this.resultInfo.getFriendPoint = 9999;
		this.resultInfo.getGill = 999;
		this.resultInfo.abilityKillCount = 10;
		this.resultInfo.sightKillCount = 99;
		this.resultInfo.abilityBonusGill = 500;
		this.resultInfo.sightBonusClassPoint = 990;
		this.resultInfo.clearTime = 300.0f;
		this.resultInfo.battleScore = 12345;

		this.resultInfo.oldBattleScore = 0;
		this.resultInfo.oldBattleRank = MissionData.Rank.RankC;

		this.resultInfo.getItems = new Dictionary<int, int>();
		this.resultInfo.getItems.Add(70001, 2);
		this.resultInfo.getItems.Add(10001, 2);
		this.resultInfo.getItems.Add(70002, 2);
		this.resultInfo.getItems.Add(51113, 2);
		this.resultInfo.getItems.Add(10005, 2);
		this.resultInfo.getItems.Add(70003, 3);
		this.resultInfo.getItems.Add(810003, 2);
		this.resultInfo.getItems.Add(10008, 2);
		this.resultInfo.getItems.Add(810005, 2);
		this.resultInfo.getItems.Add(1011, 3);
		this.resultInfo.getItems.Add(70004, 4);
		this.resultInfo.getItems.Add(810008, 2);
		this.resultInfo.getItems.Add(51101, 2);
		this.resultInfo.getItems.Add(70101, 4);
		this.resultInfo.getItems.Add(10011, 2);
		this.resultInfo.getItems.Add(810011, 2);
		this.resultInfo.getItems.Add(1040, 3);
		this.resultInfo.getItems.Add(70102, 4);
		this.resultInfo.getItems.Add(51110, 2);
		this.resultInfo.getItems.Add(1044, 3);
		this.resultInfo.getItems.Add(70103, 4);
		this.resultInfo.getItems.Add(70104, 4);
		this.resultInfo.getItems.Add(54007, 2);
		this.resultInfo.getItems.Add(74001, 2);
		this.resultInfo.getItems.Add(SystemItemDatabase.ID_FREE_CRYSTAL, 100);

		this.resultInfo.firstBadgeItems = new List<int>();
		this.resultInfo.firstBadgeItems.Add(51113);
		this.resultInfo.firstBadgeItems.Add(51101);
		this.resultInfo.firstBadgeItems.Add(54007);

		this.resultInfo.battleScoreItems = new List<KeyValuePair<int, int>>();
		this.resultInfo.battleScoreItems.Add(new KeyValuePair<int, int>(SystemItemDatabase.ID_FREE_CRYSTAL, 300));
		this.resultInfo.battleScoreItems.Add(new KeyValuePair<int, int>(70104, 2));
		this.resultInfo.battleScoreItems.Add(new KeyValuePair<int, int>(74001, 3));

		// Uses the same sort as the save path, so the ItemGet page sees the same ordering as with
		// real data.
		this.resultInfo.getItems = this.createSortedGetItems(this.resultInfo.getItems);

		this.resultInfo.pointDetailData = new MissionResultPointDetailData();


		this.resultInfo.questStatusDataList = new List<QuestStatusData>();
		this.resultInfo.questStatusDataList.Add(new QuestStatusData(101));
		this.resultInfo.questStatusDataList.Add(new QuestStatusData(102));
		this.resultInfo.questStatusDataList.Add(new QuestStatusData(103));
		this.resultInfo.termRankingData = new MissionResultTermRankingData();
		// Uses the first term ranking row, so TermRankingDatabase must hold at least one entry.
		this.resultInfo.termRankingData.term_ranking_id = Database<TermRankingDatabase, TermRankingData>.AllDataToArray[0].id;
		this.resultInfo.termRankingData.ranking_before = new RankingDetailData();
		this.resultInfo.termRankingData.ranking_before.rank_in_team = 10;
		this.resultInfo.termRankingData.ranking_before.user_rank = 100;
		this.resultInfo.termRankingData.ranking_after = new RankingDetailData();
		this.resultInfo.termRankingData.ranking_after.rank_in_team = 1;
		this.resultInfo.termRankingData.ranking_after.user_rank = 10;
		this.resultInfo.classPointRankingAfterRank = 1234123;
		this.resultInfo.raidMission = false;
		this.resultInfo.raidId = 90532;
		this.resultInfo.raidLevel = 111;
	}
	/// <summary>
	/// Copies only the values known before the server call. Gains, score, items, bond events and
	/// quest statuses are filled by the save coroutines, and questStatusDataList stays null until
	/// EndAlertStack runs.
	/// </summary>
	internal void SetupResultInfoFromDeliveryData( MissionResultContentDelivery deliveryData )
	{
		this.resultInfo = new ResultInfo();
		this.resultInfo.missionId = deliveryData.missionId;
		this.resultInfo.companyData1 = deliveryData.companyData1;
		this.resultInfo.companyData2 = deliveryData.companyData2;
		this.resultInfo.clearTime = deliveryData.clearTime;
		this.resultInfo.firstBadgeItems = deliveryData.firstBadgeItems;
		this.resultInfo.questStatusDataList = null;
		this.resultInfo.raidMission = deliveryData.raidMission;
		this.resultInfo.raidId = deliveryData.raidId;
		this.resultInfo.raidLevel = deliveryData.raidLevel;

		this.resultInfo.abilityKillCount = deliveryData.abilityKillCount;
		this.resultInfo.sightKillCount = deliveryData.sightKillCount;
	}

	/// <summary>
	/// Activates only the sub-view that matches mode and deactivates the rest. None or the end
	/// marker activates none.
	/// </summary>
	private void RenewActive()
	{
		bool blResult = (this.mode == Mode.Result);
		bool blScore = (this.mode == Mode.Score);
		bool blItemGet = (this.mode == Mode.ItemGet);
		bool blFriendCard = (this.mode == Mode.FriendCard);
		bool blBattleFriend = (this.mode == Mode.BattleFriend);
		bool blBondResult = (this.mode == Mode.BondResult);
		// The Quest view is shown only when Quest is a real page, meaning maxMode was not lowered
		// to Quest.
		bool blQuest = (this.mode == Mode.Quest && !(this.maxMode == Mode.Quest));

		Utility.SetActiveWithChildren(this.scriptSubResult.gameObject, blResult);
		Utility.SetActiveWithChildren(this.scriptSubScore.gameObject, blScore);
		Utility.SetActiveWithChildren(this.scriptSubItemGet.gameObject, blItemGet);
		Utility.SetActiveWithChildren(this.scriptSubFriendCard.gameObject, blFriendCard);
		Utility.SetActiveWithChildren(this.scriptSubBattleFriend.gameObject, blBattleFriend);
		Utility.SetActiveWithChildren(this.scriptSubBondResult.gameObject, blBondResult);
		Utility.SetActiveWithChildren(this.scriptSubQuest.gameObject, blQuest);
	}

	/// <summary>
	/// Hides and ends the current page, switches mode, then either finishes the flow (when nextMode
	/// is maxMode) or initializes and shows the new page with its title and page counter. Input is
	/// disabled for the whole switch and restored by RetControl on both exits.
	/// </summary>
	internal IEnumerator RunChangeMode(Mode nextMode)
	{
		Debug.Log("MissionResultContent.RunChangeMode() S " + this.mode + "->" + nextMode);
		SetControl(false);

		// Moving to the end marker skips the outro animations of the page, title and button, and
		// goes straight to the content change.
		if (nextMode != this.maxMode)
		{
			if (this.mode == Mode.Result)
			{
				this.scriptSubResult.ReqDispOut();
			}
			else if (this.mode == Mode.Score)
			{
				this.scriptSubScore.ReqDispOut();
			}
			else if (this.mode == Mode.ItemGet)
			{
				this.scriptSubItemGet.ReqDispOut();
			}
			else if (this.mode == Mode.FriendCard)
			{
				this.scriptSubFriendCard.ReqDispOut();
			}
			else if (this.mode == Mode.BattleFriend)
			{
				this.scriptSubBattleFriend.ReqDispOut();
			}
			else if (this.mode == Mode.BondResult)
			{
				this.scriptSubBondResult.ReqDispOut();
			}
			else if (this.mode == Mode.Quest)
			{
				this.scriptSubQuest.ReqDispOut();
			}
		}

		if (nextMode != this.maxMode)
		{
			this.TitleAmountReqDisp(false);

			this.ReqDispCommonButton(false);
		}

		// The tap hint is removed on every switch, including the final one.
		MenuUtility.Destroy(this.fingerTap);

		// 返答待ち
		if (nextMode != this.maxMode)
		{
			// The old page is ended only after the title has finished sliding out.
			while (!this.titleAmount.IsDispOutEnd())
			{
				yield return 0;
			}
		}

		// End is called on the old page in every case, including the jump to maxMode. When mode is
		// None, nothing is ended.
		if (this.mode == Mode.Result)
		{
			this.scriptSubResult.End();
		}
		else if (this.mode == Mode.Score)
		{
			this.scriptSubScore.End();
		}
		else if (this.mode == Mode.FriendCard)
		{
			this.scriptSubFriendCard.End();
		}
		else if (this.mode == Mode.ItemGet)
		{
			this.scriptSubItemGet.End();
		}
		else if (this.mode == Mode.BattleFriend)
		{
			this.scriptSubBattleFriend.End();
		}
		else if (this.mode == Mode.BondResult)
		{
			this.scriptSubBondResult.End();
		}
		else if (this.mode == Mode.Quest)
		{
			this.scriptSubQuest.End();
		}

		// Waits one frame between ending the old page and activating the new one.
		yield return 0;

		this.mode = nextMode;
		// Once mode equals maxMode, RenewActive has already hidden every page. ChangeContent then
		// starts the next screen and the coroutine stops.
		this.RenewActive();

		// 戻ってきたらシーン遷移開始
		if (this.mode == this.maxMode)
		{
			// 演出終了後にコンテンツ切り替え
			this.ChangeContent();
			this.RetControl();
			Debug.Log("MissionResultContent.RunChangeMode() E");
			yield break;
		}

		if (this.mode == Mode.Result)
		{
			this.scriptSubResult.Init(this.resultInfo);

			// Each page gets Init, then waits one frame before ReqDispIn.
			yield return 0;
			this.scriptSubResult.ReqDispIn();
		}
		else if (this.mode == Mode.Score)
		{
			this.scriptSubScore.Init(this.resultInfo);

			yield return 0;
			this.scriptSubScore.ReqDispIn();
		}
		else if (this.mode == Mode.FriendCard)
		{
			this.scriptSubFriendCard.Init();

			yield return 0;
			this.scriptSubFriendCard.ReqDispIn();
		}
		else if (this.mode == Mode.ItemGet)
		{
			this.scriptSubItemGet.Init(this.resultInfo.getItems, this.resultInfo.firstBadgeItems);
			
			yield return 0;
			this.scriptSubItemGet.ReqDispIn();
		}
		else if (this.mode == Mode.BattleFriend)
		{
			// Waits for the map loaded in Open. ReqDispIn is passed as a callback, so the page is
			// shown whenever the sub-view's Init calls it.
			while ( this.isLightMapLoading)
			{
				yield return 0;
			}

			yield return StartCoroutine(this.scriptSubBattleFriend.Init(this.resultInfo, () => { this.scriptSubBattleFriend.ReqDispIn();}));
		}
		else if (this.mode == Mode.BondResult)
		{
			// The flag is true when Quest is the end marker, meaning the bond result page is the
			// last one shown.
			this.scriptSubBondResult.Init(this.resultInfo, this.maxMode == Mode.Quest);

			yield return 0;

			SaveData saveData = SaveDataManager.Data;
			// When event-talk animation is enabled, loads a fixed map key onto this object and
			// waits for its callback before showing the page.
			if ( saveData.IsEnableEventTalkAnimation() )
			{
				bool isMapLoad = false;
				MapManager.Load("sch04_06", this.gameObject, ()=>isMapLoad = true);
				while (!isMapLoad)
				{
					yield return null;
				}
			}

			this.scriptSubBondResult.ReqDispIn();
		}
		else if (this.mode == Mode.Quest)
		{
			SaveData saveData = SaveDataManager.Data;
			if ( saveData.IsEnableEventTalkAnimation() ){
				// The Quest page loads its map without waiting, and shows the page whether or not
				// loading has finished.
				MapManager.Load( "sho01_01", this.gameObject, null );
			}
			this.scriptSubQuest.Init(this.resultInfo);
			yield return 0;
			this.scriptSubQuest.ReqDispIn();
		}

		// The title and page counter are set after the page starts showing. The raid table
		// replaces the normal one for raid missions.
		int pageCurrentNo, pageMaxNo;
		this.GetPageCurrentAndPageMax(this.mode, out pageCurrentNo, out pageMaxNo);
		var titleAmountType = this.missionTitleAmountTypeData[(int)this.mode];
		if( this.resultInfo.raidMission )
		{
			titleAmountType = this.raidTitleAmountTypeData[(int)this.mode];
		}

		this.TitleAmountChange(titleAmountType);
		this.TitleAmountSetPageNum(pageCurrentNo, pageMaxNo);
		// Title types of None, such as on BondResult, keep the title hidden.
		this.TitleAmountReqDisp(titleAmountType != MenuTitleAmount.Type.None);

		// Waits for the title to finish only when its tween is actually moving in.
		if (this.titleAmount.Tween.IsStatusIn())
		{
			while (!this.titleAmount.IsDispInEnd())
			{
				yield return 0;
			}
		}

		this.RetControl();

		Debug.Log("MissionResultContent.RunChangeMode() E");
	}

	/// <summary>
	/// Maps nextScene to a content type and delivery. MissionSelect opens the mission's area
	/// outside the tutorial and Home otherwise. Evlatro uses the type stored by
	/// OnClickEvlatroButton. RaidSelect opens RaidContent, and anything else opens Home.
	/// </summary>
	internal void ChangeContent()
	{
		System.Type contentType = typeof(HomeContent);
		object deliveryData = null;
		if (this.nextScene == NextScene.MissionSelect)
		{
			if (this.contentDelivery != null)
			{
				if( !GameManager.InTutorial ){
					var missionData = Database<MissionDatabase, MissionData>.Get(this.contentDelivery.missionId);
					// Opens mission select on the area stage of the finished mission's area,
					// passing the mission id so that mission can be focused.
					MissionSelectContentDelivery tmpDeliveryData = new MissionSelectContentDelivery(MissionSelectContent.SubScene.AreaStage, missionData.area_id, GlobalDefinition.INVALID_ID, this.contentDelivery.missionId);
					contentType = typeof(MissionSelectContent);
					deliveryData = tmpDeliveryData;
				}else
				{
					contentType = typeof(HomeContent);
					deliveryData = null;
				}
			}
			else
			{
				contentType = typeof(HomeContent);
			}
		}
		else if (this.nextScene == NextScene.Evlatro)
		{
			contentType =this.nextSceneEvlatroContentType;
		}
		else if( this.nextScene == NextScene.RaidSelect)
		{
			contentType = typeof(RaidContent);
		}
		else
		{
			contentType = typeof(HomeContent);
		}

		// When the delivery carries a post-mission event id or an event raid id, the switch goes
		// through MissionResultEventContent, which carries the chosen type and delivery along for
		// later. Otherwise the chosen content opens directly.
		if (this.contentDelivery == null || (this.contentDelivery.missionPostEventId == GlobalDefinition.INVALID_ID && this.contentDelivery.eventRaidId == GlobalDefinition.INVALID_ID ))
		{
			ContentManager.ReqChangeContentFromClass(contentType, deliveryData);
		}
		else
		{
			MissionResultEventContentDelivery resultEventDelivery = new MissionResultEventContentDelivery();
			resultEventDelivery.transContentType = contentType;
			resultEventDelivery.transContentDeliveryData = deliveryData;
			resultEventDelivery.eventId = this.contentDelivery.missionPostEventId;
			resultEventDelivery.eventRaidId = this.contentDelivery.eventRaidId;
			ContentManager.ReqChangeContentFromClass(typeof(MissionResultEventContent), resultEventDelivery);
		}
	}
	#endregion

	#region [Buttons / Timer]
	/// <summary>
	/// Acts only when the requested state differs from the tween's current one. On show, the
	/// texture comes from the current mode. The button is left greyed out with its collider off, so
	/// SetEnableCommonButton(true) is needed before it can be clicked.
	/// </summary>
	internal void ReqDispCommonButton(bool blIn)
	{
		if (blIn && !this.tweenPosCommonButton.dispIn)
		{
			string buttonTextureName = this.buttonTextureNameData[(int)mode];
			if (buttonTextureName != null)
			{
				// In the tutorial, the page just before the end marker shows the back icon instead
				// of the texture. For example, with maxMode Quest (6), the BondResult page (5)
				// gets it.
				if ( ( (int)this.mode == ((int)this.maxMode - 1) ) && this.isTutorial )
				{
					this.spriteCommonButtonBase.spriteName = "IconBack";
					this.spriteCommonButton.enabled = false;
				}
				else
				{
					MenuUtility.ChangeSpriteTexture(this.spriteCommonButton, buttonTextureName);
				}
				this.tweenPosCommonButton.DispIn();
				this.tweenPosCommonButton.gameObject.SetActive(false);
				this.tweenPosCommonButton.gameObject.SetActive(true);
			}
			this.SetEnableCommonButton(false);
		}
		else if (!blIn && this.tweenPosCommonButton.dispIn)
		{
			this.tweenPosCommonButton.DispOut();
		}
	}

	/// <summary>
	/// Shows or hides the mask object together with its children.
	/// </summary>
	internal void ReqDispMask(bool blDisp)
	{
		Utility.SetActiveWithChildren(this.spriteMask.gameObject, blDisp);
	}

	/// <summary>
	/// Saves a normal mission result and turns the reply into ResultInfo. Gains are reply values
	/// minus a user snapshot taken before the request. For example, exp of 1200 before and 1500
	/// after gives getExp 300. Quest counter updates run between StartAlertStack and EndAlertStack
	/// so the resulting statuses can be collected.
	/// </summary>
	private IEnumerator MissionSaveApi(MissionResultContentDelivery deliveryData)
	{
		if (deliveryData == null)
		{
			yield break;
		}
		// クエスト状況をAPIレスポンスから更新する間は
		//　クエストモードを一時的に有効にする
		QuestManager.StartAlertStack();

		// apiレスポンス前のプレイヤー情報を保持
		UserData successApiBeforeUserData = GameManager.UserData.Value;

		// リザルト前のバトルスコア情報を保持
		MissionStatusData missionStatus = GameManager.MissionStatuses.GetListItemAtType(deliveryData.missionId);
		// The old score and rank are read before the save, so the rank-reward loop below compares
		// them with the new score.
		this.resultInfo.oldBattleScore = missionStatus.total_score;
		this.resultInfo.oldBattleRank = missionStatus.GetRank();

		MissionData missionData = Database<MissionDatabase, MissionData>.Get(deliveryData.missionId);

		var sendData = new MessageMissionSaveTransactionGetRank.MessageSendData();
		sendData.transaction_id = deliveryData.transactionId;
		sendData.mission_id = deliveryData.missionId;
		sendData.clear_quest_ids = new List<int>();
		sendData.received_items = deliveryData.getItems;
		// オフハンドとお供のユーザーID
		sendData.company_user_ids = new List<int>();
		// Always sends two entries, using 0 for a missing companion.
		sendData.company_user_ids.Add(deliveryData.companyData1 != null ? deliveryData.companyData1.user.id : 0);
		sendData.company_user_ids.Add(deliveryData.companyData2 != null ? deliveryData.companyData2.user.id : 0);
		// Kill counts are capped by the mission's maximum; for example, 12 ability kills with a
		// maximum of 10 sends 10.
		sendData.ability_used_time = Math.Min(deliveryData.abilityKillCount, missionData.ability_used_time_max);
		sendData.sight_used_time = Math.Min(deliveryData.sightKillCount, missionData.sight_used_time_max);
		sendData.used_bond_ability_npc_ids = deliveryData.useBondAbilityIds;
		// Converts seconds to whole milliseconds. For example, 83.25 becomes 83250, and any
		// fraction of a millisecond is dropped by the cast.
		sendData.clear_time = (int)(this.resultInfo.clearTime*1000);

		var msg = new MessageMissionSaveTransactionGetRank(sendData);
		msg.isLoadingOn = true;
		// Runs the request with a loading display; on error, MenuMessage is told to use its Exit
		// action.
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Exit));

		// ネットワーク待ち時間のダミー
		yield return new WaitForSeconds(0.1f);

		var successApiReceiveData = msg.Result as MessageMissionSaveTransactionGetRank.MessageRecieveData;

		// ミッション結果からクラスポイントのランキング情報取得
		var successApiRecieveDataClassPointRanking = 0;
		// The class point ranking stays 0 when the request failed or the reply has no rank.
		if (msg.isSuccess && successApiReceiveData.rank.HasValue)
		{
			successApiRecieveDataClassPointRanking = successApiReceiveData.rank.Value;
		}

		// クリア時の獲得経験値
		this.resultInfo.getExpBeforeLevel = successApiBeforeUserData.level;
		this.resultInfo.getExpBeforeLevelExp = successApiBeforeUserData.level_exp;
		this.resultInfo.getExp = successApiReceiveData.user.exp - successApiBeforeUserData.exp;
		// クリア時の獲得階級ポイント
		this.resultInfo.getClassPointBeforeJobLevel = successApiBeforeUserData.job_level;
		this.resultInfo.getClassPointBeforeClassPoint = successApiBeforeUserData.class_point_phase;
		this.resultInfo.getClassPoint = successApiReceiveData.user.class_point_phase - successApiBeforeUserData.class_point_phase;
		// クリア時の獲得フレンドポイント
		this.resultInfo.getFriendPoint = successApiReceiveData.point_detail.base_friend_point;
		// クリア時の獲得ギル
		this.resultInfo.getGill = successApiReceiveData.user.gill - successApiBeforeUserData.gill;
		// クリア時のポイントの詳細情報
		this.resultInfo.pointDetailData = successApiReceiveData.point_detail;
		// クリア時の称号ランキング情報
		this.resultInfo.termRankingData = successApiReceiveData.term_ranking;
		// クリア時の階級ランキング情報
		this.resultInfo.classPointRankingAfterRank = successApiRecieveDataClassPointRanking;
		// 回避ギルボーナス
		this.resultInfo.abilityBonusGill = successApiReceiveData.ability_bonus;
		// 未来視クラポボーナス
		this.resultInfo.sightBonusClassPoint = successApiReceiveData.sight_bonus;

		{
			// イベント絆情報の取得
			this.resultInfo.bondResultEventInfos = new BondResultInfo[successApiReceiveData.bond_event_ids.Count]; 
			// Reads bond_event_ids and bond_event_npcs in parallel by index, so the npc list needs
			// at least as many entries. The delta is looked up in BondEventNpcBondInfo by npc id.
			for (int indx = 0; indx < successApiReceiveData.bond_event_ids.Count; ++indx)
			{
				long eventId = successApiReceiveData.bond_event_ids[indx];
				var npcData = successApiReceiveData.bond_event_npcs[indx];
				int npcId = npcData.npc_id;
				this.resultInfo.bondResultEventInfos[indx] = new BondResultInfo();
				this.resultInfo.bondResultEventInfos[indx].eventId = eventId;
				this.resultInfo.bondResultEventInfos[indx].eventNpcId = npcId;		
				this.resultInfo.bondResultEventInfos[indx].afterEventBond = npcData.bond;
				this.resultInfo.bondResultEventInfos[indx].deltaEventBond = msg.BondEventNpcBondInfo[npcId];

			}
		}

		// バトルスコア
		//	stageの処理で処理されるが演出の都合でMissionResultCon側で保持する
		this.resultInfo.battleScore = successApiReceiveData.total_score;
		// 入手アイテムマスター情報
		this.resultInfo.getItems = msg.ItemInfo;

		// バトルスコアのランク配布アイテムをマージする
		this.resultInfo.battleScoreItems = new List<KeyValuePair<int, int>>();
		// Moves each rank reward earned by this run out of getItems and into battleScoreItems, so
		// score rewards are shown separately. Step i checks the rank i+1 being reached. If the
		// rank values run C, B, A, S in steps of one, a rise from C to A moves the B and A
		// rewards. No reward moves when the rank did not rise.
		int newRank = (int)missionData.GetRank(this.resultInfo.battleScore);
		int oldRank = (int)this.resultInfo.oldBattleRank;
		for (int i = oldRank; i < newRank; i++)
		{
			if (i + 1 == (int)MissionData.Rank.RankB && missionData.rank_b_item_id != GlobalDefinition.INVALID_ID)
			{
				this.resultInfo.battleScoreItems.Add(new KeyValuePair<int, int>(missionData.rank_b_item_id, missionData.rank_b_item_num));
				this.RemoveGetItems(ref this.resultInfo.getItems, missionData.rank_b_item_id, missionData.rank_b_item_num);
			}
			else if (i + 1 == (int)MissionData.Rank.RankA && missionData.rank_a_item_id != GlobalDefinition.INVALID_ID)
			{
				this.resultInfo.battleScoreItems.Add(new KeyValuePair<int, int>(missionData.rank_a_item_id, missionData.rank_a_item_num));
				this.RemoveGetItems(ref this.resultInfo.getItems, missionData.rank_a_item_id, missionData.rank_a_item_num);
			}
			else if (i + 1 == (int)MissionData.Rank.RankS && missionData.rank_s_item_id != GlobalDefinition.INVALID_ID)
			{
				this.resultInfo.battleScoreItems.Add(new KeyValuePair<int, int>(missionData.rank_s_item_id, missionData.rank_s_item_num));
				this.RemoveGetItems(ref this.resultInfo.getItems, missionData.rank_s_item_id, missionData.rank_s_item_num);
			}
		}
		// マージ後のアイテム情報をソートしておく
		this.resultInfo.getItems = this.createSortedGetItems(this.resultInfo.getItems);

		// Event raid missions skip the per-enemy quest counts. Sight and ability kill counts are
		// updated for every mission.
		bool isEventRaid = Database<MissionDatabase, MissionData>.Get(deliveryData.missionId).event_raid_enemy != 0;

		if (isEventRaid)
		{
			// スルー
		}
		else
		{
			// 敵の種類別討伐数
			foreach (int enemyId in deliveryData.killEnemies.Keys)
			{
				// Each enemy id is counted with its kill number, one awaited update at a time.
				int target = enemyId;
				var add = deliveryData.killEnemies[enemyId];
				yield return StartCoroutine(QuestManager.UpdateQuestCount(QuestRequirementCategory.Enemy, target, add));
			}
		}

		// 未来視討伐数
		{
			int target = GlobalDefinition.INVALID_ID;
			var add = deliveryData.sightKillCount;
			yield return StartCoroutine(QuestManager.UpdateQuestCount(QuestRequirementCategory.SightKill, target, add));
		}

		// アビ討伐数
		{
			int target = GlobalDefinition.INVALID_ID;
			var add = deliveryData.abilityKillCount;
			yield return StartCoroutine(QuestManager.UpdateQuestCount(QuestRequirementCategory.AbilityKill, target, add));
		}

		// クリアしたミッションのクエスト状況
		//　クエスト状況アラートスタックを見ることで取得している
		this.resultInfo.questStatusDataList = QuestManager.EndAlertStack();
	}
	/// <summary>
	/// Raid version of the save. Caps use the raid level's limits, and there is no battle score,
	/// rank reward split or per-enemy count. On a time-over it sets isError, the handling error and
	/// RaidSelect, and returns before any gains or quest statuses are written.
	/// </summary>
	private IEnumerator RaidMissionSaveApi(MissionResultContentDelivery deliveryData )
	{
		if( deliveryData == null)
		{
			yield break;
		}
		// クエスト状況をAPIレスポンスから更新する間は
		//　クエストモードを一時的に有効にする
		QuestManager.StartAlertStack();

		// apiレスポンス前のプレイヤー情報を保持
		UserData successApiBeforeUserData = GameManager.UserData.Value;

		// レイド情報の取得
		var raidData = Database<RaidDatabase, RaidData>.Get(deliveryData.raidId);

		// レイドレベルの情報取得
		var raidLevelData = RaidLevelDatabase.GetFromGroupLv(raidData.raid_level_group_id, deliveryData.raidLevel );

		// The raid request sends success and enemy damage instead of a mission id and clear time.
		// Kill counts are capped by the raid level data found through the raid's level group and
		// the delivered level.
		var sendData = new MessageRaidSaveTransactionGetRank.MessageSendData();
		sendData.transaction_id = deliveryData.transactionId;
		sendData.success = deliveryData.success;
		sendData.raid_enemy_damage = deliveryData.raid_enemy_damage;
		sendData.company_user_ids = new List<int>();
		// A missing companion is sent as 0, so the list always has two entries.
		if( deliveryData.companyData1 != null )
		{
			sendData.company_user_ids.Add( deliveryData.companyData1.user.id);
		}
		else
		{
			sendData.company_user_ids.Add( 0 );
		}
		if (deliveryData.companyData2 != null)
		{
			sendData.company_user_ids.Add(deliveryData.companyData2.user.id);
		}
		else
		{
			sendData.company_user_ids.Add(0);
		}
		sendData.ability_ids = deliveryData.ability_ids;
		sendData.taken_job_ability_ids = deliveryData.taken_job_ability_ids;
		sendData.ability_used_time = Math.Min(deliveryData.abilityKillCount, raidLevelData.ability_used_time_max);
		sendData.sight_used_time = Math.Min(deliveryData.sightKillCount, raidLevelData.sight_used_time_max);
		sendData.used_bond_ability_npc_ids = deliveryData.useBondAbilityIds;

		var msg = new MessageRaidSaveTransactionGetRank(sendData);
		msg.isLoadingOn = true;
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Exit));

		// ネットワーク待ち時間のダミー
		yield return new WaitForSeconds(0.1f);

		// A time-over reply chooses the dialog by raid category. Only the Mission and Practice
		// categories get a handling error.
		if (msg.IsAlreadyTimeOver)
		{
			this.isError = true;
			if( raidData.category_id == RaidCategory.Mission)
			{
				this.handlingError = HandlingError.RaidTimeOver;
			}else if( raidData.category_id == RaidCategory.Practice )
			{
				this.handlingError = HandlingError.RaidPracticeTimeOver;
			}
			
			this.nextScene = NextScene.RaidSelect;
			yield break;
		}

		var successApiReceiveData = msg.Result as MessageRaidSaveTransactionGetRank.MessageRecieveData;

		// ミッション結果からクラスポイントのランキング情報取得
		var successApiRecieveDataClassPointRanking = 0;
		if (msg.isSuccess && successApiReceiveData.rank.HasValue)
		{
			successApiRecieveDataClassPointRanking = successApiReceiveData.rank.Value;
		}

		// クリア時の獲得経験値
		this.resultInfo.getExpBeforeLevel = successApiBeforeUserData.level;
		this.resultInfo.getExpBeforeLevelExp = successApiBeforeUserData.level_exp;
		this.resultInfo.getExp = successApiReceiveData.user.exp - successApiBeforeUserData.exp;
		// クリア時の獲得階級ポイント
		this.resultInfo.getClassPointBeforeJobLevel = successApiBeforeUserData.job_level;
		this.resultInfo.getClassPointBeforeClassPoint = successApiBeforeUserData.class_point_phase;
		this.resultInfo.getClassPoint = successApiReceiveData.user.class_point_phase - successApiBeforeUserData.class_point_phase;
		// クリア時の獲得フレンドポイント
		this.resultInfo.getFriendPoint = successApiReceiveData.point_detail.base_friend_point;
		// クリア時の獲得ギル
		this.resultInfo.getGill = successApiReceiveData.user.gill - successApiBeforeUserData.gill;
		// クリア時のポイントの詳細情報
		this.resultInfo.pointDetailData = successApiReceiveData.point_detail;
		// クリア時の称号ランキング情報
		this.resultInfo.termRankingData = successApiReceiveData.term_ranking;
		// クリア時の階級ランキング情報
		this.resultInfo.classPointRankingAfterRank = successApiRecieveDataClassPointRanking;
		// 回避ギルボーナス
		this.resultInfo.abilityBonusGill = successApiReceiveData.ability_bonus;
		// 未来視クラポボーナス
		this.resultInfo.sightBonusClassPoint = successApiReceiveData.sight_bonus;

		{
			// イベント絆情報の取得
			this.resultInfo.bondResultEventInfos = new BondResultInfo[successApiReceiveData.bond_event_ids.Count];
			for (int indx = 0; indx < successApiReceiveData.bond_event_ids.Count; ++indx)
			{
				long eventId = successApiReceiveData.bond_event_ids[indx];
				var npcData = successApiReceiveData.bond_event_npcs[indx];
				int npcId = npcData.npc_id;
				this.resultInfo.bondResultEventInfos[indx] = new BondResultInfo();
				this.resultInfo.bondResultEventInfos[indx].eventId = eventId;
				this.resultInfo.bondResultEventInfos[indx].eventNpcId = npcId;
				this.resultInfo.bondResultEventInfos[indx].afterEventBond = npcData.bond;
				this.resultInfo.bondResultEventInfos[indx].deltaEventBond = msg.BondEventNpcBondInfo[npcId];

			}
		}

		// 入手アイテムマスター情報
		this.resultInfo.getItems = this.createSortedGetItems(msg.ItemInfo);

		// 未来視討伐数
		{
			// Sight and ability kill quest counts are updated; raids have no per-enemy counting
			// here.
			int target = GlobalDefinition.INVALID_ID;
			var add = deliveryData.sightKillCount;
			yield return StartCoroutine(QuestManager.UpdateQuestCount(QuestRequirementCategory.SightKill, target, add));
		}

		// アビ討伐数
		{
			int target = GlobalDefinition.INVALID_ID;
			var add = deliveryData.abilityKillCount;
			yield return StartCoroutine(QuestManager.UpdateQuestCount(QuestRequirementCategory.AbilityKill, target, add));
		}

		// クリアしたミッションのクエスト状況
		//　クエスト状況アラートスタックを見ることで取得している
		this.resultInfo.questStatusDataList = QuestManager.EndAlertStack();

		// Set only after a successful raid save, so the flow returns to raid selection.
		this.nextScene = NextScene.RaidSelect;
	}

	/// <summary>
	/// Subtracts a reward count from an item's total and removes the entry when it reaches zero.
	/// For example, 5 held minus 2 leaves 3, while 2 held minus 3 logs an error and removes the
	/// item. A missing id is logged and nothing changes.
	/// </summary>
	private void RemoveGetItems(ref Dictionary<int, int> getItems, int itemId, int count)
	{
		if (!getItems.ContainsKey(itemId))
		{
			Debug.LogError("invalid get the battle score item!!" + itemId);
			return;
		}

		getItems[itemId] -= count;
		int itemCount = getItems[itemId];
		if (itemCount == 0)
		{
			getItems.Remove(itemId);
		}
		else if (itemCount < 0)
		{
			Debug.LogError("invalid get the battle score item count" + itemCount);
			getItems.Remove(itemId);
		}
	}

	/// <summary>
	/// Shows result navigation with the localized text for the key, the given voice and the fixed
	/// NPC id. autoHide is set to 0.
	/// </summary>
	internal void StartNaviText(string textKey, NavigationMenu.Voice voice = NavigationMenu.Voice.None)
	{
		var naviId = NavigationID.ResultComplete;
		Dictionary<string, object> option = new Dictionary<string, object>();
		option.Add("text", MenuUtility.GetText(textKey));
		option.Add("vc", voice);
		option.Add("npcId", this.TutorialNavigationNpcId);
		option.Add("autoHide", 0);
		NavigationManager.StartNavi(naviId, null, option);
	}

	/// <summary>
	/// Replaces any previous tap hint with a new one on the common button, at offset (-190, 60).
	/// </summary>
	internal void StartTapCommonButton()
	{
		MenuUtility.Destroy(this.fingerTap);
		this.fingerTap = MenuUtility.FingerTapCreate(this.colliderCommonButton.gameObject, -190, 60);
	}

	/// <summary>
	/// False greys both sprites and turns the collider off, so the button shows as disabled and
	/// cannot be clicked.
	/// </summary>
	internal void SetEnableCommonButton(bool value)
	{
		var col = Color.white;
		if (!value)
		{
			col = Color.gray;
		}
		this.spriteCommonButton.color = col;
		this.spriteCommonButtonBase.color = col;
		this.colliderCommonButton.enabled = value;
	}

	/// <summary>
	/// Gives the bond result sub-view its page number and total, using the same skip rules as the
	/// title counter.
	/// </summary>
	internal void GetBondResultPageNoAndPageMax(out int buffCurrentNum, out int buffMaxNum)
	{
		GetPageCurrentAndPageMax( Mode.BondResult, out buffCurrentNum, out buffMaxNum );
	}
	/// <summary>
	/// Starts from page = (int)mode + 1 and total = (int)maxMode, then subtracts one for each
	/// skipped page type: from the page number if mode is past it, and from the total if maxMode is
	/// past it. For example, a normal mission with every page present and mode ItemGet (3) starts
	/// at 4 of 7 and becomes 3 of 6 after the FriendCard skip.
	/// </summary>
	private void GetPageCurrentAndPageMax(Mode mode, out int buffCurrentNum, out int buffMaxNum)
	{
		buffCurrentNum = (int)mode + 1;
		buffMaxNum = (int)this.maxMode;
		if (!this.isRescue)
		{
			if(mode > Mode.FriendCard)
			{
				--buffCurrentNum;
			}
			if(this.maxMode > Mode.FriendCard)
			{
				--buffMaxNum;
			}
		}
		// レイドならランキング獲得ないでOK
		if (this.resultInfo.raidMission)
		{
			// Raids skip the Score page, matching the skip in NextStep.
			if( mode > Mode.Score)
			{
				--buffCurrentNum;
			}
			if( this.maxMode > Mode.Score)
			{
				--buffMaxNum;
			}
		}
		// An empty item list skips ItemGet; getItems must be non-null here.
		if (this.resultInfo.getItems.Count <= 0)
		{
			if(mode > Mode.ItemGet)
			{
				--buffCurrentNum;
			}
			if(this.maxMode > Mode.ItemGet)
			{
				--buffMaxNum;
			}
		}

		// BattleFriend is skipped only when both companions are missing.
		if (this.resultInfo.companyData1 == null && this.resultInfo.companyData2 == null)
		{
			if(mode > Mode.BattleFriend)
			{
				--buffCurrentNum;
			}
			if(this.maxMode > Mode.BattleFriend) 
			{
				--buffMaxNum;
			}
		}
		// イベント絆ストーリー
		if (this.resultInfo.bondResultEventInfos == null || this.resultInfo.bondResultEventInfos.Length <= 0 )
		{
			if (mode > Mode.BondResult)
			{
				--buffCurrentNum;
			}
			if (this.maxMode > Mode.BondResult)
			{
				--buffMaxNum;
			}
		}


		
	}

	/// <summary>
	/// Pass-through to the bond result sub-view, like the next two getters.
	/// </summary>
	internal int GetCurrentBondResultNpcId(){
		return this.scriptSubBondResult.GetCurrentBondResultNpcId();
	}
	internal int GetCurrentBondResultAfterBond()
	{
		return this.scriptSubBondResult.GetCurrentBondResultAfterBond();
	}
	internal int GetCurrentBondResultDeltaBond()
	{
		return this.scriptSubBondResult.GetCurrentBondResultDeltaBond();
	}
	/// <summary>
	/// 入手アイテムマスター情報をレアリティ降順、カテゴリ順でソートする。
	/// </summary>
	private Dictionary<int, int> createSortedGetItems(Dictionary<int, int> rawGetItems)
	{
		// Groups ids by rarity, then walks from the highest rarity index down. Within each rarity,
		// items are emitted in the category order listed below, and any leftovers follow in their
		// original order. The returned dictionary is filled in that final order. Every id must
		// exist in ItemDatabase, and its rarity value must be below MAX.
		LinkedList<int>[] rarityGroup = new LinkedList<int>[(int)RarityCategory.MAX];
		for( int i = 0; i < rarityGroup.Length; i++)
		{
			rarityGroup[i] = new LinkedList<int>();
		}

		foreach (int id in rawGetItems.Keys)
		{
			RarityCategory rarity = ItemDatabase.GetRarityCategory( id );
			rarityGroup[(int)rarity].AddLast(id);
		}

		LinkedList<KeyValuePair<int, int>> listItems = new LinkedList<KeyValuePair<int, int>>();
		// カテゴリ順でソート後にKeyValuePairのリストに格納（SRートからコモン順）
		ItemCategory[] sortedCategoies = new ItemCategory[]
		{
			ItemCategory.Consumable,
			ItemCategory.Figure,
			ItemCategory.Equippable,
			ItemCategory.Ability,
			ItemCategory.ItemSynthRecipe,
			ItemCategory.Material,
			ItemCategory.House,
			ItemCategory.System
		};
		// The highest index is processed first, so higher rarity categories come first.
		for(int i = (int)RarityCategory.MAX -1; i >= 0; i--)
		{
			LinkedList<int> sameRarity = rarityGroup[i];
			for(int j = 0; j < sortedCategoies.Length;j++)
			{
				LinkedListNode<int> node = sameRarity.First;
				while( node != null )
				{
					var itemId = node.Value;
					var itemData = Database<ItemDatabase, ItemData>.Get(itemId);
					if(itemData.category_id == sortedCategoies[j])
					{
						listItems.AddLast(new KeyValuePair<int, int>(itemId, rawGetItems[itemId]));
						// The next node is read before the current one is removed, so the walk
						// continues without skipping entries.
						LinkedListNode<int> next = node.Next;
						sameRarity.Remove(node);
						node = next;
						continue;
					}
					else
					{
						node = node.Next;
					}
				}
				
			}
			// Items whose category is not in the list keep their order and are placed after the
			// listed categories of the same rarity.
			foreach( int id in sameRarity )
			{
				listItems.AddLast(new KeyValuePair<int, int>(id, rawGetItems[id]));
			}
			sameRarity.Clear();
			
		}

		Dictionary<int,int> sortedGetItems = new Dictionary<int, int>();
		foreach( KeyValuePair<int, int> item in listItems )
		{
			sortedGetItems.Add(item.Key, item.Value);
		}


		return sortedGetItems;
	}

	/// <summary>
	/// Clicks are ignored unless the button has been shown.
	/// </summary>
	internal IEnumerator OnClickCommonButton()
	{
		if (!this.tweenPosCommonButton.dispIn)
		{
			yield break;
		}

		yield return StartCoroutine(NextStep());
	}

	/// <summary>
	/// Picks mode + 1, then applies the skips in enum order so each can feed into the next. Every
	/// skip applies only when the target lies before maxMode, so the end marker is never passed.
	/// Example for a raid on the Result page: Score goes to FriendCard, then to ItemGet; with no
	/// items it goes to BattleFriend; with no companions to BondResult; with no bond events to
	/// Quest.
	/// </summary>
	internal IEnumerator NextStep()
	{
		Debug.Log("MissionResultContent.OnClickCommonButton() S");

		this.SetControl(false);

		Mode nextMode = (Mode)((int)this.mode + 1);
		
		// 次に進む続きがスコア
		if (this.resultInfo.raidMission &&  nextMode == Mode.Score && this.maxMode > Mode.Score)
		{
			// 下の処理と合わせて、スコアをスキップしている。
			nextMode = (Mode)((int)nextMode + 1);
		}

		// While isRescue is false, the FriendCard page is always skipped.
		if( this.isRescue == false && (nextMode == Mode.FriendCard && (int)this.maxMode > (int)Mode.FriendCard ))
		{
			nextMode = (Mode)((int)nextMode + 1);
		}

		if( (nextMode == Mode.ItemGet && (int)this.maxMode > (int)Mode.ItemGet ) && this.resultInfo.getItems.Count <= 0)
		{
			nextMode = (Mode)((int)nextMode + 1);
		}

		if ( (nextMode == Mode.BattleFriend && (int)this.maxMode > (int)Mode.BattleFriend) && this.resultInfo.companyData1 == null && this.resultInfo.companyData2 == null )
		{
			nextMode = (Mode)((int)nextMode + 1);
		}
		// Without bond events, the flow moves on from BondResult to Quest.
		if((nextMode == Mode.BondResult && (int)this.maxMode > (int)Mode.BondResult) )
		{
			if (this.resultInfo.bondResultEventInfos == null || this.resultInfo.bondResultEventInfos.Length <= 0)
			{
				nextMode = (Mode)((int)nextMode + 1);
			}
		}

		yield return StartCoroutine(this.RunChangeMode(nextMode));

		this.RetControl();
		Debug.Log("MissionResultContent.OnClickCommonButton() E");
	}

	/// <summary>
	/// Jumps straight to the end marker, skipping any remaining pages. It stores the content type
	/// that ChangeContent will open for NextScene.Evlatro.
	/// </summary>
	internal IEnumerator OnClickEvlatroButton(Type content)
	{
		Debug.Log("MissionResultContent.OnClickEvlatroButton() S");

		this.SetControl(false);

		this.nextScene = NextScene.Evlatro;
		this.nextSceneEvlatroContentType = content;
		yield return StartCoroutine(this.RunChangeMode(this.maxMode));

		this.RetControl();
		Debug.Log("MissionResultContent.OnClickEvlatroButton() E");

	}

	/// <summary>
	/// Mask taps are forwarded only on the Result and Score pages; every other page ignores them.
	/// </summary>
	internal void OnClickMask()
	{
		if (this.mode == Mode.Result)
		{
			this.scriptSubResult.OnClickMask();
		}
		else if (this.mode == Mode.Score)
		{
			this.scriptSubScore.OnClickMask();
		}
		else if (this.mode == Mode.ItemGet)
		{
			// #73863 [絆]アイテム獲得時に絆カードの操作でアイテム獲得画面めくり操作を見送る
		}
		else if (this.mode == Mode.FriendCard)
		{
			// 操作は不可
		}
		else if (this.mode == Mode.BattleFriend)
		{
			// #73863 [絆]アイテム獲得時に絆カードの操作でアイテム獲得画面めくり操作を見送る
		}
		else if (this.mode == Mode.BondResult)
		{
			// #73863 [絆]アイテム獲得時に絆カードの操作でアイテム獲得画面めくり操作を見送る
		}
		else if( this.mode == Mode.Quest)
		{
			// #73863 [絆]アイテム獲得時に絆カードの操作でアイテム獲得画面めくり操作を見送る
		}
	}
	#endregion
}
