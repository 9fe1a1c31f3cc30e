/*
 * Drives the title bar at the top of menu screens, picking what it shows for each screen from a
 * table built in Init and indexed by the Type enum. Change stores a Type and calls Renew, which
 * sets the message font size and hides the page counter. Renew then passes the type as an int to
 * the base class and measures the optional flow message. SetFlowMessage only stores the text, so
 * it must come before Renew or Change to appear. When the text is wider than the screen allows,
 * Update scrolls two copies of it leftward in a loop after a three-second pause, and ReqDisp
 * slides the message panel in or out and widens its clipping on wide screens.
 */
using UnityEngine;

/*
 *  @file  MenuTitleAmount.cs
 *  @brief コイン所持数表示クラス
 */
// ----------------------------------------------------------------------------
// MenuTitleAmount
//				[description]
//					コイン所持数表示クラス
// ----------------------------------------------------------------------------
[System.Serializable]
internal sealed class MenuTitleAmount : MenuTitleBase {
	// タイトルタイプ
	internal enum Type {
		/// <summary>
		/// Each member's value is its position in the Data array passed to the base class in Init.
		/// None is 0 and takes the first row, which shows Gil and Crystal amounts. Inserting or
		/// reordering a member without moving the matching row shifts every later screen onto the
		/// wrong row.
		/// </summary>
		None	= 0,

		// ショップ系
		CrystalShop,					// クリスタルショップ
		/// <summary>
		/// Its row shows a single PurchaseExp amount and no second element.
		/// </summary>
		ByExpShop,						// 経験値ショップ
		/// <summary>
		/// The three symbol shop rows each show silver, gold and agito amounts in the SymbolL,
		/// SymbolC and SymbolR slots. The icon name is null only for the symbol the current shop
		/// sells.
		/// </summary>
		SilverSymbolShop,				// シルバーシンボルショップ
		GoldSymbolShop,					// ゴールドシンボルショップ
		AgitoSymbolShop,				// アジトシンボルショップ
		ItemShop,						// アイテムショップ
		EquipShop,						// 装備ショップ
		SynthShop,						// 合成ショップ

		// データ
		ReceiptInbox,					// お知らせ
		ReceiptHistory,					// お知らせ履歴

		// ボックス
		BoxItem,						// アイテムボックス
		BoxMaterial,					// 素材ボックス
		BoxEquip,						// 装備ボックス
		BoxHouse,						// 家具ボックス
		/// <summary>
		/// Unlike the other box types, its row shows the item and equip counts side by side instead
		/// of a count paired with Gil.
		/// </summary>
		BoxExtension,					// 各アイテム数表示

		// パーティ/クエスト系
		DeckMake,						// パーティ編成
		DeckMakeStyleName,				// パーティ編成スタイル名入力/選択
		DeckMakeSelect,					// パーティ編成選択
		DeckMakeAbilityList,			// 獲得可能装備特殊能力一覧
		SelectArea,						// 地方選択
		SelectChapter,					// 章選択
		SelectEventArea,				// イベント地方選択
		SelectMission,					// 依頼選択
		SelectStory,					// ストーリー・デイリー選択
		SelectEventMission,				// イベント依頼選択
		SelectMember,					// メンバー選択画面

		// リザルト
		ResultReward,					// リザルト画面の報酬獲得パネルの見出し
		ResultResult,					// リザルト画面の依頼結果パネルの見出し
		ResultScore,					// リザルト画面のスコアパネルの見出し
		ResultBattleFriend,				// リザルト画面のフレンド向けの見出し

		/// <summary>
		/// Shares the third constructor argument 4 with the result and raid result rows around it.
		/// </summary>
		ResultQuest,					// クエストクリア画面

		// レイドリザルト
		RaidResultReward,				// リザルト画面の報酬獲得パネルの見出し
		RaidResultResult,				// リザルト画面の依頼結果パネルの見出し

		// リザルトその他
		ResultBondResult,				// リザルト画面の絆

		// フレンド
		FriendList,						// フレンド一覧
		FriendReceive,					// フレンド受取申請
		FriendSend,						// フレンド送信申請
		FriendSearchResult,				// フレンド検索結果一覧
		FriendHistoryIn,				// フレンド通行履歴/受取
		FriendHistoryOut,				// フレンド通行履歴/送信
		FriendComingHistoryIn,			// フレンド来訪履歴/受取
		FriendComingHistoryOut,			// フレンド来訪履歴/送信

		// メール
		MailSend,						// メール送信画面

		MailLogReceive,					// メール受信ログ一覧
		MailLogSend,					// メール送信ログ一覧
		MailNewCreate,					// メール新規作成確認
		
		// プロフィール
		ProfileMyProfile,				// プロフィール(プレイヤー自身用)
		ProfileFriendProfile,			// プロフィール(フレンド相手用)
		ProfileGuestProfile,			// プロフィール(ゲスト相手用)
		ProfileGuildProfile,			// ギルドプロフィール
		
		ProfileMyEquipmentAbility,		// 装備特殊能力(プレイヤー自身用)
		ProfileFriendEquipmentAbility,	// 装備特殊能力(フレンド相手用)
		ProfileGuestEquipmentAbility,	// 装備特殊能力(ゲスト相手用)
		ProfileGuildEquipmentAbility,	// ギルド装備特殊能力

		ProfileStatus,					// 経験値(フレンド/ゲスト共通)
		ProfileGuildStatus,				// ギルド経戦値
		ProfileCommentEdit,				// プレイヤーコメント編集

		ProfileMailbox,					// プロフィールからのメール

		// ランキング
		RankReport,						// ランクレポート
		RankClassCondition,				// ランク昇格条件
		RankClassBonus,					// ランク報酬
		RankSchedule,					// ランクスケジュール

		RankingMySelf,					// ランキング個人用
		RankingInTeam,					// ランキングチーム内用
		RankingTeam,					// ランキングチーム用

		RewardMySelf,					// 個人報酬用
		RewardInTeam,					// チーム内個人報酬用
		RewardTeam,						// チーム報酬用

		PreRankingMySelf,				// 事前ランキング個人用
		PreRankingInTeam,				// 事前ランキングチーム内用
		PreRankingTeam,					// 事前ランキングチーム用

