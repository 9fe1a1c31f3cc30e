/*
 * Fixed settings of the local database layer. They cover path and file name formats with a {0}
 * placeholder, cache encryption, check and compression types, and the list of database classes. A
 * subset of that list, in another order, is used with snapshots. ConnectRegion copies
 * BuildDefinition.TargetRegion when the class initializes. GetCacheDirectoryPath joins the save
 * directory with CacheDirectoryName, and IsIndependentDatabase checks membership in a private
 * list. All values are static readonly, so they are set once on first use and cannot be
 * reassigned.
 */
using System;
using System.Diagnostics.CodeAnalysis;

internal static partial class DatabaseDefinition
{
	/// <summary>テキストはローカルのものを使う (サーバーで更新しない)</summary>
	internal static readonly bool IsLocalText = false;
	/// <summary>外部リソースの版はローカルのものを使う</summary>
	internal static readonly bool IsLocalExternalResourceVersion = false;

	/// <summary>マスターデータの更新をしない</summary>
	internal static readonly bool IsNotUpdateMasterData = false;
	/// <summary>
	/// Unlike the other flags in this class, DatabaseFlag4 and DatabaseFlag5 are true;
	/// DatabaseFlag6 is false.
	/// </summary>
	internal static readonly bool DatabaseFlag4 = true;

	internal static readonly bool DatabaseFlag5 = true;
	internal static readonly bool DatabaseFlag6 = false;

	/// <summary>
	/// 通信区分
	/// </summary>
	internal static readonly Region ConnectRegion = BuildDefinition.TargetRegion;
	/// <summary>
	/// マスタデータのパス
	/// </summary>
	internal static readonly string MasterDataPathFormat = "Game/MasterDatas/{0}";
	/// <summary>
	/// テスト時のカスタムマスタデータのパス
	/// </summary>
	internal static readonly string TestMasterDataPathFormat = "Documents/TestMasterDatas/{0}.csv";
	/// <summary>
	/// データベース登録ポップアップのデータリソース名フォーマット
	/// </summary>	
	internal static readonly string PopupResourcePathFormat = "Main/Editor/DatabasePopupResources/{0}.csv";
	/// <summary>
	/// データベースキャッシュファイル名フォーマット
	/// </summary>
	internal static readonly string CacheFileNameFormat = "{0}.db";
	/// <summary>
	/// 暗号化タイプ
	/// </summary>
	internal static readonly EncryptUtility.EncryptType DatabaseEncryptType = EncryptUtility.EncryptType.Rijndael;
	/// <summary>
	/// 検証キータイプ
	/// </summary>
	internal static readonly EncryptUtility.CheckType DatabaseCheckType = EncryptUtility.CheckType.Md5;
	/// <summary>
	/// 圧縮タイプ
	/// </summary>
	internal static readonly EncryptUtility.CompressType DatabaseCompressType = EncryptUtility.CompressType.Deflate;
	/// <summary>
	/// データベースキャッシュファイルを保存する場所（上位ディレクトリ）
	/// </summary>
	internal static readonly string CacheDirectoryName = "Database";
	internal static readonly int DefaultValue = 0;
	/// <summary>
	/// Zero-length array: any loop over it does nothing, and there are no elements to change.
	/// </summary>
	internal static readonly string[] ExtraNames = new string[0];

	/// <summary>
	/// データベースデータを読み込むための暗号化設定
	/// </summary>
	internal static readonly int ReadEncryptSetting = 0;
	/// <summary>
	/// データベースデータ読み込みに失敗した場合のリトライ回数
	/// </summary>
	internal static readonly string ReadRetryCount = "0";
	/// <summary>
	/// データベースデータを書き込むための暗号化設定
	/// </summary>
	internal static readonly string WriteEncryptSetting = "1";
	/// <summary>
	/// データベースデータを読み込むための圧縮設定
	/// </summary>
	internal static readonly string ReadCompressSetting = "2";

	/// <summary>データベースデータのプライマリーキー列の名前</summary>
	internal static readonly string PrimaryKeyColumnName = "id";
	/// <summary>
	/// 全部入りデータベースのパス
	/// </summary>
	internal static readonly string AllInOneDatabasePath = "allInOne_AllManager.db";
	/// <summary>
	/// Plain file name with a .db extension, like the names CacheFileNameFormat gives;
	/// string.Format with "Text" on that format yields "Text.db".
	/// </summary>
	internal static readonly string BeforeStartingDatabasePath = "allInOne_BeforeStartingManager.db";

