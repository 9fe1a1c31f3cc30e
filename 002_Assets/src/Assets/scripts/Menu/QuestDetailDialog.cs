/*
 * Fills a quest detail panel from quest, status, history and award data, then keeps its deadline
 * text refreshed. Every Init overload ends in the nine-argument Init. That method stores the data
 * in fields and resets widgets to a baseline. It then picks a background, action button and click
 * handler from the collaboration status, completion, time-out and accept status. After that it
 * fills the NPC icon, reward slots, deadline and three condition rows, and finally offsets draw
 * depth. RenewActive and Update read the fields that Init stores, so Init must run first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  クエスト詳細ダイアログ
/// </summary>
[System.Serializable]
internal sealed class QuestDetailDialog : MonoBehaviour
{
    #region 定数
	/// <summary> 経験値表示位置 </summary>
	internal static readonly Vector3 DEFAULT_POS_EXP = new Vector3( 76.0f, 176.0f, 0.0f );
	/// <summary>
	/// The TOP_ variants sit 26 units higher (202 against 176); Init switches to them when no area
	/// or reporter line is shown, moving the experience and reward blocks up into the freed space.
	/// </summary>
	internal static readonly Vector3 TOP_POS_EXP = new Vector3( 76.0f, 202.0f, 0.0f );

	/// <summary> 報酬表示位置 </summary>
	internal static readonly Vector3 DEFAULT_POS_REWARD = new Vector3( -198.0f, 176.0f, 0.0f );
	internal static readonly Vector3 TOP_POS_REWARD = new Vector3( -198.0f, 202.0f, 0.0f );

	/// <summary> 戻るボタン表示位置 </summary>
	internal static readonly Vector3 BACK_BUTTON_DEFAULT_POS = new Vector3( -214.0f, -198.0f, 0.0f );
	/// <summary>
	/// The completed position puts the back button at x 0 for layouts without a visible report
	/// button, instead of x -214 beside it.
	/// </summary>
	internal static readonly Vector3 BACK_BUTTON_COMPLETED_POS = new Vector3( 0.0f, -198.0f, 0.0f );

	/// <summary> 報酬の数 </summary>
	internal static readonly int REWARD_MAX_NUM = 3;			// QuestDetailDialog.prefab の  labelsRewardItemName.Length に一致すること

	/// <summary> 条件の数 </summary>
	internal static readonly int CONDITION_MAX_NUM = 3;
    #endregion

    #region Inspectorから設定したいメンバ変数
    //----------------------------------------------------------------------
	[SerializeField] private GameObject objectBackButton=null;
	[SerializeField] private GameObject objectTimeLimit=null;
	[SerializeField] private GameObject objectExp=null;
	[SerializeField] private GameObject objectReward=null;
	[SerializeField] private GameObject objectCondition00=null;
	[SerializeField] private GameObject objectCondition01=null;
	[SerializeField] private GameObject objectCondition02=null;
	/// <summary>
	/// Each count object holds two alternative progress displays, a text label child and a
	/// sprite-number child; SetConditionActive switches between them.
	/// </summary>
	[SerializeField] private GameObject objectConditionCount00=null;
	[SerializeField] private GameObject objectConditionCount01=null;
	[SerializeField] private GameObject objectConditionCount02=null;
	[SerializeField] private GameObject objectConditionCountLabel00=null;
	[SerializeField] private GameObject objectConditionCountMenuNumber00=null;
	[SerializeField] private GameObject objectConditionCountLabel01=null;
	[SerializeField] private GameObject objectConditionCountMenuNumber01=null;
	[SerializeField] private GameObject objectConditionCountLabel02=null;
	[SerializeField] private GameObject objectConditionCountMenuNumber02=null;
	[SerializeField] private GameObject objectCollaborationSerial=null;


	// 追加のUI(Sprite)
	[SerializeField] private WindowSetter spriteBG;
	[SerializeField] private UISprite spriteBaseStamp = null;
	/// <summary>
	/// Its sprite, colour tint and visibility are reset at the start of Init and then changed per
	/// state.
	/// </summary>
	[SerializeField] private UISprite  spriteReportButton;      // [レポートする][クエスト開始]ボタン

	// 追加のUI(Label)
	//----------------------------------------------------------------------
	[SerializeField] private UILabel labelTitle = null;             // タイトル
	[SerializeField] private UILabel labelAreaOrReport = null;    // 「エリア」または「報告地」
	[SerializeField] private UILabel labelAreaOrReportName = null;  // 「エリア名」または「報告者名」
	[SerializeField] private UILabel labelTimeLimit = null;
	[SerializeField] private UILabel labelExp = null;                // 経験値
	[SerializeField] private UILabel labelExpValue = null;          // 経験値の数値
	[SerializeField] private UILabel labelCollaborationSerial = null;
	[SerializeField] private LabelMultiLine labelDescription = null;        // 説明テキスト

	/// <summary>
	/// labelsRewardItemName and spritesIconReward are parallel arrays indexed by reward slot;
	/// SetRewardItem writes the same index in both.
	/// </summary>
	[SerializeField] private UILabel[] labelsRewardItemName;          // 報酬アイテム名
	[SerializeField] private UISprite[] spritesIconReward;            // 報酬アイコン

	[SerializeField] private UILabel labelCondition;                  // 達成条件タイトル
	/// <summary>
	/// Shown in place of the condition title when the quest is met, completed or in a cleared
	/// collaboration state.
	/// </summary>
	[SerializeField] private UISprite spriteAchieve;

	/// <summary>
	/// Each of the three condition rows has both text labels and sprite numbers for the same
	/// counts; SetCondition writes both and SetConditionActive decides which is visible.
	/// </summary>
	[SerializeField] private UILabel labelConditionDetail00;         // 達成条件00
	[SerializeField] private UILabel labelConditionCurrentCount00;
	[SerializeField] private UILabel labelConditionMaxCount00;
	[SerializeField] private MenuNumberSprite menuNumberConditionCurrentCount00;
	[SerializeField] private MenuNumberSprite menuNumberConditionMaxCount00;

	[SerializeField] private UILabel labelConditionDetail01;         // 達成条件2
	[SerializeField] private UILabel labelConditionCurrentCount01;
	[SerializeField] private UILabel labelConditionMaxCount01;
	[SerializeField] private MenuNumberSprite menuNumberConditionCurrentCount01;
	[SerializeField] private MenuNumberSprite menuNumberConditionMaxCount01;

	[SerializeField] private UILabel labelConditionDetail02;         // 達成条件3
	[SerializeField] private UILabel labelConditionCurrentCount02;
	[SerializeField] private UILabel labelConditionMaxCount02;
	[SerializeField] private MenuNumberSprite menuNumberConditionCurrentCount02;
	[SerializeField] private MenuNumberSprite menuNumberConditionMaxCount02;

	// ボタン
	[SerializeField] private MenuButtonSetterSimple buttonSetterCancelButton;
	[SerializeField] private MenuButtonSetterSimple buttonSetterReportButton;

	[SerializeField] private UISprite spriteCancelButton;

	//----------------------------------------------------------------------
	[SerializeField] private NpcIconSetter	iconSetterNpc;
    #endregion

    #region メンバ変数
    //----------------------------------------------------------------------
	//-------------------------------------
	private QuestData data;
	private QuestStatusData statusData;
	/// <summary>
	/// Only the overloads that take a history argument write this field; the others leave whatever
	/// an earlier call stored.
	/// </summary>
	private QuestHistoryData historyData;
	private List<QuestAwardData>	awardDataList;
	/// <summary>
	/// Computed once in Init, so a deadline that passes while the dialog is open does not switch it
	/// to the time-over text.
	/// </summary>
	private bool	isTimeOver = false;  // 時間切れか?
	/// <summary>
	/// True when limit_period_end is a non-empty string.
	/// </summary>
	private bool	isExistTimeLimit = false;	// 制限時間があるか?
	private bool	isCompleted = false;
	/// <summary>
	/// Selects the collaboration wording for the time-over text in SetTimeLimit.
	/// </summary>
	private bool	isCollaboration = false; // コラボクエストか
    #endregion

    #region MonoBehaviourメソッド
    //----------------------------------------------------------------------
    void Update ()
	{
		// Both flags are fixed by Init, so this either refreshes the deadline text every frame or
		// never does.
		if( isTimeOver == false && isExistTimeLimit == true ) {
			SetTimeLimit();
		}
	}

	#endregion

    #region 独自メソッド
    //----------------------------------------------------------------------
	/// <summary>
	/// 生成メソッド
	/// </summary>
	internal static QuestDetailDialog Create( GameObject parent )
	{
		return null;
	}


	/// <summary>
	/// Sets which condition rows and count displays are active. Requirement indices 1 to 3 map to
	/// rows 00 to 02. The value stored as target_count is passed as the current count and
	/// requirement_number_n as the maximum. Init does not call this, so the row visibility depends
	/// on a separate call.
	/// </summary>
	internal void RenewActive()
	{
		//---
		int target_count_00 = data.GetRequirementData( 1 ).GetConditionCount( statusData, 1 );
		this.SetConditionActive( this.objectCondition00, this.objectConditionCount00, this.objectConditionCountLabel00, this.objectConditionCountMenuNumber00, data.requirement_category_1, target_count_00, data.requirement_number_1 );

		int target_count_01 = data.GetRequirementData( 2 ).GetConditionCount( statusData, 2 );
		this.SetConditionActive( this.objectCondition01, this.objectConditionCount01, this.objectConditionCountLabel01, this.objectConditionCountMenuNumber01, data.requirement_category_2, target_count_01, data.requirement_number_2 );

		int target_count_02 = data.GetRequirementData( 3 ).GetConditionCount( statusData, 3 );
		this.SetConditionActive( this.objectCondition02, this.objectConditionCount02, this.objectConditionCountLabel02, this.objectConditionCountMenuNumber02, data.requirement_category_3, target_count_02, data.requirement_number_3 );
	}

	/// <summary>
	/// Stores the history, then delegates with the report button shown and depth 0.
	/// </summary>
	internal void Init( GameObject callBackTarget, QuestData questData, QuestStatusData questStatusData, QuestHistoryData questHistoryData, List<QuestAwardData> questAwardDataList, bool isCompleted )
	{
		this.historyData = questHistoryData;
		this.Init( callBackTarget, questData, questStatusData, questAwardDataList, isCompleted, true);
	}
	/// <summary>
	/// Stores the history, then forwards every other argument unchanged to the nine-argument Init.
	/// </summary>
	internal void Init( GameObject callBackTarget, QuestData questData, QuestStatusData questStatusData,
			QuestHistoryData questHistoryData, List<QuestAwardData> questAwardDataList, bool isCompleted, bool isReportButton
			, int depth, CollaboStatus collabo, CollaborationSerialData collaboData)
	{
		this.historyData = questHistoryData;
		this.Init( callBackTarget, questData, questStatusData, questAwardDataList, isCompleted, isReportButton, depth, collabo,collaboData);
	}

	/// <summary>
	/// Uses depth 0, which makes SetDepth add nothing to the widget depths.
	/// </summary>
	internal void Init( GameObject callBackTarget, QuestData questData, QuestStatusData questStatusData, List<QuestAwardData> questAwardDataList, bool isCompleted, bool isReportButton )
	{
		this.Init( callBackTarget, questData, questStatusData, questAwardDataList, isCompleted, isReportButton, 0 );
	}
    /// <summary>
    /// Treats the quest as non-collaboration with no serial data.
    /// </summary>
    internal void Init(GameObject callBackTarget, QuestData questData, QuestStatusData questStatusData, List<QuestAwardData> questAwardDataList, bool isCompleted, bool isReportButton, int depth)
	{
		Init( callBackTarget, questData, questStatusData, questAwardDataList, isCompleted, isReportButton, depth, CollaboStatus.None , null);
	}
    /// <summary>
    /// The order matters. The baseline reset comes first so each branch only overrides what
    /// differs. The isReportButton check runs after the branches so it wins over any of them.
    /// SetDepth runs last so every widget is offset once. Because SetDepth adds to existing depths,
    /// calling Init twice on one instance with a non-zero depth accumulates the offset.
    /// </summary>
    internal void Init(GameObject callBackTarget, QuestData questData, QuestStatusData questStatusData, List<QuestAwardData> questAwardDataList, bool isCompleted, bool isReportButton, int depth,CollaboStatus collabo, CollaborationSerialData collaboData)
	{
		this.data = questData;
		this.statusData = questStatusData;
		this.awardDataList = questAwardDataList;
		this.isCompleted = isCompleted;
		// Evaluated at call time; for example, a quest already past its period lands in the
		// time-over branch unless a collaboration or completed state takes precedence.
		this.isTimeOver = questData.IsWithinLimitPeriod == false;
		this.isExistTimeLimit = string.IsNullOrEmpty( questData.limit_period_end ) == false;
		this.isCollaboration = (collabo != CollaboStatus.None) ? true : false;

		//------------------------------
		this.buttonSetterCancelButton.ClickTarget = callBackTarget;
		this.buttonSetterReportButton.ClickTarget = callBackTarget;

		//------------------------------
		QuestAcceptStatus accept_status = questStatusData.client_accept_status;
		int npcId = questData.icon_npc_id;
		// The fallback NPC for the icon, used when icon_npc_id is not positive.
		int order_npc_id = questStatusData.order_npc_id;

		// The report button must carry a BoxCollider, because the code sets enabled on it
		// unconditionally. Disabling it blocks taps while the sprite can stay visible.
		BoxCollider buttonBoxCollider = this.buttonSetterReportButton.gameObject.GetComponent<BoxCollider>();
		int     exp = 0;
		// Set true when an area or reporter line will be visible; if it stays false the experience
		// and reward blocks move to the TOP_ positions.
		bool    is_exist_content_label = false;

		// いつでも表示したいものがいくつかある。
		this.labelAreaOrReport.enabled = true;              // 「エリア」または「報告地」
		this.labelAreaOrReportName.enabled = true;         // 「エリア名」または「報告者名」
		this.labelTimeLimit.enabled = true;                       // 期限

		// The experience labels start hidden and are shown only in the exp > 0 block further down.
		this.labelExp.enabled = false;                // 経験値
		this.labelExpValue.enabled = false;          // 経験値の数値
		this.objectReward.SetActive( true );
		this.labelCondition.enabled = true;
		this.spriteAchieve.enabled = false;
		// The default back-button position assumes the report button is visible beside it.
		this.objectBackButton.transform.localPosition = BACK_BUTTON_DEFAULT_POS;
		this.spriteReportButton.enabled = true;
		buttonBoxCollider.enabled = true;
		// Full white clears the 0.5 grey tint that the Accepted branch applies when cancelling is
		// not allowed.
		this.spriteReportButton.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		// 基本パターンUI => 各パターン
		//----------------------------------------------------------------------
		this.spriteBG.FrameName = "uiPanelFrameGold";
		MenuUtility.ChangeSpriteTexture(this.spriteCancelButton, "uiButtonBackNon");
		// The COMPLETED stamp follows isCompleted in every branch, including collaboration ones.
		this.spriteBaseStamp.gameObject.SetActive(isCompleted);    // 「COMPLETED」スタンプ

		//----------------------------------------------------------------------
		this.objectCollaborationSerial.SetActive(false);


		// Branch precedence is collaboration, then completed, then timed out, then accept status;
		// for example, a completed quest whose period has also ended gets the grey completed
		// layout, not the delete button.
		if (collabo != CollaboStatus.None) {
			// コラボクエスト =====================================

			// 戻るボタン位置の調整
			this.objectBackButton.transform.localPosition = BACK_BUTTON_COMPLETED_POS;
			// Without serial data the label shows a localized error text instead of a serial.
			if (collaboData != null) {
				this.labelCollaborationSerial.text = collaboData.serial;
			} else {
				this.labelCollaborationSerial.text = MenuUtility.GetText("C_MENU_COLLABO_SERIAL_ID_ERROR");
			}

			// 報告ボタンは表示しない。
			this.spriteReportButton.enabled = false;
			buttonBoxCollider.enabled = false;
			// エリア表示しない(いらない)
			this.labelAreaOrReport.enabled = false;				// 「エリア」または「報告地」
			this.labelAreaOrReportName.enabled = false;		// 「エリア名」または「報告者名」

			this.spriteBG.FrameName = "uiPanelFrame";
			MenuUtility.ChangeSpriteTexture(this.spriteCancelButton, "ButtonBack");

			// Open and Report keep the condition title, while OpenClear and ReportClear replace it
			// with the achieved sprite and show the serial block; the cases differ mainly in base
			// skin.
			switch(collabo) {
			case CollaboStatus.Open:
				this.spriteBG.BaseName = "BaseDetailPanelGreen";
				if (string.IsNullOrEmpty( data.quest_area ) == false) { is_exist_content_label = true; }
				this.labelCondition.enabled = true;
				this.spriteAchieve.enabled = false;
				break;
			case CollaboStatus.OpenClear:
				this.spriteBG.BaseName = "BaseDetailPanelOrange";
				if (string.IsNullOrEmpty( data.quest_area ) == false) { is_exist_content_label = true; }
				this.labelCondition.enabled = false;
				this.spriteAchieve.enabled = true;
				this.objectCollaborationSerial.SetActive(true);
				break;

			case CollaboStatus.Report:
				this.spriteBG.BaseName ="QuestDetailBaseBlack";
				this.labelCondition.enabled = true;
				this.spriteAchieve.enabled = false;
				break;

			case CollaboStatus.ReportClear:
				this.spriteBG.BaseName = "BaseDetailPanelOrange";
				this.labelCondition.enabled = false;
				this.spriteAchieve.enabled = true;
				this.objectCollaborationSerial.SetActive(true);
				break;
			}
		} else if ( isCompleted == true ) {		// 完了クエストなら...
												// BaseUIは、COMPLETED
			// 戻るボタン位置の調整
			this.objectBackButton.transform.localPosition = BACK_BUTTON_COMPLETED_POS;
			this.spriteBG.BaseName = "QuestDetailBaseGray";
			this.spriteReportButton.enabled = false;
			buttonBoxCollider.enabled = false;             // クリックできないように
			spriteAchieve.enabled = true;
			labelCondition.enabled = false;

			SetReport();
			is_exist_content_label = true;
		} else if ( isTimeOver == true ) {
			// 制限時間切れなら...
			this.spriteBG.BaseName = "QuestDetailBaseBlack";
			MenuUtility.ChangeSpriteTexture( this.spriteReportButton, "ButtonDeleteL" );
			this.buttonSetterReportButton.ClickFunc = "OnClickQuestDetailDeleteButton";
			this.SetArea();
			if (string.IsNullOrEmpty( data.quest_area ) == false) { is_exist_content_label = true; }
		} else {
			// NotAccept offers receive, Accepted offers cancel and Met offers report; any other
			// status keeps the baseline settings and assigns no ClickFunc here.
			switch( accept_status )
			{
			case QuestAcceptStatus.NotAccept:
				this.spriteBG.BaseName = "QuestDetailBaseBlue";
				MenuUtility.ChangeSpriteTexture( this.spriteReportButton, "uiButtonReceiveL" );
				this.buttonSetterReportButton.ClickFunc = "OnClickQuestDetailReceiveButton";
				this.SetArea();
				if (string.IsNullOrEmpty( data.quest_area ) == false) { is_exist_content_label = true; }
				break;
			case QuestAcceptStatus.Accepted:
				this.spriteBG.BaseName = "QuestDetailBaseBlue";
				MenuUtility.ChangeSpriteTexture( this.spriteReportButton, "ButtonCancelL" );
				this.buttonSetterReportButton.ClickFunc = "OnClickQuestDetailCancelButton";
				// With cancel_flag 0 the cancel button stays visible but greyed to 0.5 and its
				// collider is off, so it cannot be tapped while the quest is in progress.
				if( data.cancel_flag == 0 ) {
					buttonBoxCollider.enabled = false;						// 挑戦中はキャンセルできないタイプのクエスト
                    this.spriteReportButton.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);   // （未使用ボタンは暗く見える）
				}
				this.SetArea();
				if (string.IsNullOrEmpty( data.quest_area ) == false) { is_exist_content_label = true; }
				break;
			// A met quest switches from the area line to the reporter line and shows the achieved
			// sprite instead of the condition title.
			case QuestAcceptStatus.Met:
				this.spriteBG.BaseName = "QuestDetailBaseRed";
				MenuUtility.ChangeSpriteTexture( this.spriteReportButton, "ButtonReportL" );
				this.buttonSetterReportButton.ClickFunc = "OnClickQuestDetailReportButton";

				this.spriteAchieve.enabled = true;
				this.labelCondition.enabled = false;
				this.SetReport();	// 報告地
				is_exist_content_label = true;

				break;
			}
		}

		// Overrides every branch: the report sprite is hidden and the back button centred, while
		// the collider keeps whatever state the branch gave it.
		if (isReportButton == false) {
			this.objectBackButton.transform.localPosition = BACK_BUTTON_COMPLETED_POS;
			this.spriteReportButton.enabled = false;
		}

		//--------------------
		if( isCompleted && (this.historyData != null) && (npcId > 0))
		{
			order_npc_id = historyData.order_npc_id;
		}
		// The icon NPC is chosen by priority: icon_npc_id when positive, else order_npc_id when it
		// is not INVALID_ID, else the icon is hidden. Clear runs before ReqSet so no previous NPC
		// remains, and the icon gets a depth two beyond the dialog's offset.
		if (npcId > 0) {
			this.iconSetterNpc.gameObject.SetActive(true);
			NpcData npcData = NpcDatabase.Get( npcId );
			this.iconSetterNpc.Clear();
			this.iconSetterNpc.ReqSet( npcData , depth + 2);
		} else if( order_npc_id != GlobalDefinition.INVALID_ID ) {
			this.iconSetterNpc.gameObject.SetActive(true);
			NpcData npcData = NpcDatabase.Get( order_npc_id );
			this.iconSetterNpc.Clear();
			this.iconSetterNpc.ReqSet(npcData, depth + 2);
		} else {
			this.iconSetterNpc.gameObject.SetActive(false);
		}




		//-------------------------------------
		//データベースから取得する項目
		//-------------------------------------
		this.labelTitle.text = questData.name;
		this.labelDescription.LabelText = questData.description;

		//-------------------------------------
		//プレイヤーデータから取得する項目
		//-------------------------------------
		// 経験値
		if( exp > 0 ) {
			this.labelExp.enabled = true;
			this.labelExpValue.enabled = true;
			this.labelExp.text = MenuUtility.GetText( "C_MENU_QUEST_DETAIL_EXP" );

			this.labelExpValue.text = ("" + exp);
		}

		// 報酬
		for( int i = 0; i < QuestDetailDialog.REWARD_MAX_NUM; i ++) {
			this.labelsRewardItemName[i].enabled = false;
			this.spritesIconReward[i].enabled = false;
		}

		// A non-null list fills slot i from award i; an empty list leaves every slot hidden but
		// the reward block active. A collaboration quest without a list shows one slot with the
		// serial-ID name and item icon. Any other case hides the whole block.
		if (this.awardDataList != null) {
			for (int i = 0; i < awardDataList.Count; i++) {
				QuestAwardData aw = awardDataList[i];
				this.labelsRewardItemName[i].enabled = true;
				this.spritesIconReward[i].enabled = true;
				this.SetRewardItem(i, aw);
			}
		} else if (collabo != CollaboStatus.None) {
			for (int i = 0; i < labelsRewardItemName.Length; i++)
			{
				this.labelsRewardItemName[i].enabled = false;
			}
			for (int i=0; i<spritesIconReward.Length; i++)
			{
				this.spritesIconReward[i].enabled = false;
			}
			this.labelsRewardItemName[0].enabled = true;
			this.spritesIconReward[0].enabled = true;
			this.labelsRewardItemName[0].text = MenuUtility.GetText("C_MENU_COLLABO_SERIAL_ID_NAME");
			MenuUtility.ChangeSpriteTexture(spritesIconReward[0], "IconItem");
		} else {
			this.objectReward.SetActive(false);		// 表示なし
		}

		// 有効期限
		this.SetTimeLimit();

		//----------------------------------------------------------------------
		// 位置調整
		this.objectExp.transform.localPosition = DEFAULT_POS_EXP;
		this.objectReward.transform.localPosition = DEFAULT_POS_REWARD;

		if (is_exist_content_label == false) {
			this.objectExp.transform.localPosition = TOP_POS_EXP;
			this.objectReward.transform.localPosition = TOP_POS_REWARD;
		}

		// For completed quests the title stays hidden. Otherwise the text is set even when the Met
		// branch has disabled the label.
		if( isCompleted ) {
			this.labelCondition.enabled = false;
		} else {
			this.labelCondition.text = MenuUtility.GetText( "C_MENU_QUESTJOURNAL_DETAIL_CONDITION" );
		}

		//-------------------------------------
		//-------------------------------------
		int target_count_00 = questData.GetRequirementData( 1 ).GetConditionCount( questStatusData, 1 );
		this.SetCondition( this.labelConditionDetail00, this.labelConditionCurrentCount00, this.labelConditionMaxCount00, this.menuNumberConditionCurrentCount00, this.menuNumberConditionMaxCount00, data.requirement_category_1, data.requirement_target_1, target_count_00, data.requirement_number_1, data.requirement_text );

		int target_count_01 = questData.GetRequirementData( 2 ).GetConditionCount( questStatusData, 2 );
		this.SetCondition( this.labelConditionDetail01, this.labelConditionCurrentCount01, this.labelConditionMaxCount01, this.menuNumberConditionCurrentCount01, this.menuNumberConditionMaxCount01, data.requirement_category_2, data.requirement_target_2, target_count_01, data.requirement_number_2, data.requirement_text );

		int target_count_02 = questData.GetRequirementData( 3 ).GetConditionCount( questStatusData, 3 );
		this.SetCondition( this.labelConditionDetail02, this.labelConditionCurrentCount02, this.labelConditionMaxCount02, this.menuNumberConditionCurrentCount02, this.menuNumberConditionMaxCount02, data.requirement_category_3, data.requirement_target_3, target_count_02, data.requirement_number_3, data.requirement_text );

		// 階層
		this.SetDepth(this.transform, depth);
	}

	/// <summary>
	/// Walks the hierarchy recursively and adds depth to each UISprite and UILabel component on
	/// every transform, so sibling components on one object are all shifted. For example, depth 10
	/// turns a sprite at depth 3 into 13. It returns early at the NPC icon object, leaving that
	/// whole subtree untouched.
	/// </summary>
	private void SetDepth(Transform parent, int depth)
	{
		if (this.iconSetterNpc.gameObject == parent.gameObject) {
			return;
		}

		//任意の深さにコンポーネントがあっても適用される
		UISprite[] sprites = parent.gameObject.GetComponents<UISprite>();
		foreach( UISprite sprite in sprites ) {
			sprite.depth += depth;
		}
		UILabel[] labels = parent.gameObject.GetComponents<UILabel>();
		foreach (UILabel label in labels) {
			label.depth += depth;
		}


		// Enumerating a Transform yields its direct children, and the recursion then covers every
		// deeper level.
		foreach (Transform child in parent) {
			SetDepth( child, depth );
		}
}

	/// <summary>
	/// エリア設定
	/// </summary>
	private void SetArea()
	{
		// An empty area clears and hides both labels. Otherwise the labels are filled; their
		// enabled flags rely on the baseline set in Init.
		if( string.IsNullOrEmpty( data.quest_area ) == true ) {
			this.labelAreaOrReport.text = "";
			this.labelAreaOrReportName.text = "";
			this.labelAreaOrReport.enabled = false;
			this.labelAreaOrReportName.enabled = false;
		} else {
			this.labelAreaOrReport.text = MenuUtility.GetText( "C_MENU_QUEST_DETAIL_AREA" );
			this.labelAreaOrReportName.text = data.quest_area;				// エリア
		}
	}

	/// <summary>
	/// 報告地（報告者名）設定
	/// </summary>
	private void SetReport()
	{
		// The caption switches to the reporter wording. The name comes from icon_npc_id when
		// positive. Otherwise, completed quests use the history's order_npc_id and others use the
		// status's order_npc_id if it is valid. If no source applies, the name label keeps its
		// previous text.
		labelAreaOrReport.text = MenuUtility.GetText( "C_MENU_QUEST_DETAIL_REPORT" );   // 「エリア」「報告地」の切り替え

		if( isCompleted == true ) {
			if( (data != null) && (data.icon_npc_id > 0 )) {							// 報告地
				NpcData npcData = NpcDatabase.Get( data.icon_npc_id );
				this.labelAreaOrReportName.text = npcData.name;		// NPCの名前
			} else if( (historyData != null) ) {
				NpcData npcData = NpcDatabase.Get( historyData.order_npc_id );
				this.labelAreaOrReportName.text = npcData.name;		// NPCの名前
			}
		} else {
			if( (data != null) && (data.icon_npc_id > 0 )) {							// 報告地
				NpcData npcData = NpcDatabase.Get( data.icon_npc_id );
				this.labelAreaOrReportName.text = npcData.name;		// NPCの名前
			} else if( (statusData != null) && (statusData.order_npc_id != GlobalDefinition.INVALID_ID) ) {
				NpcData npcData = NpcDatabase.Get( statusData.order_npc_id );
				this.labelAreaOrReportName.text = npcData.name;		// NPCの名前
			}
		}
	}

	/// <summary>
	/// 報酬アイテム設定
	/// </summary>
	internal void SetRewardItem( int index, QuestAwardData awardData )
	{
		// Chooses an icon sprite name by item category and builds the label as name followed by
		// amountText. System items always show the amount with the "#,0" format, so 1234567
		// becomes "1,234,567". Consumables always show the raw amount. The other categories add it
		// only when amount > 1, so a single item shows its name alone.
		ItemData itemData = awardData.itemData;
		int amount = awardData.amount;

		string icon = string.Empty;
		string name = string.Empty;
		string amountText = string.Empty;


		switch( itemData.category_id )
		{
		case ItemCategory.System:
			//--------------------------
			name = itemData.name;
			// The free-crystal item gets the crystal icon; every other system item gets the money
			// icon.
			if( itemData.id == SystemItemDatabase.ID_FREE_CRYSTAL ) {
				icon = "IconCrystal";
			} else{
				icon = "IconMoney";
			}
			amountText = MenuUtility.GetText( "C_MENU_COMMON_MULTIPLY_NUM", amount.ToString("#,0") );	// アイテムの数
			break;

		case ItemCategory.Ability:
			//--------------------------
			// アイコン
			icon = "IconAbility";
			// アイテム名
			name = itemData.name;
			// アイテム数
			if( amount > 1 ) {
				amountText = MenuUtility.GetText( "C_MENU_COMMON_MULTIPLY_NUM", amount );
			}
			break;

		case ItemCategory.Consumable:
			//--------------------------
			// アイコン
			icon = "IconItem";

			// アイテム名
			name = itemData.name;

			// アイテム数
			amountText = MenuUtility.GetText( "C_MENU_COMMON_MULTIPLY_NUM", amount );
			break;

		case ItemCategory.House:
			//--------------------------
			// アイコン
			icon = "IconHouse";

			// アイテム名
			name = itemData.name;

			// アイテム数
			if( amount > 1 ) {
				amountText = MenuUtility.GetText( "C_MENU_COMMON_MULTIPLY_NUM", amount );
			}
			break;

		case ItemCategory.Equippable:
			//--------------------------
			// アイコン
			switch( itemData.equippableItemData.category_id )
			{
			case EquippableItemCategory.Hat:
				icon = "IconHat";
				break;
			case EquippableItemCategory.Glasses:
				icon = "IconGlass";
				break;
			case EquippableItemCategory.Mask:
				icon = "IconMask";
				break;
			case EquippableItemCategory.Ring:
				icon = "IconAccessory";
				break;
			case EquippableItemCategory.Pendant:
				icon = "IconPendant";
				break;
			case EquippableItemCategory.Clothes:
			case EquippableItemCategory.ClothesMaterial:
				icon = "IconEquipment";
				break;
			case EquippableItemCategory.Weapon:
			case EquippableItemCategory.WeaponMaterial:
				icon = "IconWeapon";
				break;
			default:
				icon = "IconEquipment";		// ここには入らないはず
				break;
			}

			// アイテム名
			name = itemData.name;

			// アイテム数
			if( amount > 1 ) {
				amountText = MenuUtility.GetText( "C_MENU_COMMON_MULTIPLY_NUM", amount );
			}

			break;

		default:
			//--------------------------
			// アイコン
			icon = "IconItem";

			// アイテム名
			name = itemData.name;

			// アイテム数
			if( amount > 1 ) {
				amountText = MenuUtility.GetText( "C_MENU_COMMON_MULTIPLY_NUM", amount );
			}
			break;
		}

		//----------------------------------------------------------------------
		// アイコン設定 
		MenuUtility.ChangeSpriteTexture( this.spritesIconReward[index], icon );

		// 名前（アイテム数）
		this.labelsRewardItemName[index].text = name + amountText;

	}

	/// <summary>
	/// クエスト達成条件表示
	/// </summary>
	internal void SetCondition( UILabel labelCondition, UILabel labelCurrentCount, UILabel labelMaxCount, MenuNumberSprite numberCurrentCount, MenuNumberSprite numberMaxCount, QuestRequirementCategory category, long targetId, int currentCount, int maxCount, string requiremntText )
	{
		// Writes the current and maximum counts to both the text labels and the sprite numbers,
		// then builds the condition sentence from a localized key per category. Some categories
		// look up a target name by targetId. Non and ChangeInEvent give an empty sentence, and
		// Event uses the free requirement text. Categories not listed leave the label text
		// unchanged.
		string target_name = string.Empty;

		//----------------------------------------------------------------------
		numberCurrentCount.Value = currentCount;
		numberMaxCount.Value = maxCount;

		labelCurrentCount.text = "" + currentCount;
		labelMaxCount.text = "" + maxCount;


		switch( category )
		{
		case QuestRequirementCategory.Non:
		case QuestRequirementCategory.ChangeInEvent:
			labelCondition.text = "";
			break;

		case QuestRequirementCategory.Event:
			//--------------------------
			// イベント << 文章指定
			labelCondition.text = requiremntText;
			break;

		case QuestRequirementCategory.Enemy:
			//--------------------------
			target_name = EnemyDatabase.Get( targetId ).name;
			labelCondition.text = MenuUtility.GetText( "C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_3", target_name, maxCount );
			break;
		case QuestRequirementCategory.Item:
			//--------------------------
			target_name = ItemDatabase.Get( targetId ).name;
			labelCondition.text = MenuUtility.GetText( "C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_4", target_name, maxCount );
			break;

		case QuestRequirementCategory.ItemLevel:
			//--------------------------
			target_name = ItemDatabase.Get( targetId ).name;
			labelCondition.text = MenuUtility.GetText( "C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_5", target_name, maxCount );
			break;

		case QuestRequirementCategory.UserLevel:
			//--------------------------
			labelCondition.text = MenuUtility.GetText( "C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_6", maxCount );
			break;

		case QuestRequirementCategory.Rescue:
			//--------------------------
			labelCondition.text = MenuUtility.GetText( "C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_7", maxCount );
			break;

		case QuestRequirementCategory.Friend:
			//--------------------------
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_8", maxCount);
			break;

		case QuestRequirementCategory.Like:
			//--------------------------
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_9", maxCount);
			break;

		case QuestRequirementCategory.NpcBond:
			//--------------------------
			target_name = NpcDatabase.Get(targetId).name;
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_10", target_name, maxCount);
			break;

		case QuestRequirementCategory.UserRaidLevel:
			//--------------------------
			target_name = RaidDatabase.Get(targetId).raid_enemy_name;
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_11", target_name, maxCount);
			break;
		case QuestRequirementCategory.MissionSucceeded:
			//--------------------------
			target_name = MissionDatabase.Get(targetId).name;
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_12", target_name, maxCount);
			break;

		case QuestRequirementCategory.SightKill:
			//--------------------------
			// 視錐撃破
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_13", maxCount);
			break;

		case QuestRequirementCategory.AbilityKill:
			//--------------------------
			// アビリティで撃破
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_15", maxCount);
			break;

		case QuestRequirementCategory.Gacha:
			//--------------------------
			// ガチャ回転
			target_name = ((GachaPriceCategory)targetId).GetNameText();
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_19", target_name, maxCount);
			break;

		case QuestRequirementCategory.ChangeEquipment:
			//--------------------------
			// 装備変更
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_20", maxCount);
			break;

		case QuestRequirementCategory.EditStyle:
			//--------------------------
			// スタイル編集
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_21", maxCount);
			break;

		case QuestRequirementCategory.PostTeamBoardMessage:
			//--------------------------
			// Teamボードへのメッセージ投稿
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_22", maxCount);
			break;

		case QuestRequirementCategory.Reinforce:
			//--------------------------
			// 装備強化
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_23", maxCount);
			break;

		case QuestRequirementCategory.ReinforceBySpecifiedItems:
			//--------------------------
			// 指定アイテム装備強化
			target_name = ItemDatabase.Get(targetId).name;
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_24", target_name, maxCount);
			break;

		case QuestRequirementCategory.ReinforceLimitOver:
			//--------------------------
			// 装備限界突破
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_25", maxCount);
			break;

		case QuestRequirementCategory.ReinforceLimitOverBySpecifiedItems:
			//--------------------------
			//指定アイテム装備限界突破
			target_name = ItemDatabase.Get(targetId).name;
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_26", target_name, maxCount);
			break;

		case QuestRequirementCategory.SchoolClass:
			//--------------------------
			// 学生級数到達
			labelCondition.text = MenuUtility.GetText("C_MENU_QUEST_DITAIL_REQUIREMENT_TEXT_CATEGORY_27", maxCount);
			break;

		}
	}

	/// <summary>
	/// 達成条件行の表示
	/// </summary>
	internal void SetConditionActive(GameObject objectCondition, GameObject objectConditionCount, GameObject objectConditionCountLabel, GameObject objectConditionCountMenuNumber, QuestRequirementCategory category, int currentCount, int maxCount)
	{
		// Cleared when currentCount >= maxCount; for example, 5 of 5 or 6 of 5 counts as cleared
		// and 4 of 5 does not.
		bool isCleared = false;

		if (currentCount >= maxCount) {
			isCleared = true;
		}

		//----------------------------------------------------------------------
		// カテゴリにより表示を変更
		switch( category )
		{
		case QuestRequirementCategory.Non:
		case QuestRequirementCategory.ChangeInEvent:
			//--------------------------
			objectCondition.SetActive( false );
			break;

		case QuestRequirementCategory.Event:            // イベント
		case QuestRequirementCategory.ItemLevel:        // 装備強化レベル
		case QuestRequirementCategory.UserLevel:
		case QuestRequirementCategory.NpcBond:			// 仲間キャラクター親密度
		case QuestRequirementCategory.UserRaidLevel:	// 特定のレイドバトル難易度の最大プレイ可能レベル
		case QuestRequirementCategory.SchoolClass:		// 入学クラス
			//--------------------------
			objectCondition.SetActive( true );
			objectConditionCount.SetActive( false );
			break;

		case QuestRequirementCategory.Enemy:
		case QuestRequirementCategory.Item:
		case QuestRequirementCategory.Rescue:
		case QuestRequirementCategory.Friend:
		case QuestRequirementCategory.Like:
		case QuestRequirementCategory.MissionSucceeded:
		case QuestRequirementCategory.SightKill:
		case QuestRequirementCategory.AbilityKill:
		case QuestRequirementCategory.Gacha:
		case QuestRequirementCategory.ChangeEquipment:
		case QuestRequirementCategory.EditStyle:
		case QuestRequirementCategory.PostTeamBoardMessage:
		case QuestRequirementCategory.Reinforce:
		case QuestRequirementCategory.ReinforceBySpecifiedItems:
		case QuestRequirementCategory.ReinforceLimitOver:
		case QuestRequirementCategory.ReinforceLimitOverBySpecifiedItems:
			//--------------------------
			// 数値付き
			objectCondition.SetActive( true );
			// Counts are hidden for completed quests. Otherwise the text label shows while in
			// progress and the sprite number replaces it once cleared.
			objectConditionCount.SetActive( isCompleted == false );

			if( isCleared == true ) {
				objectConditionCountLabel.SetActive( false );
				objectConditionCountMenuNumber.SetActive( true );
			} else {
				objectConditionCountLabel.SetActive( true );
				objectConditionCountMenuNumber.SetActive( false );
			}
			break;

		}
	}

	/// <summary>
	/// 有効期限表示
	/// </summary>
	internal void SetTimeLimit()
	{
		// The deadline block appears only when a limit exists, and its label font is set to 32 by
		// 32 each time this runs.
		if(this.isExistTimeLimit ) {
			// 時間制限あり
			this.objectTimeLimit.SetActive(true);
			labelTimeLimit.SetFontWH(32, 32);

			if( this.isTimeOver == true )
			{
				// Collaboration quests use their own time-over wording.
				if( this.isCollaboration == true ) {
					labelTimeLimit.text = MenuUtility.GetText( "C_MENU_COLLABO_DETAIL_TIMEOVER" );   // 期限切れ
				} else {
					labelTimeLimit.text = MenuUtility.GetText( "C_MENU_QUESTJOURNAL_DETAIL_TIMEOVER" );   // 期限切れ
				}

			}
			else{
				// limitPeriodEnd must hold a value whenever limit_period_end is non-empty, since
				// reading Value on an empty nullable throws InvalidOperationException.
				DateTime endDate = this.data.limitPeriodEnd.Value;

				// Only month, day, hour and minute go to the text key; year and seconds are not
				// shown and the formatting is left to the localized string.
				int month = endDate.Month;
				int day = endDate.Day;
				int hour = endDate.Hour;
				int minute = endDate.Minute;

				// 期限
				labelTimeLimit.text = MenuUtility.GetText( "C_MENU_QUESTJOURNAL_DETAIL_TIMELIMIT", month,  day, hour, minute );
			}
		} else {
			// 時間制限なし
			this.objectTimeLimit.SetActive(false);
		}
	}

	/// <summary> クリックイベントを受け取るオブジェクトをセットする </summary>
	internal void SetClickTarget(GameObject objTarget)
	{
		// Redirects clicks from a SimpleOnClickCall on this object, if one exists, and from the
		// report button to objTarget; the cancel button's target set by Init is not changed here.
		SimpleOnClickCall snapEvent = GetComponent<SimpleOnClickCall>();
		if (snapEvent != null)
		{
			snapEvent.ClickTarget = objTarget;
		}
		if (this.buttonSetterReportButton != null)
		{
			this.buttonSetterReportButton.ClickTarget = objTarget;
		}
	}
    #endregion

    #region enum
	/// <summary>
	/// None takes the normal quest flow in Init. Open and Report are in-progress collaboration
	/// states that differ in base skin. OpenClear and ReportClear show the achieved sprite and the
	/// serial block.
	/// </summary>
	internal enum CollaboStatus
	{
		None,
		Open,
		OpenClear,
		Report,
		ReportClear
	}

	internal enum ProgressStatus
	{
		None,
		Clear,
		Ongoing,
		Timeover
	}

	#endregion
}