		// NPC
		NpcStatus,						// NPCステータス情報
		NpcDetail,						// NPC詳細
		NpcView,						// NPC鑑賞

		// 合成
		SynthGenerate,					// 合成画面
		SynthReinforce,					// 強化画面
		SynthReinforceSelectMaterial,	// 強化素材選択画面

		// 悪魔投票
		DecisionVote,					// 悪魔投票用
		DecisionTally,					// 悪魔投票集計結果
		DecisionHistory,				// 悪魔投票履歴

		// 総括
		AllResultHistory,				// 総括履歴

		// ペルステリウム
		EvlatroHistory,				// ペルステリウム履歴

		// 招待
		InvitationShare,				// 招待共有
		InvitationIdInput,				// 招待ID入力
		InvitationSettingSns,			// SNSボタン設定

		// 救出ミッション
		RescueGuest,					// 救出ミッション：ゲスト
		RescueFriend,					// 救出ミッション：フレンド

		// キャラメイキング
		CharamakeStep1,					// キャラメイキング「ルックス」
		CharamakeStep2,					// キャラメイキング「ボイス」
		CharamakeStep3,					// キャラメイキング「ウェポン」
		CharamakeStep4,					// キャラメイキング「名前」
		CharamakeStep5,					// キャラメイキング「設定」

		// キャラメイキング(変更)
		LooksChangeStep1,				// 「ルックス」
		LooksChangeStep2,				// 「ボイス」
		LooksChangeStep3,				// 「ウェポン」
		LooksChangeStep4,				// 「プロフィール」
		
		// ガチャ
		GachaCrystal,					// プレミアムガシャ
		GachaFriend,					// フレンドガシャ
		GachaHistory,					// ガチャ履歴
		GachaFirstGachaCrystal,			// ガチャ初回結果
		GachaEvent,						// イベントガチャ

		// クエストジャーナル
		QuestJournalAcceptList,			// 受注中/未受注
		QuestJournalList,				// 実行中
		QuestJournalClearList,			// 達成済み

		// 設定
		SettingGraphic,					// グラフィック設定
		SettingSound,					// サウンド設定
		SettingNotification,			// 通知設定
		SettingCredits,					//　クレジット
		SettingBattle,					// バトル設定
		SettingSupport,					//　サポート
		SettingUserAgreement,			//　プライバシーポリシー・利用規約設定
		SettingCamera,					//　カメラ設定
		SettingLicence,					// ライセンス設定
		SettingFriend,					// フレンド申請
		SettingDownload,				//　ダウンロード中
		SettingLoading,					//　マスタデータロード中
	
		SerialIdInput,					// 製品版開放クーポンIDを入力
		SerialIdQuestOpen,				// 製品版開放クーポンID入力成功
		SerialIdQuestReport,			// プレイヤーアンケート

		QuestList,						// 危険区域一覧

		LoginBonus,						// ログインボーナス
		LoginBonusCampaign,				// ログインボーナス
		
		Help,							// ヘルプ

		SocialDiffusion,				// ソーシャル普及
		SocialInvitationIdInput,		// ソーシャルID入力
		SocialLogin,					// SNSログイン

		GuildMyGuild,					// 自ギルド
		GuildInviteBoard,				// 招待掲示版
		GuildCreateGuild,				// ギルド作成
		GuildMeetingRoom,				// 会議室
		GuildLog,						// ギルド活動ログ
		GuildMemberList,				// 団員リスト
		GuildJoinAccept,				// ギルド申請承認
		GuildSetting,					// ギルド設定
		GuildRanking,					// ギルドランキング
		GuildToolRoom,					// 工具室
		GuildTeachersRoom,				// 講師室
		GuildSchoolShop,				// 学校売店

		/// <summary>
		/// With None at 0 and no explicit values in between, Max equals the number of members from
		/// None to GuildSchoolShop. That count is also the number of rows Init builds.
		/// </summary>
		Max,
		/// <summary>
		/// Set to -1 explicitly, so it sits outside the table and has no row of its own.
		/// </summary>
		Invalid = -1,

	}

	/// <summary>
	/// Resource path that Create hands to MenuUtility.CreateFromPrefab to instantiate this
	/// component.
	/// </summary>
	internal static readonly string	PREFAB_NAME	= "Menu/Common/MenuTitleAmount/MenuTitleAmount";

	/// <summary>
	/// The L, R and W constants are layout values used only as arguments to the Data rows in Init.
	/// Values sharing a prefix are used together; for example, every Gil entry pairs GilL or GilR
	/// with GilW.
	/// </summary>
	internal static readonly int	CrystalL	= -160;
	internal static readonly int	CrystalR	=  5;
	internal static readonly int	CrystalW	=  150;

	internal static readonly int	GilL	= -200;
	internal static readonly int	GilR	=  5;
	internal static readonly int	GilW	=  190;

	internal static readonly int	ItemBoxL	= -160;
	internal static readonly int	ItemBoxR	=  5;
	internal static readonly int	ItemBoxW	=  155;

	internal static readonly int	FriendL	= -160;
	internal static readonly int	FriendR	=  5;
	internal static readonly int	FriendW	=  155;

	internal static readonly int	MailBoxL	= -160;
	internal static readonly int	MailBoxR	=  25;
	internal static readonly int	MailBoxW	=  180;

	/// <summary>
	/// The Ranking groups carry separate widths for the left rank display (LW) and the right reward
	/// button (RW). The Reward and PreRanking rows reuse the LW widths without a button.
	/// </summary>
	internal static readonly int	RankingSelfL	= -230;
	internal static readonly int	RankingSelfR	=   75;
	internal static readonly int	RankingSelfLW	=  285;
	internal static readonly int	RankingSelfRW	=  150;

	internal static readonly int	RankingInTeamL	= -193;
	internal static readonly int	RankingInTeamR	=  75;
	internal static readonly int	RankingInTeamLW	=  247;
	internal static readonly int	RankingInTeamRW	=  150;

	internal static readonly int	RankingTeamL	= -230;
	internal static readonly int	RankingTeamR	=   76;
	internal static readonly int	RankingTeamLW	=  285;
	internal static readonly int	RankingTeamRW	=  150;