	internal static readonly int DefaultLimit = 10;

	/// <summary>
	/// マスターデータの代わりに使われるデータベースクラスの定義
	/// </summary>
	internal static readonly Type[] DatabaseTypes = new Type[]
	{
        typeof(TextDatabase),
        typeof(GameConstantDatabase),
		typeof(InitDeviceSettingDatabase),
		typeof(AssetDownloadSequenceDatabase),
		typeof(RecommendNameDatabase),
		typeof(MovieDatabase),
		typeof(CreditDatabase),
		typeof(HelpCategoryDatabase),
		typeof(HelpDatabase),
		typeof(BgmDatabase),
		typeof(SeDatabase),
		typeof(PcVoiceDatabase),
		typeof(NpcVoiceDatabase),
		typeof(PcRandomVoiceDatabase),
		typeof(NpcRandomVoiceDatabase),
		typeof(SystemBgmDatabase),
		typeof(AbilityEffectPrefabDatabase),
		typeof(ReinforceEquippableItemDatabase),
		typeof(ReinforceAbilityDatabase),
		typeof(SystemItemDatabase),
		typeof(ConsumableItemDatabase),
		typeof(EquippableItemDatabase),
		typeof(FigureItemDatabase),
		typeof(MaterialItemDatabase),
		typeof(ItemSynthRecipeDatabase),
		typeof(HouseItemDatabase),
		typeof(AbilityDatabase),
		typeof(ItemDatabase),
		typeof(EventDatabase),
		typeof(FieldMapDatabase),
		typeof(NpcDatabase),
		typeof(ChapterDatabase),
		typeof(EpisodeDatabase),
		typeof(EpisodeStatusDatabase),
		typeof(TipDatabase),
		typeof(NpcAbilityChainDatabase),
		typeof(SummonedNpcDialogueDatabase),
		typeof(SummonedNpcDatabase),
		typeof(ShopItemDatabase),
		typeof(PremiumItemDatabase),
		typeof(GachaDatabase),
		typeof(GachaPriceDatabase),
		typeof(GachaItemSetDatabase),
		typeof(LoginBonusDatabase),
		typeof(LoginBonusItemDatabase),
		typeof(LoginBonusCampaignDatabase),
		typeof(CampaignDatabase),
		typeof(CampaignItemDatabase),
		typeof(PcLevelDatabase),
		typeof(PcLevelExpDatabase),
		typeof(JobLevelDatabase),
		typeof(InitEquippableItemDatabase),
		typeof(InitFigureItemDatabase),
		typeof(EnemyAbilityDatabase),
		typeof(EnemyDatabase),
		typeof(BattleNpcDialogueDatabase),
		typeof(RaidLevelDatabase),
		typeof(RaidJobDatabase),
		typeof(RaidBuffDatabase),
		typeof(RaidEnemyDatabase),
		typeof(RaidEnemyParamerterDatabase),
		typeof(RaidAwardDatabase),
		typeof(CourDatabase),
		typeof(PhaseDatabase),
		typeof(RaidDatabase),
		typeof(TeamLevelDatabase),
		typeof(MissionMapDatabase),
		typeof(MissionAreaDatabase),
		typeof(MissionDatabase),
		typeof(MissionAreaArrangeDatabase),
		typeof(MissionWaveDatabase),
		typeof(MissionDialogueDatabase),
		typeof(MissionEnemyPopupDatabase),
		typeof(PcClassDatabase),
		typeof(ClassAwardDatabase),
		typeof(TermRankingDatabase),
		typeof(TermRankingAwardDatabase),
		typeof(AchievementDatabase),
		typeof(CollaborationDatabase),
		typeof(QuestDatabase),
		typeof(QuestAwardDatabase),
		typeof(BondEventRequirementDatabase),
		typeof(BondDatabase),
		typeof(AdventurePictureDatabase),
		typeof(TimeSlotDatabase),
		typeof(RequirementMapEventDatabase),
		typeof(RequirementAttendEventDatabase),
		typeof(RequirementFunctionNpcDatabase),
		typeof(RequirementQuestEventDatabase),
		typeof(RequirementNormalEventDatabase),
		typeof(RequirementTalkEventDatabase),
		typeof(MPCharacterDatabase),
		typeof(MPAnimeDatabase),
		typeof(ScreenshotDatabase),
		typeof(InviteDatabase),
		typeof(InviteItemDatabase),
		typeof(HistoryChapterDatabase),
		typeof(HistoryDatabase),
		typeof(HomeIconDatabase),
		typeof(FriendNpcDatabase),
		typeof(GuildCategoryDatabase),
		typeof(GuildLevelDatabase),
		typeof(GuildPointDatabase),
		typeof(GuildPolicyDatabase),
		typeof(GuildTitleDatabase),
		typeof(SpecificEnemyGroupDatabase),
		typeof(EquipAttachAutoAbilityDatabase),
		typeof(LocalNotificationMessageDatabase),
		typeof(TutorialTipDatabase),
		typeof(InitCharacterMakeDatabase),
		typeof(ExternalResourceVersionDatabase),
		typeof(HomeBannerDatabase),
		typeof(DecisionDatabase),
		typeof(DecisionOptionDatabase),
    };

