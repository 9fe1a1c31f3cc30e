/*
 * Defines value sets and contracts shared across the program: numbered enums, some of whose
 * members carry a NameText text key or per-region font names, and interfaces for content screens,
 * adventure commands, databases and keyed list holders. Many enums end in a LimitValue member set
 * one above the highest regular value, which gives a bound for loops or arrays, though some
 * declare members after it and others have none. Several enums give two names to one number, and
 * several start at 1 and have no member for 0. The interfaces fix only method shapes; call order
 * and results come from their implementers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values run from -1 to 38. Hide and Default sit below the stat members and carry empty text keys.
/// LimitValue is one above AbilityCostPlus (37) and has no text key, so a loop from Attack (1) up
/// to but not including LimitValue visits each of the 37 stat members.
/// </summary>
internal enum EquippableItemParamCategory {
    [NameText("")]
    Hide = -1,
    [NameText("")]
    Default = 0,
    [NameText("C_MENU_STATUS_CHARACTER_ATTACK")]
    Attack = 1,
    [NameText("C_MENU_STATUS_CHARACTER_SHOCK")]
    Shock = 2,
    [NameText("C_MENU_STATUS_CHARACTER_PENETRATION")]
    Penetration = 3,
    [NameText("C_MENU_STATUS_CHARACTER_CUT")]
    Cut = 4,
    [NameText("C_MENU_STATUS_CHARACTER_ACCURACY")]
    Accuracy = 5,
    [NameText("C_MENU_STATUS_CHARACTER_ATTACK_DISTANCE")]
    AttackDistance = 6,
    [NameText("C_MENU_STATUS_CHARACTER_ATTACK_DELAY")]
    AttackDelay = 7,
    [NameText("C_MENU_STATUS_CHARACTER_CRITICAL_RATE")]
    CriticalRate = 8,
    [NameText("C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE")]
    CritBonusRate = 9,
    [NameText("C_MENU_STATUS_CHARACTER_MAGIC_ATTACK")]
    MagicAttack = 10,
    [NameText("C_MENU_STATUS_CHARACTER_FIRE")]
    Fire = 11,
    [NameText("C_MENU_STATUS_CHARACTER_ICE")]
    Ice = 12,
    [NameText("C_MENU_STATUS_CHARACTER_THUNDER")]
    Thunder = 13,
    [NameText("C_MENU_STATUS_CHARACTER_WIND")]
    Wind = 14,
    [NameText("C_MENU_STATUS_CHARACTER_LIGHT")]
    Light = 15,
    [NameText("C_MENU_STATUS_CHARACTER_DARK")]
    Dark = 16,
    [NameText("C_MENU_STATUS_CHARACTER_DEFENSE")]
    Defense = 17,
    [NameText("C_MENU_STATUS_CHARACTER_DODGE")]
    Dodge = 18,
    [NameText("C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE")]
    ShockResistance = 19,
    [NameText("C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE")]
    PenetrationResistance = 20,
    [NameText("C_MENU_STATUS_CHARACTER_CUT_RESISTANCE")]
    CutResistance = 21,
    [NameText("C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE")]
    MagicDefense = 22,
    [NameText("C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE")]
    FireResistance = 23,
    [NameText("C_MENU_STATUS_CHARACTER_ICE_RESISTANCE")]
    IceResistance = 24,
    [NameText("C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE")]
    ThunderResistance = 25,
    [NameText("C_MENU_STATUS_CHARACTER_WIND_RESISTANCE")]
    WindResistance = 26,
    [NameText("C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE")]
    LightResistance = 27,
    [NameText("C_MENU_STATUS_CHARACTER_DARK_RESISTANCE")]
    DarkResistance = 28,
    [NameText("C_MENU_STATUS_CHARACTER_STRENGTH")]
    Strength = 29,
    [NameText("C_MENU_STATUS_CHARACTER_DEXTERITY")]
    Dexterity = 30,
    [NameText("C_MENU_STATUS_CHARACTER_AGILITY")]
    Agility = 31,
    [NameText("C_MENU_STATUS_CHARACTER_VITALITY")]
    Vitality = 32,
    [NameText("C_MENU_STATUS_CHARACTER_INTELLIGENCE")]
    Intelligence = 33,
    [NameText("C_MENU_STATUS_CHARACTER_MIND")]
    Mind = 34,
    [NameText("C_MENU_STATUS_CHARACTER_HP_PLAS")]
    HpPlus = 35,
    [NameText("C_MENU_STATUS_CHARACTER_ACTION_POINT_PLUS")]
    ActionPointPlus = 36,
    [NameText("C_MENU_STATUS_CHARACTER_ABILITY_COST_PLUS")]
    AbilityCostPlus = 37,
    LimitValue = 38,
}
/// <summary>
/// Codes are grouped by number. SystemTop (10000) opens the band of system-level subsystems,
/// GameTop (100000) opens the game manager band and MenuTop (200000) opens a further band. Each
/// subsystem takes a block of 1000 whose base value is its _Unknown code, for example
/// Database_Unknown is 19000.
/// </summary>
internal enum ErrorCode
{
    /// <summary>
    /// default(ErrorCode) equals Non, since Non is 0.
    /// </summary>
    Non = 0,

    Test = 1,

    SystemTop = 10000,
    System_Unknown = 11000,

    Initializer_Unknown = 12000,
    /// <summary>
    /// Within a block, steps of 10 separate operations and consecutive values mark variants of one
    /// operation. For example, Initializer_Initialize_A to _H run from 12020 to 12027, and
    /// GameManager_StartGame_Login to _AnotherLogin run from 101050 to 101053.
    /// </summary>
    Initializer_Production = 12010,
    Initializer_Initialize_A = 12020,
    Initializer_Initialize_B = 12021,
    Initializer_Initialize_C = 12022,
    Initializer_Initialize_D = 12023,
    Initializer_Initialize_E = 12024,
    Initializer_Initialize_F = 12025,
    Initializer_Initialize_G = 12026,
    Initializer_Initialize_H = 12027,
    Initializer_ObbError = 12030,

    ContentManager_Unknown = 13000,
    ContentManager_Modal = 13010,
    ContentManager_CompletedCallback = 13020,
    ContentManager_StartChangeContent = 13030,
    ContentManager_ChangeContent = 13031,
    ContentManager_AddSubContent = 13040,
    ContentManager_UpdateContentState = 13050,
    ContentManager_Busy = 13060,

    AssetBundleLoader_Unknown = 14000,
    AssetBundleLoader_BundleNull = 14010,

    HttpDownloader_Unknown = 15000,
    HttpDownloader_Callback = 15010,

    ExternalResourceManager_Unknown = 16000,
    ExternalResourceManager_Callback = 16010,
    ExternalResourceManager_ForInitialize = 16020,

    NetworkManager_Unknown = 17000,
    NetworkManager_Busy = 17010,
    NetworkManager_Callback = 17020,

    Message_Unknown = 18000,
    Message_Callback_Finish = 18010,
    Message_Callback_Send = 18011,
    Message_Callback_Clear = 18012,
    Message_Callback_Dialog = 18013,

    Database_Unknown = 19000,
    Database_Initialize = 19010,
    Database_InitialPreparation = 19011,
    Database_OperationAll = 19020,
    Database_SetupAll = 19021,
    Database_CallProcessAfterAllDatabasesCreated = 19022,
    Database_Setup = 19030,
    Database_Get = 19040,
    Database_Search = 19041,
    Database_Resource = 19042,

    AvatarSystem_Unknown = 20000,
    AvatarSystem_Initialize = 20010,
    AvatarSystem_Generate = 20020,

    MapManager_Unknown = 21000,
    MapManager_Load = 21010,

    FontManager_Unknown = 22000,
    FontManager_InitialPreparation = 22010,

    AtlasManager_Unknown = 23000,
    AtlasManager_Load = 23010,

    StoreKit_Unknown = 24000,
    StoreKit_Transaction_Purchasing = 24010,
    StoreKit_Transaction_Purchased = 24020,
    StoreKit_Transaction_Failed = 24030,
    StoreKit_Transaction_Restored = 24040,
    StoreKit_Transaction_Deferred = 24050,

    GameTop = 100000,
    GameManager_Unknown = 101000,
    GameManager_FrameTimeBack = 101010,
    GameManager_KeyChain = 101020,
    GameManager_GotoTutorial = 101030,
    GameManager_GotoLogin = 101040,
    GameManager_StartGame_Login = 101050,
    GameManager_StartGame_StartGame = 101051,
    GameManager_StartGame_AfterMake = 101052,
    GameManager_StartGame_AnotherLogin = 101053,
    GameManager_StartGame_AlreadyRunning = 101060,
    GameManager_StartGame_WrongSituation = 101061,
    GameManager_StartGame_ExternalResources = 101062,

    SaveDataManager_Unknown = 102000,
    SaveDataManager_Save_Etc = 102010,
    SaveDataManager_Load_Etc = 102020,
    SaveDataManager_Load_AfterSetup = 102021,
    SaveDataManager_Load_VersionUp = 102022,
    SaveDataManager_Load_Correct = 102023,

    QuestManager_Unknown = 103000,
    QuestManager_Recalculation = 103010,
    QuestManager_UpdateCount = 103020,
    QuestManager_AfterSaveStatus = 103030,

    AdventureManager_Unknown = 104000,
    AdventureManager_Scenario = 104010,

    EvlatroContent_Unknown = 105000,
    EvlatroContent_Npc_Popup = 105010,

    MenuTop = 200000,
}
/// <summary>
/// Type2D and Type3D start at 1, so 0 is not a named category; LimitValue 3 is one above Type3D.
/// </summary>
internal enum EventCategory {
    [NameText("C_PARAMETER_EVENT_CATEGORY_TYPE_2D")]
    Type2D = 1,
    [NameText("C_PARAMETER_EVENT_CATEGORY_TYPE_3D")]
    Type3D = 2,
    LimitValue = 3,
}

/// <summary>
/// Declared without an access modifier, so as a top-level type it is internal. Values come in bands
/// of ten with four members each, for example Sub0 to Sub3 are 20 to 23. So value / 10 gives the
/// band (22 / 10 = 2) and value % 10 the index (2); Test and Other sit outside those bands.
/// </summary>
enum EventType {
    Unknown = 0,
    Main0 = 10,
    Main1 = 11,
    Main2 = 12,
    Main3 = 13,
    Sub0 = 20,
    Sub1 = 21,
    Sub2 = 22,
    Sub3 = 23,
    Bonds0 = 30,
    Bonds1 = 31,
    Bonds2 = 32,
    Bonds3 = 33,
    Time0 = 40,
    Time1 = 41,
    Time2 = 42,
    Time3 = 43,
    Quest0 = 50,
    Quest1 = 51,
    Quest2 = 52,
    Quest3 = 53,
    Test = 90,
    Other = 99,
}
/// <summary>
/// Mission has no explicit value and takes 2 after Evlatro, which makes LimitValue 3.
/// </summary>
internal enum FieldMapCategory {
    Default = 0,
    Evlatro = 1,
    Mission,
    LimitValue,
}
/// <summary>
/// Starts at 1, so 0 has no name; LimitValue 5 is one above HairItem.
/// </summary>
internal enum FigureItemCategory {
    [NameText("C_PARAMETER_FIGURE_ITEM_CATEGORY_SKIN_COLOR")]
    SkinColor = 1,
    [NameText("C_PARAMETER_FIGURE_ITEM_CATEGORY_HAIR_COLOR")]
    HairColor = 2,
    [NameText("C_PARAMETER_FIGURE_ITEM_CATEGORY_FACE_ITEM")]
    FaceItem = 3,
    [NameText("C_PARAMETER_FIGURE_ITEM_CATEGORY_HAIR_ITEM")]
    HairItem = 4,
    LimitValue = 5,
}
/// <summary>
/// There is no LimitValue, and default(FinisStatus) is Default.
/// </summary>
internal enum FinisStatus {
    Default = 0,
    Finis = 1,
    FinisTerraceBlockade = 2,
}
[System.Reflection.Obfuscation(Exclude = true)]
internal enum FontId {
    /// <summary>
    /// NONE is a second name for 0, and the implicit numbering after it continues from 0: Default
    /// is 1, TBUDGothicStdBold is 2 and TBMinProHeavy is 3.
    /// </summary>
    Non = 0,  
    NONE = Non,
    /// <summary>
    /// Each non-zero member pairs the ja and en regions with a font name through two RegionName
    /// attributes, written in different orders on different members; Non and NONE have none.
    /// </summary>
    [RegionName(Region.ja,"TBMinPro-Heavy")]
    [RegionName(Region.en,"CarmineNormal")]
    Default,
    [RegionName(Region.en,"CarmineNormal")]
    [RegionName(Region.ja, "TBUDGoStd-Bold")]
    TBUDGothicStdBold,
    [RegionName(Region.en,"CarmineNormal")]
    [RegionName(Region.ja,"TBMinPro-Heavy")]
    TBMinProHeavy,
}
/// <summary>
/// Only Level is numbered explicitly; Class through IdentificationKey follow as 2 to 5, and
/// LimitValue is 6.
/// </summary>
internal enum FriendSearchType {
    [NameText("C_PARAMETER_FRIEND_SEARCH_TYPE_LEVEL")]
    Level = 1,
    [NameText("C_PARAMETER_FRIEND_SEARCH_TYPE_CLASS")]
    Class,
    [NameText("C_PARAMETER_FRIEND_SEARCH_TYPE_NAME")]
    Name,
    [NameText("C_PARAMETER_FRIEND_SEARCH_TYPE_ID")]
    Id,
    [NameText("C_PARAMETER_FRIEND_SEARCH_TYPE_IDENTIFICATION_KEY")]
    IdentificationKey,
    LimitValue,
}
/// <summary>
/// Only odd values are named, so a cast from 2, 4, 6 or 8 gives a value that matches no member, and
/// Enum.IsDefined returns false for it.
/// </summary>
internal enum GachaBonusRarity {
    //ガチャ確定レアリティボーナス確定なし
	Non = 0,
    //ガチャ確定レアリティボーナス1：ノーマル以上
	MoreThanNormal = 1,
    //ガチャ確定レアリティボーナス3：アンコモン以上
	MoreThanUncommon = 3,
    //ガチャ確定レアリティボーナス5：レア以上
	MoreThanRare = 5,
    //ガチャ確定レアリティボーナス7：スーパーレア以上
	MoreThanSRare = 7,
    //ガチャ確定レアリティボーナス9：ウルトラレア以上
	MoreThanSSRare = 9,		
}
/// <summary>
/// FirstFree and None are extra names for 0 with the same text key as FirstGacha, so all three
/// compare equal and ToString on 0 may return any of the three names.
/// </summary>
internal enum GachaPriceCategory {
    [NameText("C_MENU_FIRSTGACHA")]
    FirstGacha = 0,
    [NameText("C_MENU_FPGACHA")]
    FriendPoint = 1,
    [NameText("C_MENU_CRYSTALGACHA")]
    Crystal = 2,
    [NameText("C_MENU_EVENTGACHA")]
    Event = 3,
    [NameText("C_MENU_TICKETGACHA")]
    Ticket = 4,
    [NameText("C_MENU_FIRSTGACHA")]
    FirstFree = FirstGacha,
    [NameText("C_MENU_FIRSTGACHA")]
    None = FirstGacha,
}
/// <summary>
/// Starts at 1 and has no LimitValue; the members after FriendPointGacha take 2 to 5 in declaration
/// order.
/// </summary>
internal enum GachaRequirementCategory {
    [NameText("C_PARAMETER_GACHA_REQUIREMENT_CATEGORY_FRIENDPOINT_GACHA")]
    FriendPointGacha = 1,
    [NameText("C_PARAMETER_GACHA_REQUIREMENT_CATEGORY_CRYSTAL_GACHA")]
    CrystalGacha,
    [NameText("C_PARAMETER_GACHA_REQUIREMENT_CATEGORY_TEST_GACHA")]
    TicketGacha,
    [NameText("C_PARAMETER_GACHA_REQUIREMENT_CATEGORY_RARE_GACHA")]
    RareGacha,
    [NameText("C_PARAMETER_GACHA_REQUIREMENT_CATEGORY_SRARE_GACHA")]
    SRareGacha,
}
/// <summary>
/// LimitValue follows Time (5) and so is 6; 0 has no name.
/// </summary>
internal enum GameConstantValueType {
    String =  1,
    Int = 2,
    Long = 3,
    Float = 4,
    Time = 5,
    LimitValue,
}
/// <summary>
/// Medium is a second name for Normal (1), so there are three distinct levels and LimitValue is 3,
/// not 4.
/// </summary>
internal enum GraphicsQuality {
    Low = 0,
    Normal = 1,
    Medium = Normal,	// 中画質
    High = 2,
    LimitValue,
}
/// <summary>
/// The names match but the numbers differ: Normal is 0 here but 1 in GraphicsQuality, and High is 1
/// here but 2 there. Converting a value between the two enums by integer cast therefore shifts its
/// meaning, while mapping by name keeps it.
/// </summary>
internal enum GraphicsQuality_OLD_0001 {
    Normal = 0,
    High = 1,
    LimitValue,
}

/// <summary>
/// No LimitValue; default(GraphicsShadow) is Non.
/// </summary>
internal enum GraphicsShadow {
    Non = 0,
    Round = 1,
    High = 2,
}
/// <summary>
/// Values 1 to 8 with LimitValue 9; 0 has no name.
/// </summary>
internal enum GuildLogMessageType {
    Create = 1,
    JoinIn = 2,
    JoinOut = 3,
    ContractTeacher = 4,
    CancelTeacher = 5,
    LevelUp = 6,
    AppointLeader = 7,
    AppointSubLeader = 8,
    LimitValue = 9,
}
/// <summary>
/// Starts at 0 with FreeRequest, so default(GuildState) equals FreeRequest; LimitValue 6 is one
/// above FreeForcedWithdraw.
/// </summary>
internal enum GuildState {
    FreeRequest = 0,
    FreeInvited = 1,
    FreeRequestReject = 2,

    JoinRequestAccept = 3,
    JoinIn = 4,
    FreeForcedWithdraw = 5,
    LimitValue = 6,
}
/// <summary>
/// Twelve colours numbered 1 to 12 with LimitValue 13; 0 has no name.
/// </summary>
internal enum HairColor {
    [NameText("C_PARAMETER_HAIR_COLOR_BLACK")]
    Black = 1,
    [NameText("C_PARAMETER_HAIR_COLOR_BRUNET")]
    Brunet = 2,
    [NameText("C_PARAMETER_HAIR_COLOR_PURPLE")]
    Purple = 3, 
    [NameText("C_PARAMETER_HAIR_COLOR_WHITE")]
    White = 4,
    [NameText("C_PARAMETER_HAIR_COLOR_GRAY")]
    Gray = 5,
    [NameText("C_PARAMETER_HAIR_COLOR_RED")]
    Red = 6,
    [NameText("C_PARAMETER_HAIR_COLOR_PINK")]
    Pink = 7,
    [NameText("C_PARAMETER_HAIR_COLOR_GOLD")]
    Gold = 8,
    [NameText("C_PARAMETER_HAIR_COLOR_PALE_BLUE")]
    PaleBlue = 9,
    [NameText("C_PARAMETER_HAIR_COLOR_TURQUOISE")]
    Turquoise = 10,
    [NameText("C_PARAMETER_HAIR_COLOR_LIGHT_BROWN")]
    LightBrown = 11,
    [NameText("C_PARAMETER_HAIR_COLOR_DARK_RED")]
    DarkRed = 12,
    LimitValue = 13,
}
/// <summary>
/// Public, unlike most enums here; Non is 0 and LimitValue 4 is one above SizeSum16.
/// </summary>
public enum HashType {
    Non = 0,
    MD5 = 1,
    SizeHeadTail = 2,
    SizeSum16 = 3,
    LimitValue = 4,
}

/// <summary>
/// No LimitValue; values run from 0 to 5 in declaration order.
/// </summary>
internal enum HistoryTutorialType {
    None = 0,
    Opening = 1,
    AcePrologue = 2,
    Behemoth = 3,
    AceNurse = 4,
    MiyuuGreeting = 5
}
/// <summary>
/// Members run from 1 to 4 and none is 0, so default(HomeIconCategory) is an unnamed value.
/// </summary>
internal enum HomeIconCategory {
    Event = 1,
    Quest,
    ImportantEvent,
    ImportantQuest,
}
/// <summary>
/// NULL is declared after LimitValue but given 0 explicitly, so LimitValue stays 3; NOP is a second
/// name for 0.
/// </summary>
internal enum HouseItemCategory {
    [NameText("C_PARAMETER_HOUSE_ITEM_CATEGORY_ROOM")]
    Room = 1,
    [NameText("C_PARAMETER_HOUSE_ITEM_CATEGORY_FURNISHING")]
    Furnishing = 2,
    LimitValue,
    NULL = 0,
    NOP = NULL,
}
/// <summary>
/// Extends IContent with OnAttach and OnDetach hooks, a float Priority and two read-only flags,
/// LowerVisible and LowerControl.
/// </summary>
public interface IAdditionalContent : IContent {
	void OnAttach();
	void OnDetach();
	float Priority { get; }
	bool LowerVisible { get; }
	bool LowerControl { get; }
}

/// <summary>
/// Base for both IAdditionalContent and IStandardContent; Identifier is read-only, while the two
/// management flags can also be set from outside the implementer.
/// </summary>
public interface IContent {
	string Identifier { get; }
	bool ManagementVisible { get; set; }
	bool ManagementControl { get; set; }
}
/// <summary>
/// Play takes an int id and returns a bool; mono exposes a MonoBehaviour beside the Animator.
/// </summary>
public interface IAnimator {
    MonoBehaviour mono { get; }
    Animator animator { get; }
    int animationID { get; }
    bool Play(int id);
}
/// <summary>
/// StartRunCommand and RunCommand take the same panel and script, and NextScript takes only the
/// script; all three return bool.
/// </summary>
internal interface IAdventureCommand {
	string command { get; }
	bool StartRunCommand(AdventurePanel adventurePanel, AdventureManager.Script script);
	bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script);
	/// <summary>
	/// 次のコマンド
	/// 
	/// 返値：次のコマンドがまだ無い場合はfalse
	/// </summary>
	bool NextScript(AdventureManager.Script script);
	/// <summary>
	/// Takes no arguments and returns nothing.
	/// </summary>
	void OnEndEvent();
}
/// <summary>
/// A single hook with no arguments or result.
/// </summary>
public interface IDataAfterSetup {
    void AfterSetup();
}
/// <summary>
/// Groups identity members (name, two versions, autoIdnt, autoComment), setup from a path or text,
/// save and load, and stream serialization.
/// </summary>
public interface IDatabase {
	string DatabaseName { get; }
	int DatabaseVersion { get; }
	int managerVersion { get; }
	string autoIdnt { get; }
	bool autoComment { get; }

	void Clear();

	//------------------
	// 設定
	System.Collections.IEnumerator LocalSetup();
	/// <summary>
	/// BatchSetup takes a path and returns nothing, while Setup takes text and returns bool, so
	/// only Setup reports success through its result.
	/// </summary>
	void BatchSetup(string path, int version);

	bool Setup(string text, int version);

	/// <summary>
	/// Takes nothing and returns nothing.
	/// </summary>
	void ProcessAfterAllDatabasesCreated();

	//------------------
	// セーブ・ロード
	void Delete();
	bool Save();
	/// <summary>
	/// Called with no arguments, isNeedEncrypt defaults to true and filePath to null, so
	/// SaveWithCodeGenerator() asks for encryption and passes no path.
	/// </summary>
	bool SaveWithCodeGenerator( bool isNeedEncrypt = true, string filePath = null);

	bool Load();
	/// <summary>
	/// LoadWithCodeGenerator() asks for decryption by default, so reading a file saved with
	/// isNeedEncrypt false needs isNeedDecrypt false to match.
	/// </summary>
	bool LoadWithCodeGenerator( bool isNeedDecrypt = true, string filePath = null);

	// ダンプ
	void DumpLog();

	/// <summary>
	/// Takes the id as object, so any key type can be passed without a generic parameter.
	/// </summary>
	bool ContainsId(object idnt);
    bool IsNeedDetailedAnalysis(); // 詳細解析か

    /// <summary>
    /// Serialize and Deserialize work on a Stream supplied by the caller and return bool; neither
    /// takes a version argument.
    /// </summary>
    bool Serialize(System.IO.Stream stream);
    bool Deserialize(System.IO.Stream stream);
}
/// <summary>
/// A start and end pair with no arguments or results.
/// </summary>
internal interface IFlavumEvent {
    void StartEvent();
    void EndEvent();
}
/// <summary>
/// Returns object rather than text.
/// </summary>
public interface IJsonConvertible {
    object ConvertToJson();
}
/// <summary>
/// Each request comes in two forms, one without and one with an extra float delay. ReqDisp(bool)
/// selects In or Out by its flag. IsDispInEnd and IsDispOutEnd report completion separately for
/// each direction.
/// </summary>
public interface IMenuDisp {
    void ReqDispIn();
    void ReqDispIn(float addDelay);
    void ReqDispOut();
    void ReqDispOut(float addDelay);
    void ReqDisp(bool blIn);
    void ReqDisp(bool blIn, float addDelay);
    bool IsDispInEnd();
    bool IsDispOutEnd();
}
/// <summary>
/// OnInitialize and OnResume receive a delivery object. Open, ReqClose, Resume and ReqSuspend
/// return IEnumerator and take a callback, so each can span several frames when run as a Unity
/// coroutine and report back through that callback.
/// </summary>
public interface IStandardContent : IContent {
	void OnInitialize( object delivery );
	void OnFinalize();
	System.Collections.IEnumerator Open( ContentCompletedCallback onCompleted );
	System.Collections.IEnumerator ReqClose( ContentFinishedCallback OnFinished );
	void OnResume( object delivery );
	System.Collections.IEnumerator Resume( ContentCompletedCallback onCompleted );
	System.Collections.IEnumerator ReqSuspend( ContentFinishedCallback OnFinished );
	UnityEngine.GameObject gameObject { get; }

}
/// <summary>
/// Keyed list access through non-generic IList and object. Lookups come in Contains, TryGet, Get
/// and Reference forms, and changes come as single and batch Add, Replace, Update and Remove. The
/// batch Replace and Update calls take a skipCheckSame flag.
/// </summary>
public interface IVariableListDataHolder {
    System.Collections.IList CreateListInstance();
    int ListItemCount { get; }
    System.Collections.IList ListValue { get; }
    System.Collections.IList ListReferenceValue { get; }
    bool ContainsListItem(object key);
    bool TryGetListItem(object key, out object result);
    object GetListItem(object key);
    object ReferenceListItem(object key);
    void RemoveListItem(object key);
    void RemoveListItems(System.Collections.IList keys);
    void ReplaceListItem(object item);
    void ReplaceListItems(System.Collections.IList items, bool skipCheckSame);
    void AddListItem(object item);
    void AddListItems(System.Collections.IList items);
    /// <summary>
    /// The only member that takes a position instead of a key.
    /// </summary>
    void InsertListItem(int index, object item);
    void UpdateListItem(object item);
    void UpdateListItems(System.Collections.IList items, bool skipCheckSame);
}
/// <summary>
/// None is 0, so default(InvitationType) equals None; the other three members are 1 to 3.
/// </summary>
internal enum InvitationType {
    None = 0,
    Facebook = 1,
    Twitter = 2,
    Line = 3,

}
/// <summary>
/// BeInvited is a second name for Receive (0). FriendB is 2 and has no NameText, while Receive and
/// Conduct carry empty text keys.
/// </summary>
internal enum InviteType {
    [NameText("")]
    Receive = 0,
    [NameText("")]
    Conduct = 1,
    BeInvited = Receive,
    FriendB = 2,
}
/// <summary>
/// NONE is a second name for 0 but has no text key. MissingNumber6 holds the value 6 without a text
/// key, so numbering stays continuous from System (1) to House (9) and LimitValue is 10.
/// </summary>
internal enum ItemCategory {
    [NameText("C_PARAMETER_ITEM_CATEGORY_SYSTEM")]
    System = 1,
    [NameText("C_PARAMETER_ITEM_CATEGORY_CONSUMABLE")]
    Consumable = 2,
    [NameText("C_PARAMETER_ITEM_CATEGORY_EQUIPPABLE")]
    Equippable = 3,
    [NameText("C_PARAMETER_ITEM_CATEGORY_FIGURE")]
    Figure = 4,
    [NameText("C_PARAMETER_ITEM_CATEGORY_ABILITY")]
    Ability = 5,
    MissingNumber6 = 6,
    [NameText("C_PARAMETER_ITEM_CATEGORY_MATERIAL")]
    Material = 7,
    [NameText("C_PARAMETER_ITEM_CATEGORY_ITEM_SYNTH_RECIPE")]
    ItemSynthRecipe = 8,
    [NameText("C_PARAMETER_ITEM_CATEGORY_HOUSE")]
    House = 9,
    LimitValue = 10,
    NONE = 0,
}
/// <summary>
/// Implicit numbering makes WhiteMage 2 through MagicKnight 5 and LimitValue 6. Alchemist, declared
/// after LimitValue, is therefore 7 and lies above it, so a loop bounded by LimitValue does not
/// reach it.
/// </summary>
internal enum Job {
    NoEffect = 0,	// ジョブなし (BattleParameterCharacter)
    [NameText("C_PARAMETER_JOB_KNIGHT")]
    Knight = 1,
    [NameText("C_PARAMETER_JOB_WHITE_MAGE")]
    WhiteMage,
    [NameText("C_PARAMETER_JOB_BLACK_MAGE")]
    BlackMage,
    [NameText("C_PARAMETER_JOB_BERSERKER")]
    Berserker,
    [NameText("C_PARAMETER_JOB_MAGIC_KNIGHT")]
    MagicKnight,
    LimitValue,
    Alchemist,
}
/// <summary>
/// Values run from -1 to 2, and MPOn is another name for MPOnSettingOff (2). Because 0 is
/// MPOffSettingOn, default(MPInitType) equals MPOffSettingOn.
/// </summary>
internal enum MPInitType {
    MPOffSettingOff = -1,
    MPOffSettingOn = 0,
    MPOnSettingOn = 1,
    MPOnSettingOff = 2,
    MPOn = MPOnSettingOff,
}
/// <summary>
/// Infomation and Bond carry no text key, unlike the other members from 1 to 6; LimitValue is 7.
/// </summary>
internal enum MailMessageType {
    [NameText("C_PARAMETER_MAIL_MESSAGE_TYPE_NORMAL")]
    Normal = 1,
    Infomation = 2,
    Bond = 3,
    [NameText("C_PARAMETER_MAIL_MESSAGE_TYPE_RESCUE_THANK")]
    RescueThank = 4,
    [NameText("C_PARAMETER_MAIL_MESSAGE_TYPE_TRADE_REQUEST")]
    TradeRequest = 5,
    [NameText("C_PARAMETER_MAIL_MESSAGE_TYPE_TRADE_ESTABLISH")]
    TradeEstablish = 6,
    LimitValue = 7,
}
/// <summary>
/// Values 1 to 6 with LimitValue 7; 0 has no name.
/// </summary>
internal enum MaintenanceInfoCategory{
    Normal = 1,
    Urgency = 2,
    Announcement = 3,
    Important = 4,
    Schedule = 5,
    AnnouncementEvent = 6,
    LimitValue = 7,
}
/// <summary>
/// Starts at 0, so default(MaintenanceInfoDispPlaceCategory) is Menu; LimitValue 3 is one above
/// Battle.
/// </summary>
internal enum MaintenanceInfoDispPlaceCategory{
    Menu = 0,
    MemberSelectDialog = 1,
    Battle = 2,
    LimitValue = 3,
}
/// <summary>
/// No explicit values, so AWAKE is 0, END is 7 and the numbers follow declaration order; inserting
/// a step shifts every later value.
/// </summary>
internal enum MakeStep
{
    AWAKE,
    PRE_SELECT,
    SELECT_SHAPE,
    SELECT_VOICE,
    SELECT_WEAPON,
    INPUT_NAME,
    CONFIRMING,
    END
}
/// <summary>
/// ClassN equals N for 1 to 12, but Class0 is 13, not 0, and LimitValue is 14; 0 has no name.
/// </summary>
internal enum MantleColor {
    Class1 = 1,
	Class2 = 2,
	Class3 = 3,
	Class4 = 4,
	Class5 = 5,
	Class6 = 6,
	Class7 = 7,
	Class8 = 8,
	Class9 = 9,
	Class10 = 10,
	Class11 = 11,
	Class12 = 12,
	Class0 = 13,
	LimitValue = 14,
}
/// <summary>
/// No LimitValue; default(MessageErrorType) is Non.
/// </summary>
internal enum MessageErrorType {
	Non = 0,
	Connect = 1,
	Etc = 2,
	Maintenance = 3,
	Session = 4,
	Kind = 5,
}