	/// <summary>
	/// Reward rows reuse the Ranking LW widths with these left values. RewardInTeamL matches
	/// neither RankingInTeamL nor the other two.
	/// </summary>
	internal static readonly int	RewardSelfL		= -220;
	internal static readonly int	RewardInTeamL	= -188;
	internal static readonly int	RewardTeamL		= -220;

	/// <summary>
	/// Only TicketL is used, in the GachaCrystal row, where a literal 190 width is given instead of
	/// TicketW.
	/// </summary>
	internal static readonly int	TicketL	= -110;
	internal static readonly int	TicketW	=  105;

	/// <summary>
	/// The three symbol slots are 130 apart (-190, -60, 70), each 115 wide, leaving 15 between
	/// neighbouring slots.
	/// </summary>
	internal static readonly int	SymbolL	= -190;
	internal static readonly int	SymbolC	=  -60;
	internal static readonly int	SymbolR	=   70;
	internal static readonly int	SymbolW	=  115;

	// グループページ
	[SerializeField] private GameObject		groupPage;
	/// <summary>
	/// Page indicator sprites whose names SetPageNum builds from page numbers. They are shown only
	/// while groupPage is active.
	/// </summary>
	[SerializeField] private UISprite		spriteCurrentPage;
	[SerializeField] private UISprite		spriteMaxPage;

	/// <summary>
	/// Tween that slides the flow message in and out. It is driven by ReqDisp and polled by
	/// IsDispInEnd and IsDispOutEnd, but only when strFlowMessage is set.
	/// </summary>
	[SerializeField] private MenuTween		menuTweenFlowMessage;
	/// <summary>
	/// Clip ranges of both panels are rewritten on every ReqDisp to follow the screen width.
	/// </summary>
	[SerializeField] private UIPanel		panelFlowMessage;
	[SerializeField] private UIPanel		panelFlowMessageLabel;
	/// <summary>
	/// Two copies of the same text placed labelFlowW apart, so one fills the gap behind the other
	/// while scrolling.
	/// </summary>
	[SerializeField] private UILabel		labelFlowMessage1;
	[SerializeField] private UILabel		labelFlowMessage2;
	/// <summary>
	/// Set only by Change. Renew reads it to pick the font size and the table row.
	/// </summary>
	private	Type	type;
	/// <summary>
	/// Null means no flow message. Null also makes ReqDisp skip the in-tween and makes both
	/// display-end checks ignore the message tween.
	/// </summary>
	private	string	strFlowMessage	= null;
	/// <summary>
	/// Measured label width plus a 60-unit gap, or 0 when there is no message. It serves as the
	/// spacing between the two labels and as the wrap distance in Update.
	/// </summary>
	private	float	labelFlowW;
	/// <summary>
	/// True only when Renew finds the message too wide for the screen. It gates scrolling in Update
	/// and the visibility of the second label.
	/// </summary>
	private	bool	blFlowMessage;
	/// <summary>
	/// Seconds left before scrolling starts. ResetFlowMessagePos sets it to 3, and Update counts it
	/// down.
	/// </summary>
	private	float	flowRestTime;

	// タイトルタイプの取得
	internal Type NowType {
		// Last type passed to Change. Before any Change it is the default, None.
		get { return type; }
	}
	// フローメッセージのトゥイーンを取得

	internal MenuTween TweenFlowMessage {
		// Exposes the message tween so callers can drive or query it directly.
		get { return menuTweenFlowMessage; }
	}


	/** 
	 *  【関数】生成関数
	 *  @param  parent			親ゲームオブジェクト
	 *	@return	生成したクラス
	 */
	internal static MenuTitleAmount Create(GameObject parent) {
		// Instantiates the prefab under parent and returns its MenuTitleAmount component. Init
		// must still be called before Change or Renew.
		return MenuUtility.CreateFromPrefab<MenuTitleAmount>(parent, PREFAB_NAME);
	}

	/** 
	 *  【関数】初期化関数
	 *  @param  targetObject	ターゲットゲームオブジェクト
	 */
	internal void Init(GameObject targetObject) {
		// Same as the two-argument Init with no extra atlas.
		Init(targetObject, null);
	}