	/// <summary>
	/// SnapShotを使う場合のマスターデータの代わりに使われるデータベースクラスの定義
	/// </summary>
	internal static readonly Type[] SnapShotDatabaseTypes = new Type[]
	{
        typeof(TextDatabase),
        typeof(BgmDatabase),
		typeof(SeDatabase),
		typeof(InitDeviceSettingDatabase),
		typeof(AssetDownloadSequenceDatabase),
		typeof(MovieDatabase),
		typeof(ExternalResourceVersionDatabase),
		typeof(GameConstantDatabase),
		typeof(SystemBgmDatabase),
		typeof(FieldMapDatabase),
		typeof(PcVoiceDatabase),
		typeof(RecommendNameDatabase),
		typeof(ReinforceEquippableItemDatabase),
		typeof(ReinforceAbilityDatabase),
		typeof(SystemItemDatabase),
		typeof(ConsumableItemDatabase),
		typeof(EquippableItemDatabase),
		typeof(FigureItemDatabase),
		typeof(MaterialItemDatabase),
		typeof(ItemSynthRecipeDatabase),
		typeof(AbilityDatabase),
		typeof(HouseItemDatabase),
		typeof(ItemDatabase),
		typeof(InitEquippableItemDatabase),
		typeof(InitFigureItemDatabase),
        typeof(InitCharacterMakeDatabase),
        typeof(GachaDatabase),
		typeof(GachaPriceDatabase),
		typeof(GachaItemSetDatabase),
	};

	/// <summary>
	/// Six types, each of which also appears in DatabaseTypes; as a private field it is read only
	/// through IsIndependentDatabase.
	/// </summary>
	private static readonly Type[] IndependentDatabaseTypes = new Type[]
	{
        typeof(TextDatabase),
        typeof(GameConstantDatabase),
        typeof(TipDatabase),
        typeof(HelpDatabase),
        typeof(QuestDatabase),
		typeof(RequirementTalkEventDatabase),
	};

	/// <summary>
	/// Recomputed on every call from SaveUtility.GetSaveDirectoryPath, with "Database" joined by
	/// Utility.PathCombine as the last segment.
	/// </summary>
	internal static string GetCacheDirectoryPath()
	{		
		string path = Utility.PathCombine(SaveUtility.GetSaveDirectoryPath(), CacheDirectoryName);
		return path;
	}

	/// <summary>
	/// Array.IndexOf compares with Equals, so only the exact listed types match. A subclass of
	/// TextDatabase or a null argument returns false, because the list holds no such entry.
	/// </summary>
	internal static bool IsIndependentDatabase(Type type)
	{
		var index = Array.IndexOf<Type>(IndependentDatabaseTypes, type);
		return (index >= 0);
	}

	/// <summary>
	/// Returns the same value as GetCacheDirectoryPath.
	/// </summary>
	internal static string GetCachePath(){ return GetCacheDirectoryPath(); }
}
