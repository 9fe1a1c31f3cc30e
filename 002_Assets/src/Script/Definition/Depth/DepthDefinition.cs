/*
 * Named float depths for screen layers, looked up by field name through DepthDefinitionUtility.
 * Values lie from Min (-100, the far end of the camera range) to Max (100, the near end), and Non
 * (float.MinValue) means no depth. Category depths are fixed numbers, while detail depths are
 * offsets from a category, so moving a category shifts its details with it. Static readonly
 * initializers run in text order, so a field may only build on fields declared above it; one
 * declared later would still read 0.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

[Obfuscation(Exclude = true)]
class DepthDefinition
{
    ///////////////////////////////////// システムデプス /////////////////////////////////////

    /// <summary>奥行きの定義なし</summary>
    internal static readonly float _______________System =
        DepthDefinition.Non;
        
        /// <summary>デフォルトの奥行き</summary>
        internal static readonly float Non =
            float.MinValue;

        /// <summary>カメラ描画範囲の最遠点</summary>
        internal static readonly float Min =
            -100f;

        /// <summary>カメラ描画範囲の最近点</summary>
        internal static readonly float Max =
            100f;

    ///////////////////////////////////// カテゴリーデプス /////////////////////////////////////

    /// <summary>奥行きの定義なし</summary>
    internal static readonly float _______________Category =
        DepthDefinition.Non;

        /// <summary>次の画面を開く前の初期化</summary>
        internal static readonly float Clear =
            DepthDefinition.Min;

        /// <summary>マップ</summary>
        internal static readonly float MissionMap =
            -89f;

        /// <summary>シナリオイベントUI（2D）</summary>
        internal static readonly float EventMap =
            -89f;

        /// <summary>メニュー操作UI</summary>
        internal static readonly float MenuScreen =
            -59f;

        /// <summary>シナリオイベントのキャラクターセリフ演出</summary>
        internal static readonly float TheaterEvent =
            -29f;
        
            /// <summary>トークイベント画面</summary>
            internal static readonly float TalkEvent =
                -29f;

        /// <summary>クエスト情報画面</summary>
        internal static readonly float QuestScreen =
            10f;

        /// <summary>クエスト報酬画面</summary>
        internal static readonly float ResultScreen =
            30f;

        /// <summary>某UI的アプリケーション的ダイアログ</summary>
        internal static readonly float AppliDialog =
            50f;

        /// <summary>街等の上に表示させるUI</summary>
        /// <remarks>現状ラン下トップビューのためだけに存在するが、インゲームスクリプトに対する影響を避けるために仮想深度とする</remarks>
        internal static readonly float ResidentTopView =
            70f;

        /// <summary>システムの絶対優先で設置する汎用UI</summary>
        internal static readonly float SystemDialog =
            80f;

    ///////////////////////////////////// ディティールデプス /////////////////////////////////////

    /// <summary>奥行きの定義なし</summary>
    internal static readonly float _______________Detail =
        DepthDefinition.Non;

        /// <summary>
        /// MenuScreen -59 + 3 = -56. Its 2D background and foreground sit at -57 and -54,
        /// bracketing it.
        /// </summary>
        internal static readonly float MenuScreen_2D =
            DepthDefinition.MenuScreen + 3f;

            /// <summary>操作系2D背景</summary>
            internal static readonly float MenuScreen_2D_BackGround =
                DepthDefinition.MenuScreen + 2f;

            /// <summary>操作系2D前景</summary>
            internal static readonly float MenuScreen_2D_ForeGround =
                DepthDefinition.MenuScreen + 5f;

        /// <summary>
        /// -58, with the 3D background at -59 and foreground at -55. From far to near the menu
        /// layers run -59, -58, -57, -56, -55, -54, alternating 3D and 2D.
        /// </summary>
        internal static readonly float MenuScreen_3D =
            DepthDefinition.MenuScreen + 1f;
            
            /// <summary>操作系3D背景</summary>
            internal static readonly float MenuScreen_3D_BackGround =
                DepthDefinition.MenuScreen;

            /// <summary>操作系3D前景</summary>
            internal static readonly float MenuScreen_3D_ForeGround =
                DepthDefinition.MenuScreen + 4f;

        /// <summary>結果表示系2D</summary>
        internal static readonly float AdditionalMenuScreen_2D =
            DepthDefinition.ResultScreen + 3f;

        /// <summary>結果表示系3D</summary>
        internal static readonly float AdditionalMenuScreen_3D =
            DepthDefinition.ResultScreen + 6f;

        /// <summary>ホームに合わせる2D各オブジェクト</summary>
        internal static readonly float Home_2D =
            DepthDefinition.MenuScreen_2D;

        /// <summary>ホームメニュー</summary>
        internal static readonly float Home_Menu =
            DepthDefinition.Home_2D +
            1f;

        /// <summary>ホームに合わせる3D各オブジェクト</summary>
        internal static readonly float Home_3D =
            DepthDefinition.MenuScreen_3D;

        /// <summary>
        /// Shares AppliDialog's depth of 50.
        /// </summary>
        internal static readonly float ActionRecoveryDialog = 
            DepthDefinition.AppliDialog;

        /// <summary>
        /// SystemDialog 80 - 1 = 79, one unit farther than system dialogs and nearer than
        /// ResidentTopView at 70.
        /// </summary>
        internal static readonly float QuestAlertDialog =
            DepthDefinition.SystemDialog -
            1f;

        /// <summary>
        /// MenuScreen -59 + 8 = -51, one unit nearer than the effect at -52; both lie nearer than
        /// the menu foreground at -54.
        /// </summary>
        internal static readonly float MissionResultMessage_Text =
            DepthDefinition.MenuScreen + 8f;

        internal static readonly float MissionResultMessage_Effect =
            DepthDefinition.MenuScreen + 7f;

        /// <summary>
        /// Follows AdditionalMenuScreen_2D: ResultScreen 30 + 3 = 33.
        /// </summary>
        internal static readonly float ReceiveBonusDetails =
            DepthDefinition.AdditionalMenuScreen_2D;

        /// <summary>
        /// Evlatro depths derive from EventMap (-89): 2D is -89, 3D is -88 and the menu is -89 + 5
        /// + 3 = -81.
        /// </summary>
        internal static readonly float Evlatro_2D =
            DepthDefinition.EventMap;

        internal static readonly float Evlatro_3D =
            DepthDefinition.EventMap +
            1f;

        internal static readonly float Evlatro_Menu =
            DepthDefinition.EventMap +
            5f +
            3f;

        /// <summary>
        /// Pop icons share the Evlatro 3D depth of -88.
        /// </summary>
        internal static readonly float Evlatro_PopIcon =
            DepthDefinition.Evlatro_3D;

        /// <summary>
        /// TalkEvent -29 - 1 = -30, just farther than talk events.
        /// </summary>
        internal static readonly float Navigation =
            DepthDefinition.TalkEvent - 1f;

        /// <summary>
        /// MissionMap equals EventMap at -89, so Mission_3D and Evlatro_2D share a depth.
        /// </summary>
        internal static readonly float Mission_3D =
            DepthDefinition.MissionMap;

        /// <summary>
        /// -82 for common 2D and -81 for its foreground; the foreground matches Evlatro_Menu.
        /// </summary>
        internal static readonly float Mission_Common_2D =
            DepthDefinition.MissionMap + 7f;

        internal static readonly float Mission_Common_2D_ForeGround =
            DepthDefinition.MissionMap + 8f;

        /// <summary>
        /// Mission and raid 2D both sit at -89 + 5 = -84.
        /// </summary>
        internal static readonly float Mission_Mission_2D =
            DepthDefinition.MissionMap + 5f;
        internal static readonly float Mission_Raid_2D =
            DepthDefinition.MissionMap + 5f;

        /// <summary>
        /// TalkEvent -29 - 0.5 = -29.5, placing the fade between Navigation (-30) and talk events
        /// (-29).
        /// </summary>
        internal static readonly float Mission_Fade_2D =
            DepthDefinition.TalkEvent - 0.5f;
}