	/// <summary>
	/// Builds every formatted message string, then hands the base Init one Data row per Type
	/// member, in enum order. Rows with only a title key and two numbers show no amounts. The
	/// others add one to three elements of a DispType with a position and width, or a button name.
	/// Message rows take one of the iconTxt strings. Afterwards the page group is hidden until
	/// SetPageNum shows it.
	/// </summary>
	internal void Init(GameObject targetObject, UIAtlas titleExAtlas) {

		// Formatted with the history limits of ReceiptBoxContent and MailContent. These strings
		// are built once here, so later changes to those limits are not picked up until Init runs
		// again.
		string	iconTxt1	= MenuUtility.GetText("C_MENU_TITLEAMOUNT_DECEPTION_RECEIPTBOX", ReceiptBoxContent.HistoryRecordMax);
		string	iconTxt2	= MenuUtility.GetText("C_MENU_TITLEAMOUNT_DECEPTION_MAIL", MailContent.HistoryRecordMax);
		// Used only by the DecisionTally row.
		string	iconTxt3	= MenuUtility.GetText("C_MENU_TITLEAMOUNT_TALLY");
		// Same text key as iconTxt1 but with fixed counts. iconTxt4 is used by the FriendHistory
		// rows and iconTxt5 by the FriendComingHistory rows.
		string	iconTxt4	= MenuUtility.GetText("C_MENU_TITLEAMOUNT_DECEPTION_RECEIPTBOX", 100);
		string	iconTxt5	= MenuUtility.GetText("C_MENU_TITLEAMOUNT_DECEPTION_RECEIPTBOX", 50);

		// 表示データテーブル
		Init(targetObject, titleExAtlas, new Data[] {
			// 表示情報拡張
			new Data(string.Empty,	0f,	0,				Data.DispType.Gil,	GilL,	GilW,	Data.DispType.Crystal,	CrystalR,	CrystalW),					// MenuTitleAmount.Type.None
			new Data("TitleCrystalShop",	0f,	0,	Data.DispType.Crystal,	GilL,	GilW,	Data.DispType.Button,	"ButtonPossessionDetail",	0f,	0),	// MenuTitleAmount.Type.CrystalShop
			new Data("TitleByExpShop",	0f,	0,			Data.DispType.PurchaseExp,	GilL,	GilW),									// MenuTitleAmount.Type.ByExpShop
			new Data("TitleSymbolSilver",	0f,	0,		Data.DispType.SilverSymbol,	null,	SymbolL,	SymbolW,	Data.DispType.GoldSymbol,	"AmountIconGoldSymbol",	SymbolC,	SymbolW,	Data.DispType.AgitoSymbol,	"AmountIconAgitoSymbol",	SymbolR,	SymbolW),	// MenuTitleAmount.Type.SilverSymbolShop
			new Data("TitleSymbolGold",		0f,	0,		Data.DispType.SilverSymbol,	"AmountIconSilverSymbol",	SymbolL,	SymbolW,	Data.DispType.GoldSymbol,	null,	SymbolC,	SymbolW,	Data.DispType.AgitoSymbol,	"AmountIconAgitoSymbol",	SymbolR,	SymbolW),	// MenuTitleAmount.Type.GoldSymbolShop
			new Data("TitleSymbolAgito",	0f,	0,			Data.DispType.SilverSymbol,	"AmountIconSilverSymbol",	SymbolL,	SymbolW,	Data.DispType.GoldSymbol,	"AmountIconGoldSymbol",	SymbolC,	SymbolW,	Data.DispType.AgitoSymbol,	null,	SymbolR,	SymbolW),	// MenuTitleAmount.Type.AgitoSymbolShop
			new Data("TitleItemShop",	0f,	0,				Data.DispType.Crystal,	GilL,	GilW,	Data.DispType.Button,	"ButtonPossessionDetail",	0f,	0),					// MenuTitleAmount.Type.ItemShop
			new Data("TitleEquipShop",	0f,	0,				Data.DispType.Gil,	GilL,	GilW),					// MenuTitleAmount.Type.EquipShop
			new Data("TitleSynthShop",	0f,	0,				Data.DispType.Gil,	GilL,	GilW),					// MenuTitleAmount.Type.SynthShop
			new Data("TitlePresentBox",	0f,	0,				Data.DispType.PresentBox,	ItemBoxL,	ItemBoxW,	Data.DispType.Button,	"ButtonAllGet",			4f,	23),		// MenuTitleAmount.Type.ReceiptInbox
			new Data("TitlePresentInboxHistory",0f,0,			Data.DispType.Message,		iconTxt1,	175,	23),	// MenuTitleAmount.Type.ReceiptHistory
			new Data("TitleItemBox",	0f,	0,				Data.DispType.AmountItem,	ItemBoxL,	ItemBoxW,	Data.DispType.Gil,	GilR,	GilW),		// MenuTitleAmount.Type.BoxItem
			new Data("TitleItemBox",	0f,	0,				Data.DispType.AmountMaterial,	ItemBoxL,	ItemBoxW,	Data.DispType.Gil,	GilR,	GilW),	// MenuTitleAmount.Type.BoxMaterial
			new Data("TitleItemBox",	0f,	0,				Data.DispType.AmountEquip,	ItemBoxL,	ItemBoxW,	Data.DispType.Gil,	GilR,	GilW),			// MenuTitleAmount.Type.BoxEquip
			new Data("TitleInterior",	0f,	0,				Data.DispType.AmountHouse,	ItemBoxL,	ItemBoxW,	Data.DispType.Gil,	GilR,	GilW),			// MenuTitleAmount.Type.BoxHouse
			new Data("TitleItemBox",	0f,	0,				Data.DispType.AmountItem,	ItemBoxL,	ItemBoxW,	Data.DispType.AmountEquip,	ItemBoxR,	ItemBoxW),	// MenuTitleAmount.Type.BoxExtension
			new Data("TitleDeckMake",	0f,	0,				Data.DispType.Cost,	-220f,	210,	Data.DispType.Button,	"ButtonRefineSearch",		4f,	232),			// MenuTitleAmount.Type.DeckMake
			new Data(string.Empty,	0f,	0,					Data.DispType.Cost,	-220f,	210,	Data.DispType.Button,	"ButtonRefineSearch",		4f,	232),			// MenuTitleAmount.Type.DeckMakeStyleName
			new Data("TitleDeckSelect",	0f,	0),																								// MenuTitleAmount.Type.DeckMakeSelect
			new Data("TitleDeckMakeAbilityList",0f,0,			Data.DispType.AmountAbility,	ItemBoxL,	ItemBoxW,	Data.DispType.Gil,	GilR,	GilW),		// MenuTitleAmount.Type.DeckMakeAbilityList
			new Data("TitleSelectArea",	0f,	1),																									// MenuTitleAmount.Type.SelectArea
			new Data("TitleSelectChapter",0f,	1),																								// MenuTitleAmount.Type.SelectChapter
			new Data("TitleSelectEventArea",0f,	1),																								// MenuTitleAmount.Type.SelectEventArea
			new Data("TitleSelectMission",0f,	1),																								// MenuTitleAmount.Type.SelectMission
			new Data("TitleSelectStory",0f,		1),																								// MenuTitleAmount.Type.SelectStory
			new Data("TitleSelectEventMission",0f,	1),																								// MenuTitleAmount.Type.SelectEventMission
			new Data("TitleSelectMember",0f,	1),																								// MenuTitleAmount.Type.SelectMember
			new Data("uiMissionRewardTitleMissionReward",0f,4),																						// MenuTitleAmount.Type.ResultReward
			new Data("uiMissionResultTitleMissionResult",0f,4),																						// MenuTitleAmount.Type.ResultResult
			new Data("uiMissionResultTitleMissionScore",0f,4),																						// MenuTitleAmount.Type.ResultScore
			new Data("uiTitleBattleFriend",	0f,	4),																									// MenuTitleAmount.Type.ResultBattleFriend
			new Data("uiQuestTitleQuestAchieve",0f,4),																					// MenuTitleAmount.Type.ResultQuest
			new Data("uiMissionRewardTitleRaidReward",0f,4),																							// MenuTitleAmount.Type.RaidResultReward
			new Data("uiMissionResultTitleRaidResult",0f,4),																							// MenuTitleAmount.Type.RaidResultResult
			new Data("TitleBondResult",		0f,	4),																									// MenuTitleAmount.Type.ResultBondResult
			new Data("TitleFriendList",0f,0,				Data.DispType.AmountFriend,	FriendL,	FriendW),					// MenuTitleAmount.Type.FriendList
			new Data("TitleFriendReceive",0f,0,			Data.DispType.AmountFriend,	FriendL,	FriendW),					// MenuTitleAmount.Type.FriendReceive
			new Data("TitleFriendSend",0f,0,				Data.DispType.AmountFriend,	FriendL,	FriendW),					// MenuTitleAmount.Type.FriendSend
			new Data("TitleFriendSearchResult",0f,0,		Data.DispType.AmountFriend,	FriendL,	FriendW),					// MenuTitleAmount.Type.FriendSearchResult
			new Data("TitleFriendHistoryIn",0f,0,			Data.DispType.Message,		iconTxt4,	140,	70),		// MenuTitleAmount.Type.FriendHistoryIn
			new Data("TitleFriendHistoryOut",0f,0,			Data.DispType.Message,		iconTxt4,	140,	70),		// MenuTitleAmount.Type.FriendHistoryOut
			new Data("TitleFriendComingHistoryIn",0f,0,	Data.DispType.Message,		iconTxt5,	130,	23),		// MenuTitleAmount.Type.FriendComingHistoryIn
			new Data("TitleFriendComingHistoryOut",0f,0,	Data.DispType.Message,		iconTxt5,	130,	23),		// MenuTitleAmount.Type.FriendComingHistoryOut
			new Data("TitleMailSend",0f,0,					Data.DispType.AmountFriend,	FriendL,	FriendW),		// MenuTitleAmount.Type.MailSend
			new Data("TitleMailLogReceive",0f,0,			Data.DispType.Message,		iconTxt2,	-210,	232,	Data.DispType.MailReceive,		MailBoxR,	MailBoxW),	// MenuTitleAmount.Type.MailLogReceive
			new Data("TitleMailLogSend",0f,0,				Data.DispType.Message,		iconTxt2,	-210,	232,	Data.DispType.MailSend,			MailBoxR,	MailBoxW),	// MenuTitleAmount.Type.MailLogSend
			new Data("TitleMailNewCreate",0f,0),																									// MenuTitleAmount.Type.MailNewCreate
			new Data("TitleProfileMyProfileSummary",0f,0),																							// MenuTitleAmount.Type.ProfileMyProfile
			new Data("TitleProfileFriendProfileSummary",0f,0),																						// MenuTitleAmount.Type.ProfileFriendProfile
			new Data("TitleProfileGuestProfileSummary",0f,0),																						// MenuTitleAmount.Type.ProfileGuestProfile
			new Data("TitleGuildMemberDetail",0f,2),																								// MenuTitleAmount.Type.ProfileGuildProfile
			new Data("TitleProfileMyEquipmentAbility",0f,0),																						// MenuTitleAmount.Type.ProfileMyEquipmentAbility
			new Data("TitleProfileFriendEquipmentAbility",0f,0),																					// MenuTitleAmount.Type.ProfileFriendEquipmentAbility
			new Data("TitleProfileGuestEquipmentAbility",0f,0),																					// MenuTitleAmount.Type.ProfileGuestEquipmentAbility
			new Data("TitleGuildMemberEquip",0f,2),																									// MenuTitleAmount.Type.ProfileGuildEquipmentAbility
			new Data("TitleProfileStatus",0f,0),																									// MenuTitleAmount.Type.ProfileStatus
			new Data("TitleGuildMemberStatus",0f,2),																								// MenuTitleAmount.Type.ProfileGuildStatus
			new Data("TitleProfileCommentEdit",0f,0),																								// MenuTitleAmount.Type.ProfileCommentEdit
			new Data("TitleMailBox",	0f,	0),																									// MenuTitleAmount.Type.ProfileMailbox
			new Data("uiMenuTitleRank",	0f,	0),																									// MenuTitleAmount.Type.RankReport
			new Data("TitleRankCondition",	0f,	0,				Data.DispType.NowClass,	0.0f,	180),												// MenuTitleAmount.Type.RankClassCondition
			new Data("TitleConditionReward",	0f,	0,			Data.DispType.NowClass,	0.0f,	180),												// MenuTitleAmount.Type.RankClassBonus
			new Data("TitleRankSchedule",	0f,	0,				Data.DispType.NowPhase,	0.0f,	180),												// MenuTitleAmount.Type.RankSchedule
			new Data("TitleRankingMySelf",	0f,	0,				Data.DispType.RankingRank,	RankingSelfL,	RankingSelfLW,	Data.DispType.RankingButton,	"ButtonRewardDetail",	RankingSelfR,	RankingSelfRW),	// MenuTitleAmount.Type.RankingMySelf
			new Data("TitleRankingInTeam",0f,	0,				Data.DispType.RankingInTermRank,RankingInTeamL,	RankingInTeamLW,	Data.DispType.RankingButton,	"ButtonRewardDetail",	RankingInTeamR,	RankingInTeamRW),	// MenuTitleAmount.Type.RankingInTeam
			new Data("TitleRankingTeam",0f,	0,					Data.DispType.RankingTermRank,		RankingTeamL,	RankingTeamLW,	Data.DispType.RankingButton,	"ButtonRewardDetail",	RankingTeamR,	RankingTeamRW),	// MenuTitleAmount.Type.RankingTeam
			new Data("TitleRewardMySelf",0f,0,					Data.DispType.RewardRank,	RewardSelfL,	RankingSelfLW),																	// MenuTitleAmount.Type.RewardMySelf
			new Data("TitleRewardInTeam",0f,0,					Data.DispType.RewardInTermRank,RewardInTeamL,	RankingInTeamLW),																// MenuTitleAmount.Type.RewardInTeam
			new Data("TitleRewardTeam",	0f,	0,					Data.DispType.RewardTermRank,RewardTeamL,	RankingTeamLW),																									// MenuTitleAmount.Type.RewardTeam
			new Data("TitleRankingMySelf",	0f,	0,				Data.DispType.RankingRank,	RankingSelfL,	RankingSelfLW),																	// MenuTitleAmount.Type.PreRankingMySelf
			new Data("TitleRankingInTeam",0f,	0,				Data.DispType.RankingInTermRank,RankingInTeamL,	RankingInTeamLW),																// MenuTitleAmount.Type.PreRankingInTeam
			new Data("TitleRankingTeam",0f,	0,					Data.DispType.RankingTermRank,RankingTeamL,	RankingTeamLW),																	// MenuTitleAmount.Type.PreRankingTeam
			new Data("uiMenuTitleNpcList",	0f,	2),																									// MenuTitleAmount.Type.NpcStatus
			new Data("uiMenuTitleNpcDetail",0f,2),																									// MenuTitleAmount.Type.NpcDetail
			new Data("uiMenuTitleNpcView",	0f,	2),																									// MenuTitleAmount.Type.NpcView
			new Data("TitleSynthGenerate",0f,0,				Data.DispType.Gil,	GilL,		GilW,	Data.DispType.Crystal,	CrystalR,	CrystalW),						// MenuTitleAmount.Type.SynthGenerate
			new Data("TitleSynthReinforce",0f,0,			Data.DispType.Gil,	GilL,		GilW,	Data.DispType.Crystal,	CrystalR,	CrystalW),						// MenuTitleAmount.Type.SynthReinforce
			new Data("TitleSynthReinforceSelectMaterial",0f,0,Data.DispType.Gil,GilL,		GilW,	Data.DispType.Crystal,	CrystalR,	CrystalW),						// MenuTitleAmount.Type.SynthReinforceSelectMaterial
			new Data("TitleDesition",0f,2),																									// MenuTitleAmount.Type.DecisionVote
			new Data("TitleDesition",0f,2,					Data.DispType.Message,		iconTxt3,	-236,	232),	// MenuTitleAmount.Type.DecisionTally
			new Data("uiTitleDesitionHistory",0f,2),																								// MenuTitleAmount.Type.DecisionHistory
			new Data("uiTitleAllResultHistory",0f,2),																								// MenuTitleAmount.Type.AllResultHistory
			new Data("uiTitleEvlatroHistory",0f,2),																								// MenuTitleAmount.Type.EvlatroHistory
			new Data("TitleInvitationShare",0f,0),																							// MenuTitleAmount.Type.InvitationShare
			new Data("TitleInvitationIdInput",0f,0),																								// MenuTitleAmount.Type.InvitationIdInput
			new Data("TitleInvitationSettingSns",0f,0),																							// MenuTitleAmount.Type.InvitationSettingSns
			new Data("TitleRescueMissionRescueGuest",0f,2),																							// MenuTitleAmount.Type.RescueGuest
			new Data("TitleRescueMissionRescueFriend",0f,2),																						// MenuTitleAmount.Type.RescueFriend
			new Data("uiCharaMakeLooksTitle",0f,0),																								// MenuTitleAmount.Type.CharamakeStep1
			new Data("uiCharaMakeVoiceTitle",0f,0),																								// MenuTitleAmount.Type.CharamakeStep2
			new Data("uiCharaMakeWeaponTitle",0f,0),																								// MenuTitleAmount.Type.CharamakeStep3
			new Data("uiCharaMakeNameTitle",0f,0),																									// MenuTitleAmount.Type.CharamakeStep4
			new Data("uiCharaMakeSettingTitle",0f,0),																								// MenuTitleAmount.Type.CharamakeStep5
			new Data("uiLooksChangeTitle",0f,0,			Data.DispType.AmountLooksChange,	-120,	100,	Data.DispType.Crystal,	CrystalR,	CrystalW),						// MenuTitleAmount.Type.LooksChangeStep1
			new Data("uiLooksChangeVoiceTitle",0f,0,		Data.DispType.AmountLooksChange,	-120,	100,	Data.DispType.Crystal,	CrystalR,	CrystalW),						// MenuTitleAmount.Type.LooksChangeStep2
			new Data("uiLooksChangeNameTitle",0f,0,	Data.DispType.AmountLooksChange,-120,	100,	Data.DispType.Crystal,	CrystalR,	CrystalW),							// MenuTitleAmount.Type.LooksChangeStep3
			new Data("uiLooksChangeSettingTitle",0f,0,	Data.DispType.AmountLooksChange,-120,	100,	Data.DispType.Crystal,	CrystalR,	CrystalW),							// MenuTitleAmount.Type.LooksChangeStep4
			new Data("uiTitleCrystalGacha",0f,0,		Data.DispType.Crystal,	TicketL,	190,	Data.DispType.Button,	"ButtonPossessionDetail",	90f,	0),	// MenuTitleAmount.Type.GachaCrystal
			new Data("uiTitleFriendGacha",0f,0,		Data.DispType.FriendPoint,	-40,	190),																			// MenuTitleAmount.Type.GachaFriend
			new Data("uiTitleGachaLog",0f,0),																										// MenuTitleAmount.Type.GachaHistory
			new Data("uiTitleCrystalGacha",0f,0),																									// MenuTitleAmount.Type.GachaFirstGachaCrystal
			new Data("uiTitleEventGacha",0f,0),																									// MenuTitleAmount.Type.GachaEvent
			new Data("TitleQuestJournalList",0f,2,			Data.DispType.QuestList,	-60,	260),												// MenuTitleAmount.Type.QuestJournalAcceptList
			new Data("TitleQuestJournalProgress",0f,2,		Data.DispType.QuestList,	-60,	260),												// MenuTitleAmount.Type.QuestJournalList
			new Data("TitleQuestJournalReport",0f,2,		Data.DispType.QuestList,	-60,	260),												// MenuTitleAmount.Type.QuestJournalClearList
			new Data("TitleSettingGraphic",0f,0),																									// MenuTitleAmount.Type.SettingGraphic
			new Data("TitleSettingSound",0f,0),																									// MenuTitleAmount.Type.SettingSound
			new Data("TitleSettingNotification",0f,0),																								// MenuTitleAmount.Type.SettingNotification
			new Data("TitleSettingCredits",0f,0),																									// MenuTitleAmount.Type.SettingCredits
			new Data("TitleSettingBattle",0f,0),																									// MenuTitleAmount.Type.SettingBattle
			new Data("TitleSettingSupport",0f,0),																									// MenuTitleAmount.Type.SettingSupport
			new Data("TitleSettingUserAgreement",0f,0),																							// MenuTitleAmount.Type.SettingUserAgreement
			new Data("uiTitleCameraSetting",0f,0),																									// MenuTitleAmount.Type.SettingCamera
			new Data("TitleSettingLicence",	0f,	0),																									// MenuTitleAmount.Type.SettingLicence
			new Data("TitleSettingDormitory",0f,0),																								// MenuTitleAmount.Type.SettingFriend
			new Data("TitleSettingDownload",0f,0),																									// MenuTitleAmount.Type.SettingDownload
			new Data("TitleSettingLoading",	0f,	0),																									// MenuTitleAmount.Type.SettingLoading
			new Data("uiMenuTitleSirialIdInput",0f,0), 																							// MenuTitleAmount.Type.SerialIdInput
			new Data("TitleCollabo",	0f,	0), 																												// MenuTitleAmount.Type.SerialIdQuestOpen
			new Data("TitleCollaboEnded",	0f,	0), 																											// MenuTitleAmount.Type.SerialIdQuestReport
			new Data("TitleEvlatroQuestList",0f,2,		Data.DispType.QuestList,	-60,	260),												// MenuTitleAmount.Type.QuestList
			new Data("TitleLoginBonus",0f,0,				Data.DispType.AttendedDays,	-186,	315),												// MenuTitleAmount.Type.LoginBonus
			new Data("TitleLoginBonusCampaign",0f,0,		Data.DispType.CampaignDays,	-186,	315),												// MenuTitleAmount.Type.LoginBonusCampaign
			new Data("TitleHelp",	0f,	0),																												// MenuTitleAmount.Type.Help
			new Data("TitleInvitationShare",0f,0,			Data.DispType.InviteID,		-195,	390),													// MenuTitleAmount.Type.SocialDiffusion
			new Data("TitleInvitationIdInput",0f,0),																								// MenuTitleAmount.Type.SocialInvitationIdInput
			new Data("TitleInvitationSettingSns",0f,0),																							// MenuTitleAmount.Type.SocialLogin
			new Data("TitleGuildMyGuild",0f,2),																										// MenuTitleAmount.Type.GuildMyGuild
			new Data("TitleGuildInviteBoard",0f,2),																									// MenuTitleAmount.Type.GuildInviteBoard
			new Data("TitleGuildCreateGuild",0f,2),																									// MenuTitleAmount.Type.GuildCreateGuild
			new Data("TitleGuildMeetingRoom",0f,2,			Data.DispType.Button,			"ButtonComment",		4f,	178),											// MenuTitleAmount.Type.GuildMeetingRoom
			new Data("TitleGuildLog",0f,2),																											// MenuTitleAmount.Type.GuildLog
			new Data("TitleGuildMemberList",0f,2),																									// MenuTitleAmount.Type.GuildMemberList
			new Data("TitleGuildJoinAccept",0f,2),																									// MenuTitleAmount.Type.GuildJoinAccept
			new Data("TitleGuildSetting",0f,2),																										// MenuTitleAmount.Type.GuildSetting
			new Data("TitleGuildRanking",0f,2),																										// MenuTitleAmount.Type.GuildRanking
			new Data("TitleGuildToolRoom",0f,2),																									// MenuTitleAmount.Type.GuildToolRoom
			new Data("TitleGuildTeachersRoom",0f,2),																								// MenuTitleAmount.Type.GuildTeachersRoom
			new Data("TitleGuildScoolShop",0f,2),																									// MenuTitleAmount.Type.GuildSchoolShop
		});

		// グループページを非表示に
		groupPage.SetActive(false);
	}

	
	/** 
	 *  【関数】更新関数
	 */
	internal override void Update() {
		// MenuTitleBaseの更新

		base.Update();

		// フローメッセージ更新

		float	delta	= Time.deltaTime;

		// Scrolls only when Renew found the message wider than the screen allows. Otherwise both
		// labels stay where ResetFlowMessagePos put them.
		if (blFlowMessage) {
			// Holds the text still until the three-second pause set by ResetFlowMessagePos has run
			// out.
			if (flowRestTime > 0f) {
					// Counts down by frame time, so the pause lasts the same in seconds whatever
					// the frame rate.
					flowRestTime	-= delta;
			}
			else {
				float	posX;
				// Moves 64 units per second to the left. At 60 frames per second, delta is about
				// 0.0167 and each frame moves about 1.07 units.
				float	dif			= -64f * delta;

				// １個目の更新

				posX	= labelFlowMessage1.transform.localPosition.x + dif;

				// Once a label has moved a full labelFlowW off to the left, it jumps 2 *
				// labelFlowW to the right, which puts it labelFlowW behind the other copy. With
				// labelFlowW at 500: label1 reaches -501 while label2 is near -1, so label1 jumps
				// to 499 and the spacing stays 500.
				if (posX < -labelFlowW) {
					posX	+= labelFlowW * 2;
				}
				// Writes only the x coordinate, so the label keeps its y and z.
				MenuUtility.SetLocalPositionX(labelFlowMessage1.gameObject, posX);

				// ２個目の更新

				posX	= labelFlowMessage2.transform.localPosition.x + dif;

				// Same wrap rule as the first label. Both labels share one dif per frame, so the
				// gap between them never drifts.
				if (posX < -labelFlowW) {
					posX	+= labelFlowW * 2;
				}
				MenuUtility.SetLocalPositionX(labelFlowMessage2.gameObject, posX);
			}
		}
	}

	/** 
	 *  【関数】表示requestを受ける
	 *  @param  blIn		投げ込まれか抜けるのか
	 *	@param  addDelay	ディレイ加算秒数
	 */
	public override void ReqDisp(bool blIn, float addDelay) {
		// MenuTitleBaseのrequest

		base.ReqDisp(blIn, addDelay);

		// フローメッセージのrequest

		if (!blIn || strFlowMessage != null) {
			// An in-request restarts the text from its starting layout and pause. An out-request
			// leaves the labels where they are.
			if (blIn) {
				ResetFlowMessagePos();
			}
			// Out-requests reach the tween even when no message is set. In-requests reach it only
			// when strFlowMessage is non-null.
			menuTweenFlowMessage.ReqDisp(blIn, addDelay);
		}

		// 画面の横幅に合わせる

		float	mul	= MenuUtility.GetScreenWidth() / GlobalDefinition.BaseScreenWidth;
		// Screens narrower than the base width are treated as base width, so the clip areas never
		// shrink below their base sizes.
		if (mul < 1f) {
			mul	= 1f;
		}
		// Doubles any excess over base width. At 1.25 times base width, mul becomes 1 + 0.25 * 2 =
		// 1.5.
		mul		= 1f + (mul - 1f) * 2f;

		// NGUI clip ranges take centre x, centre y, width and height. With mul 1.5, the message
		// panel clips 2475 wide and the label panel 1275 wide, centred at x 375.
		panelFlowMessage.clipRange		= new Vector4(0, 0,1650 * mul, 54);
		panelFlowMessageLabel.clipRange	= new Vector4(375, 0,850 * mul, 52);
	}

	/** 
	 *  【関数】表示in完了か
	 *	@return	判定
	 */
	public override bool IsDispInEnd() {
		// Starts from the base class result and can only be turned false by the message tween.
		bool	blResult	= base.IsDispInEnd();

		// フローメッセージのinリクエストが投げられてなければ判定しない

		if (strFlowMessage != null) {
			// Counts the message tween only when a message is set, since without one ReqDisp sent
			// it no in-request.
			blResult	&= menuTweenFlowMessage.IsDispInEnd();
		}

		return blResult;
	}

	/** 
	 *  【関数】表示out完了か
	 *	@return	判定
	 */
	public override bool IsDispOutEnd() {
		// Same rule as IsDispInEnd, applied to the out direction.
		bool	blResult	= base.IsDispOutEnd();

		// フローメッセージのoutリクエストが投げられてなければ判定しない

		if (strFlowMessage != null) {
			// Without a message, the out-request is still sent in ReqDisp, but its completion is
			// not awaited here.
			blResult	&= menuTweenFlowMessage.IsDispOutEnd();
		}

		return blResult;
	}


	/** 
	 *  【関数】タイトル変更
	 *  @param  type			置き換えるタイトルタイプ
	 */
	internal void Change(Type type) {
		// タイトルタイプ変更

		this.type	= type;
		
		// 以下、表示内容更新

		Renew();
	}

	/** 
	 *  【関数】表示内容更新
	 */
	internal void Renew() {
		// Default font size and line height for the message text. Only ReceiptInbox gets larger
		// values.
		int	fontTextSize	= 35;
		int	fontTextHeight	= 40;

		if (type == Type.ReceiptInbox) {
			// ReceiptInbox raises both values to 45.
			fontTextSize	= 45;
			fontTextHeight	= 45;

		}
		else if (type == Type.MailLogReceive) {
			// The two mail log types set the same values as the defaults.
			fontTextSize	= 35;
			fontTextHeight	= 40;
		}
		else if (type == Type.MailLogSend) {
			fontTextSize	= 35;
			fontTextHeight	= 40;
		}

		// Applied before the base Renew so the row's message text takes the chosen size.
		SetMessageFontSize(fontTextSize, fontTextHeight);

		// Hides the page counter on every renew. Callers must call SetPageNum after Change or
		// Renew to show it again.
		groupPage.SetActive(false);
		// The enum value becomes the index of the row built in Init. Invalid (-1) or Max do not
		// name a row of their own.
		Renew((int)type);

		// フリーメッセージの表示幅を測る

		labelFlowW	= 0f;
		// Both labels get the text, but only the first is measured. A 60-unit gap is added so the
		// copies do not touch while scrolling. Scrolling starts when this width exceeds the screen
		// width minus 150: on a 1136-wide screen the limit is 986, so a 1000-wide label (1060 with
		// the gap) scrolls. With no message the width stays 0 and the flag stays false.
		if (strFlowMessage != null) {
			labelFlowMessage1.text		= strFlowMessage;
			labelFlowMessage2.text		= strFlowMessage;
			labelFlowW		= MenuUtility.GetLabelW(labelFlowMessage1) + 60f;
		}

		// 横幅が足りなかったらスクロールフラグを立てる

		blFlowMessage	= labelFlowW > MenuUtility.GetScreenWidth() - 150f;
		// Runs after the scroll flag is decided, so the second label is shown or hidden to match
		// it.
		ResetFlowMessagePos();
	}

	/// <summary>
	/// Places the first label at x 0 and the second one labelFlowW to its right, shows the second
	/// only when scrolling, and restarts the three-second pause. Renew and an in-request in ReqDisp
	/// both call it.
	/// </summary>
	private void ResetFlowMessagePos() {
		MenuUtility.SetLocalPositionX(labelFlowMessage1.gameObject, 0);
		MenuUtility.SetLocalPositionX(labelFlowMessage2.gameObject, labelFlowW);
		labelFlowMessage2.gameObject.SetActive(blFlowMessage);
		flowRestTime	= 3f;
	}

	/** 
	 *  【関数】ページ枚数を設定
	 *  @param	currentPageNum	現在のページ数
	 *  @param  MaxPageNum		全部で何ページあるか
	 */
	internal void SetPageNum(int currentPageNum, int maxPageNum) {
		// Shows the page group until the next Renew or Init hides it again.
		groupPage.SetActive(true);

		// Sprite names are built from the numbers, so page 3 of 5 uses sprites Page3 and Page5. A
		// number with no matching sprite name is passed on as is.
		MenuUtility.ChangeSpriteTexture(spriteCurrentPage, "Page" + currentPageNum);
		MenuUtility.ChangeSpriteTexture(spriteMaxPage, "Page" + maxPageNum);
	}

	/** 
	 *  【関数】フリーメッセージを設定
	 *  @param  strFlowMessage	流したいフリーメッセージ文字列
	 */
	internal void SetFlowMessage(string strFlowMessage) {
		// Only stores the text. Labels, width and scrolling update on the next Renew or Change,
		// and the slide-in happens on the next ReqDisp. Passing null turns the message off from
		// the next Renew onward.
		this.strFlowMessage	= strFlowMessage;
	}
}
