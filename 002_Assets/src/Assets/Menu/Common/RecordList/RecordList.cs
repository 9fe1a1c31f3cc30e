/*
 * Shows a vertically scrolling, clipped list of record objects under a draggable panel, with
 * optional pull-down and pull-up release gestures. Init computes the clip rectangle, scroll bar
 * and blocking colliders. Records are then added either directly (InsertRecord, RemoveOrSubRecord,
 * then ReAlignment) or through a queue that coroutines drain one record at a time with tweened
 * slide and scale animations. listRecord and listRecordPosInfo are parallel lists that ReAlignment
 * must rebuild after every structural change. Each LateUpdate syncs clipping and scroll-bar
 * visibility, parks off-screen records, and computes the pull state that OnDragFinished reports to
 * the target object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PLNetwork;

//================================================================
/// <summary>
/// リストコンポーネント
/// </summary>
//================================================================
[System.Serializable]
sealed class RecordList : MonoBehaviour, IMenuDisp
{
	/// <summary>
	/// Duration of the first record's animation in a queued insert. Later records in the same batch
	/// use a fixed 0.03 seconds.
	/// </summary>
	private static readonly float InsertDefaultTimeOne = 0.15f;
	private static readonly float RemoveDefaultTimeOne = 0.15f;
	/// <summary>
	/// Distance in list units past the top or bottom edge that counts as a full pull. Half of it
	/// (10 units) separates the pulling state from the release state.
	/// </summary>
	private static readonly float PullReleaseHeight = 20.0f;
	/// <summary>
	/// Seconds a pull must stay in the release state before it becomes renewable, which is when
	/// OnDragFinished notifies the target.
	/// </summary>
	private static readonly float PullRenewableTime = 0.1f;
	
	internal static readonly string PREFAB_NAME = "Menu/Common/RecordList/RecordList";
	
    //----------------------------------------
	//   Editor用
    //----------------------------------------
	[SerializeField] private UIAtlas atlasDefault = null;						// 標準テクスチャ                               
	[SerializeField] private MenuTween menuTweenGroup = null;					// メニューTween
	[SerializeField] private UIPanel panelRoot = null;							// パネル
	[SerializeField] private UIDraggablePanel draggablePanel = null;			// リスト
	[SerializeField] private GameObject groupRecordNone = null;					// レコードがありません
	[SerializeField] private UILabel labelRecordNone = null;					// レコードがありません
	[SerializeField] private UISprite spriteRecordNoneBase = null;				// レコードがありません背景
	[SerializeField] private UIPanel panelScrollBar = null;						// スクロールバー部分のパネル
	[SerializeField] private UIScrollBar scrollBar = null;						// スクロールバー
	/// <summary>
	/// Inactive holding parent for middle records that RenewRecordAppearance finds outside the
	/// visible window.
	/// </summary>
	[SerializeField] private GameObject groupWaitingRoom = null;				// 待機場所
	/// <summary>
	/// Parent used while a record scales in or out, and for queued records that had no parent of
	/// their own.
	/// </summary>
	[SerializeField] private GameObject groupRetireRoom = null;					// 退避場所
	/// <summary>
	/// Enabled by Init only when there is screen space above the clip rect; collBlockD covers the
	/// space below. Each is one screen tall.
	/// </summary>
	[SerializeField] private BoxCollider collBlockU = null;						// 上ブロック
	[SerializeField] private BoxCollider collBlockD = null;						// 下ブロック
	/// <summary>
	/// Optional. When present it follows the draggable panel's position and clip each frame (see
	/// RepairClip) and hosts the pull indicators.
	/// </summary>
	[SerializeField] private UIPanel panelPull = null;							// 引っ張り処理用パネル
	[SerializeField] private GameObject groupPulldown = null;					// 引っ張り
	[SerializeField] private UILabel labelPulldown = null;						// 引っ張りタイトル
	[SerializeField] private UISprite spritePulldownPulling = null;				// 引っ張りタイトル
	[SerializeField] private UISprite spritePulldownRelease = null;				// 引っ張りタイトル
	[SerializeField] private GameObject groupPullup = null;						// 引っ張り
	[SerializeField] private UILabel labelPullup = null;						// 引っ張りタイトル
	[SerializeField] private UISprite spritePullupPulling = null;				// 引っ張りタイトル
	[SerializeField] private UISprite spritePullupRelease = null;				// 引っ張りタイトル

	
	//----------------------------------------
	//   定義
	//----------------------------------------
	internal class RecordPosInfo
	{
		/// <summary>
		/// Vertical layout of one record in list space, where y grows downward from the top of the
		/// first record.
		/// </summary>
		internal float y;
		internal float h;
		internal float top;
		internal float btm;
		
		/// <summary>
		/// y is the record's centre and h its height. For y = 150 and h = 100, top is 100 and btm
		/// is 200.
		/// </summary>
		public RecordPosInfo(float y, float h)
		{
			this.y = y;
			this.h = h;
			this.top = y - h/2.0f;
			this.btm = y + h/2.0f;
		}
	}

	/// <summary>
	/// EqualInterval is chosen by the Init overloads that take a record height, which makes the
	/// list rewrite record colliders to a fixed pitch. IrregularInterval uses each record's own
	/// collider height.
	/// </summary>
	internal enum Mode
	{
		EqualInterval,
		IrregularInterval,

		//--------------------------------------

		Max
	}
	
	/// <summary>
	/// Recomputed from scratch every LateUpdate. Only DownRenewable and UpRenewable trigger a
	/// notification, when the drag ends.
	/// </summary>
	enum PullStatus
	{
		None,
		DownPulling,
		DownRelease,
		DownRenewable,
		UpPulling,
		UpRelease,
		UpRenewable,
		
		//--------------------------------------

		Max
	}
	
    //----------------------------------------
	//   変数(インスペクタ確認用)
    //----------------------------------------
	private Mode mode;											// 行間モード
	private GameObject target;									// 通知オブジェクト
	private bool isInside = true;								// 内側フラグ
	/// <summary>
	/// The clipOrg values are in screen coordinates with the origin at the top left and y growing
	/// downward, after the adjustH stretch.
	/// </summary>
	private float clipOrgX;										// クリッピング指定用X(画面中央を０の原点とした座標系)
	private float clipOrgY;										// クリッピング指定用Y(画面中央を０の原点とした座標系)
	private float clipOrgW;										// クリッピング指定用横幅
	private float clipOrgH;										// クリッピング指定用縦幅
	/// <summary>
	/// Centre of the clip rect relative to the screen centre, in local coordinates where y grows
	/// upward.
	/// </summary>
	private float clipCX;										// クリッピング指定用X(クリッピングサイズの中心点を原点とした座標系)
	private float clipCY;										// クリッピング指定用Y(クリッピングサイズの中心点を原点とした座標系)
	/// <summary>
	/// Init overwrites both interval values. equalIntervalH is always 1.05 times the record height,
	/// so 136 gives 142.8.
	/// </summary>
	private float equalIntervalRecordH = 136.0f;				// 行間指定時のレコードの高さ
	private float equalIntervalH = 142.8f;						// 行間指定時の行間+レコードの高さ
	/// <summary>
	/// Extra screen height that is added to the clip and scroll bar for outside lists. It is 0 for
	/// inside lists.
	/// </summary>
	private float adjustH;										// 縦幅調整合計値
	private List<GameObject> listRecord = new List<GameObject>();				// レコードのリスト
	private List<RecordPosInfo> listRecordPosInfo = new List<RecordPosInfo>();	// レコードのタテ位置・タテ幅のリスト
	/// <summary>
	/// scrollMax is the panel y that shows the last record's bottom at the clip's bottom edge. It
	/// is never below 0.
	/// </summary>
	private float scrollMin = 0.0f;												// scrollMin ～ （scrollMax+clipH）までスクロール可
	private float scrollMax = 0.0f;
	private bool isScroll = false;												// スクロール中フラグ
	/// <summary>
	/// Queue shared by every RunInsertRecord coroutine. Records are taken from the front.
	/// </summary>
	private List<GameObject> listReserveInsert = new List<GameObject>();		// レコード追加予約リスト
	private bool isRunInsert = false;											// レコード追加中
	private bool scrollWhenInsert = true;
	/// <summary>
	/// Every record in a queued batch is inserted at this same index.
	/// </summary>
	private int insertIndex = 0;												// レコード追加位置
	private float recordInsertTime;												// レコード追加時間
	private List<GameObject> listReserveRemove = new List<GameObject>();		// レコード削除予約リスト
	private bool isRunRemove = false;											// レコード削除中
	private bool scrollWhenRemove = true;
	private float recordRemoveTime;												// レコード削除時間
	/// <summary>
	/// Last panel y that RenewRecordAppearance laid out. MaxValue guarantees that the first
	/// unforced call after Init does the layout.
	/// </summary>
	private float panelLocalPositionBakY = float.MaxValue;						// バッファ対策
	/// <summary>
	/// Local x that puts a record's centre at the clip rect's horizontal centre.
	/// </summary>
	private float recordPosX = 0.0f;											// レコード配置X
	/// <summary>
	/// When true, a list whose content fits loses its clipping, so nothing is soft-clipped at the
	/// edges.
	/// </summary>
	private bool isFitClipNone = true;											// クリッピングしない
	private PullStatus pullStatus = PullStatus.None;							// 引っ張り状態
	private bool isPulldownEnable = false;										// 引っ張りダウン有効フラグ
	private float pulldownTimeCount = 0.0f;										// ダウン・リリース状態のカウント
	private string textPulldownPulling = string.Empty;							// 引っ張りダウン・引っ張り中文字列
	private string textPulldownRelease = string.Empty;							// 引っ張りダウン・はなす文字列
	private bool isPullupEnable = false;										// 引っ張りアップ有効フラグ
	private float pullupTimeCount = 0.0f;										// アップ・リリース状態のカウント
	private string textPullupPulling = string.Empty;							// 引っ張りアップ・引っ張り中文字列
	private string textPullupRelease = string.Empty;							// 引っ張りアップ・はなす文字列
	
	internal MenuTween Tween {
		get {return this.menuTweenGroup; }
	}
	
	internal int Count {
		get {return this.listRecord.Count; }
	}
	
	internal Mode SetMode {
		set {this.mode = value; }
	}
	
	/// <summary>
	/// Returns the live list. Changing it directly skips the position, collider and no-record
	/// updates that the insert and remove methods perform.
	/// </summary>
	internal List<GameObject> GetList() {
		return this.listRecord;
	}
	
	/// <summary>
	/// True when the content does not need vertical scrolling, according to the draggable panel.
	/// </summary>
	internal bool IsFit {
		get {return !this.draggablePanel.shouldMoveVertically; }
	}
	
	internal UIScrollBar ScrollBar {
		get {return this.scrollBar; }
	}

	/// <summary>
	/// Current panel y. 0 is the top, and larger values scroll further down the list.
	/// </summary>
	internal float ScrollPos {
		get {return this.draggablePanel.transform.localPosition.y; }
	}
	
	internal float ScrollMin {
		get {return this.scrollMin; }
	}
	
	internal float ScrollMax {
		get {return this.scrollMax; }
	}
	
	internal bool IsScroll {
		get {return this.isScroll; }
	}
	
	internal UIDraggablePanel DraggablePanel {
		get {return this.draggablePanel; }
	}

	internal float AdjustH {
		get {return this.adjustH; }
	}
	
	internal bool IsFitClipNone {
		get {return this.isFitClipNone; }
		set {this.isFitClipNone = value; }
	}
	
    //----------------------------------------
    //    クラスメソッド
    //----------------------------------------
	// レコードリストの初期化
    internal static RecordList Create(GameObject parent)
	{
		// Instantiates the prefab under parent. The no-record base sprite starts hidden and is
		// only shown through SetStringRecordNone with dispBase.
		RecordList recordList = MenuUtility.CreateFromPrefab<RecordList>(parent, PREFAB_NAME);
		recordList.spriteRecordNoneBase.gameObject.SetActive(false);
		return recordList;
	}

	// 内側リスト初期化
	internal void InitInside(GameObject target, float recordH, Rect rectClip, Rect rectScrollBar)
	{
		this.InitInside(target, this.atlasDefault, recordH, rectClip, rectScrollBar);
	}
	/// <summary>
	/// The Init overloads differ only in their defaults: the default atlas, depth 0, and the mode.
	/// Passing recordH selects EqualInterval; omitting it selects IrregularInterval with a record
	/// height of 0. InitInside and InitOutside choose the isInside flag.
	/// </summary>
	internal void InitInside(GameObject target, UIAtlas atlas, float recordH, Rect rectClip, Rect rectScrollBar)
	{
		this.InitInside(target, atlas, recordH, rectClip, rectScrollBar, 0);
	}
	internal void InitInside(GameObject target, float recordH, Rect rectClip, Rect rectScrollBar, int depth)
	{
		this.InitInside(target, this.atlasDefault, recordH, rectClip, rectScrollBar, depth);
	}
	internal void InitInside(GameObject target, UIAtlas atlas, float recordH, Rect rectClip, Rect rectScrollBar, int depth)
	{
		this.Init(Mode.EqualInterval, true, target, atlas, recordH, rectClip, rectScrollBar, depth);
	}
	
	internal void InitInside(GameObject target, Rect rectClip, Rect rectScrollBar)
	{
		this.InitInside(target, this.atlasDefault, rectClip, rectScrollBar);
	}
	internal void InitInside(GameObject target, UIAtlas atlas, Rect rectClip, Rect rectScrollBar)
	{
		this.InitInside(target, atlas, rectClip, rectScrollBar, 0);
	}
	internal void InitInside(GameObject target, Rect rectClip, Rect rectScrollBar, int depth)
	{
		this.InitInside(target, this.atlasDefault, rectClip, rectScrollBar, depth);
	}
	internal void InitInside(GameObject target, UIAtlas atlas, Rect rectClip, Rect rectScrollBar, int depth)
	{
		this.Init(Mode.IrregularInterval, true, target, atlas, 0.0f, rectClip, rectScrollBar, depth);
	}
	
	// 外側リスト初期化
	internal void InitOutside(GameObject target, float recordH, Rect rectClip, Rect rectScrollBar)
	{
		this.InitOutside(target, this.atlasDefault, recordH, rectClip, rectScrollBar);
	}
	internal void InitOutside(GameObject target, UIAtlas atlas, float recordH, Rect rectClip, Rect rectScrollBar)
	{
		this.InitOutside(target, atlas, recordH, rectClip, rectScrollBar, 0);
	}
	internal void InitOutside(GameObject target, float recordH, Rect rectClip, Rect rectScrollBar, int depth)
	{
		this.InitOutside(target, this.atlasDefault, recordH, rectClip, rectScrollBar, depth);
	}
	internal void InitOutside(GameObject target, UIAtlas atlas, float recordH, Rect rectClip, Rect rectScrollBar, int depth)
	{
		this.Init(Mode.EqualInterval, false, target, atlas, recordH, rectClip, rectScrollBar, depth);
	}
	
	internal void InitOutside(GameObject target, Rect rectClip, Rect rectScrollBar)
	{
		this.InitOutside(target, this.atlasDefault, rectClip, rectScrollBar);
	}
	internal void InitOutside(GameObject target, UIAtlas atlas, Rect rectClip, Rect rectScrollBar)
	{
		this.InitOutside(target, atlas, rectClip, rectScrollBar, 0);
	}
	internal void InitOutside(GameObject target, Rect rectClip, Rect rectScrollBar, int depth)
	{
		this.InitOutside(target, this.atlasDefault, rectClip, rectScrollBar, depth);
	}
	internal void InitOutside(GameObject target, UIAtlas atlas, Rect rectClip, Rect rectScrollBar, int depth)
	{
		this.Init(Mode.IrregularInterval, false, target, atlas, 0.0f, rectClip, rectScrollBar, depth);
	}

	/// <summary>
	/// Must run before any records are added. It clears existing records, then derives all clip
	/// geometry, then disables the list; inside lists are shown again immediately.
	/// </summary>
	private void Init(Mode mode, bool isInside, GameObject target, UIAtlas atlas, float equalIntervalRecordH, Rect rectClip, Rect rectScrollBar, int depth)
	{
		// Inside lists appear with their parent menu, so their own tween plays no sound effects.
		if(isInside) {
			this.menuTweenGroup.InSE = string.Empty;
			this.menuTweenGroup.OutSE = string.Empty;
		}

		this.adjustH = 0.0f;
		// Outside lists stretch vertically by the screen's extra height. The clip grows by adjustH
		// and moves up by half of it, so it grows evenly at the top and bottom.
		if(!isInside) {
			// 外部ならは縦幅を調整
			this.adjustH = MenuUtility.GetScreenAdjustHeight();
		}
		
		// Runs before the new geometry is stored, so any realignment it triggers still uses the
		// previous clip values.
		this.RemoveRecordAll();
		this.mode = mode;
		this.isInside = isInside;
		this.target = target;
		this.equalIntervalRecordH = equalIntervalRecordH;
		// For a recordH of 0 (irregular mode) both interval values are 0, and
		// RenewEqualIntervalRecordCollider does not run in that mode.
		this.equalIntervalH = equalIntervalRecordH*1.05f;
		this.clipOrgW = rectClip.width;
		// Example: a clip at y 100 with height 400 and adjustH 0 gives clipCY = -100 - 200 = -300,
		// the clip centre in upward-positive local space.
		this.clipOrgH = rectClip.height + this.adjustH;
		this.clipOrgX = rectClip.x;
		this.clipOrgY = rectClip.y - this.adjustH/2.0f;
		// Converts the clip's left edge to a centre offset from the screen centre.
		this.clipCX = this.clipOrgX + this.clipOrgW/2.0f - GlobalDefinition.BaseScreenWidth/2.0f;
		this.clipCY = -this.clipOrgY - this.clipOrgH/2.0f;
		this.isScroll = false;
		this.isRunInsert = false;
		this.isRunRemove = false;
		this.panelLocalPositionBakY = float.MaxValue;
		// Equals clipCX. It is written out as the left edge plus half the width minus half the
		// screen width.
		this.recordPosX = clipOrgX + (clipOrgW - GlobalDefinition.BaseScreenWidth)/2.0f;

		// スクロールバー
		UISprite barBase = this.scrollBar.background;
		UISprite bar = this.scrollBar.foreground;
		// Applies the atlas borders before swapping the sprites, so the bar and its base stretch
		// to the requested height as bordered sprites.
		MenuUtility.SetTextureBorder(atlas, "ScrollBase");
		MenuUtility.ChangeSpriteAtlas(barBase, atlas, "ScrollBase");
		MenuUtility.SetTextureBorder(atlas, "ScrollBar");
		MenuUtility.ChangeSpriteAtlas(bar, atlas, "ScrollBar");
		
		// The scroll bar stretches by the same adjustH as the clip, with its position shifted by
		// half of it.
		float barH = rectScrollBar.height + this.adjustH;
		float barY = rectScrollBar.y + this.adjustH/2.0f;
		
		MenuUtility.SetLocalPositionXY(this.scrollBar.gameObject, rectScrollBar.x, barY);
		MenuUtility.SetWH(barBase, (int)rectScrollBar.width, (int)barH);
		MenuUtility.SetWH(bar, (int)rectScrollBar.width, (int)barH);
		
		// DEPTH
		this.draggablePanel.panel.depth = depth + 1;
		// Layering: the root panel at depth, the list contents at depth+1, the scroll bar and pull
		// indicators at depth+2 on top.
		if(this.panelRoot != null)		this.panelRoot.depth = depth;
		if(this.panelScrollBar != null)	this.panelScrollBar.depth = depth + 2;
		if(this.panelPull != null)		this.panelPull.depth = depth + 2;
		
		// リスト
		this.draggablePanel.onDragFinished = this.OnDragFinished;
		MenuUtility.SetLocalPositionY(this.draggablePanel.gameObject, clipCY);
		// The draggable panel sits at clipCY and its clip is centred on it, so a panel y of 0
		// means the list is at the top.
		draggablePanel.panel.clipRange = new Vector4(clipCX, 0, clipOrgW, clipOrgH);

		float y = 0.0f;
		// Covers the full-height strip directly above the clip rect, but only when the clip does
		// not start at the screen's top edge.
		if (clipOrgY > 0.0f) {
			y = clipCY + (GlobalDefinition.BaseScreenHeight + this.clipOrgH)/2.0f;
			this.collBlockU.center = new Vector3(clipCX, y, -1.0f);
			this.collBlockU.size = new Vector3(clipOrgW, GlobalDefinition.BaseScreenHeight, 1.0f);
			this.collBlockU.gameObject.SetActive(true);
		} else {
			this.collBlockU.gameObject.SetActive(false);
		}
		// Mirrors the upper block when the clip ends above the screen's bottom edge.
		if ((clipOrgY + this.clipOrgH) < (GlobalDefinition.BaseScreenHeight)) {
			y = clipCY - (GlobalDefinition.BaseScreenHeight + this.clipOrgH)/2.0f;
			this.collBlockD.center = new Vector3(clipCX, y, -1.0f);
			this.collBlockD.size = new Vector3(clipOrgW, GlobalDefinition.BaseScreenHeight, 1.0f);
			this.collBlockD.gameObject.SetActive(true);
		} else {
			this.collBlockD.gameObject.SetActive(false);
		}

		// リストなし 
		GameObject objGroup = this.groupRecordNone;
		// The group object is optional. Without it, the label alone is the no-record display.
		if(objGroup == null) {
			objGroup = this.labelRecordNone.gameObject;
		}
		// Places the no-record display slightly above the clip centre, one twelfth of the clip
		// height higher.
		MenuUtility.SetLocalPositionXY(objGroup, this.clipCX, this.clipCY + this.clipOrgH/12.0f);
		this.SetStringRecordNone(MenuUtility.GetText("C_MENU_COMMON_LIST_EMPTY"));
		MenuUtility.SetTextureBorder(this.atlasDefault, "RecordNoneBase", 12, 12, 12, 12);

		// 引っ張りダウン・アップ
		if(this.panelPull != null) {
			// Hides every pull sprite and disables both pull directions, which also turns
			// disableDragIfFits back on.
			this.spritePulldownPulling.gameObject.SetActive(false);
			this.spritePulldownRelease.gameObject.SetActive(false);
			this.spritePullupPulling.gameObject.SetActive(false);
			this.spritePullupRelease.gameObject.SetActive(false);
			
			this.PulldownDisable();
			this.PullupDisable();
		}

		// コールバック
		this.draggablePanel.onSetDragAmount += this.RenewRecordAppearance;

		// 無効化
		gameObject.SetActive(false);
		// Deactivated here; ReqDisp later reactivates the list and the waiting room stays hidden.
		// Both the drag callback and LateUpdate refresh the records.
		this.groupWaitingRoom.SetActive(false);

		// 初期スクロール
		this.ReqScrollMin(0.0f);
		
		// dispIn
		if(this.isInside) {
			// Zero tween times make an inside list appear at once, together with its parent.
			this.menuTweenGroup.InTime = 0.0f;
			this.menuTweenGroup.OutTime = 0.0f;
			this.ReqDispIn();
		}
	}

	//終了処理
	internal void End()
	{
		this.draggablePanel.onSetDragAmount -= this.RenewRecordAppearance;
		MenuUtility.DestroyAllChild(this.draggablePanel.gameObject);
		MenuUtility.DestroyAllChild(this.groupWaitingRoom);
		MenuUtility.DestroyAllChild(this.groupRetireRoom);
		this.listRecord.Clear();
		this.listRecordPosInfo.Clear();
		this.listReserveRemove.Clear();
		// レコードなしを戻す (レコードは無い)
		GameObject objGroup = this.groupRecordNone;
		if(objGroup == null) {
			objGroup = this.labelRecordNone.gameObject;
		}
		objGroup.SetActive(true);
	}
	
    //----------------------------------------
    //     毎フレーム処理
    //----------------------------------------
	private void LateUpdate()
	{
		// Runs after UIDraggablePanel has moved the content for the frame, so clipping, layout and
		// pull state reflect this frame's drag.
		float deltaTime = Time.deltaTime;
		
		// リスト自体の設定
		bool isFit = this.IsFit;
		// A list that fits is neither clamped nor draggable, and its scroll bar is hidden.
		this.draggablePanel.restrictWithinPanel = !isFit;
		// Only a fitting list with IsFitClipNone set skips clipping. A scrollable list always
		// soft-clips.
		if(isFit && this.IsFitClipNone) {
			// クリッピングしない
			this.draggablePanel.panel.clipping = UIDrawCall.Clipping.None;
		} else {
			// クリッピングする
			this.draggablePanel.panel.clipping = UIDrawCall.Clipping.SoftClip;
		}
		scrollBar.background.gameObject.SetActive(!isFit);
		scrollBar.foreground.gameObject.SetActive(!isFit);
		// Only runs while the menu tween is in its shown state, so the scroll bar collider is not
		// refreshed every frame during the show animation.
		if(this.menuTweenGroup != null && this.menuTweenGroup.IsStatusIn()) {
			// 出す事に(表示アニメ)で中身が表示されていなくてもスクロールバーのコライダーが取れてしまうため毎ループ出すのを抑制
			this.draggablePanel.UpdateScrollbars(true);
		}
		this.draggablePanel.enabled = !isFit;
		// Pins horizontal position, so only vertical drags move the content.
		MenuUtility.SetLocalPositionX(this.draggablePanel.gameObject, 0.0f);

		// 追加削除処理中はUIDratggablePanelの"その場任せで慣性運動で波を打つ挙動"を複数同時に動かしてパフォーマンスが悪くなるのでDisableにし後の判定に任せる
		if(this.isRunInsert||isRunRemove){
			// While queued inserts or removes are running, the spring that pulls the panel back
			// into bounds is disabled so it does not fight the tweens.
			SpringPanel springPanelComponents = this.draggablePanel.GetComponent<SpringPanel>();
			if(springPanelComponents != null){
				springPanelComponents.enabled = false;
			}
		}
		
		
		// クリッピング矩形底辺の移動
		this.RepairClip();

		// 表示状態更新
		this.RenewRecordAppearance();

		// 引っ張り処理
		this.pullStatus = PullStatus.None;
		// pullY is the panel y: negative past the top, greater than scrollMax past the bottom.
		// Since scrollMax is at least 0, at most one branch applies.
		float pullAmount = 0.0f;
		float pullY = this.draggablePanel.transform.localPosition.y;
		float pullHeight = PullReleaseHeight;
		// Guard that keeps the divisor positive. With the constant at 20 it never changes the
		// value.
		if(pullHeight <= 0.0f) pullHeight = 0.1f;
		// Example: pullY -15 becomes amount 0.75, the release state. pullY -5 becomes 0.25, the
		// pulling state. Anything beyond -20 is clamped to 1.0.
		if(this.isPulldownEnable && (pullY < 0.0f)) {
			if(pullY < -pullHeight) pullY = -pullHeight;
			pullAmount = Mathf.Abs(pullY/pullHeight);
			// Falling back below half the pull height resets the release timer, so the pull must
			// be held past the threshold again.
			if(pullAmount < 0.5f) {
				this.pullStatus = PullStatus.DownPulling;
				this.pulldownTimeCount = 0.0f;
				this.labelPulldown.text = this.textPulldownPulling;
			} else {
				this.pullStatus = PullStatus.DownRelease;
				this.pulldownTimeCount += deltaTime;
				// Held past the threshold for more than 0.1 seconds, the pull becomes renewable
				// and OnDragFinished will report it.
				if(this.pulldownTimeCount > PullRenewableTime) this.pullStatus = PullStatus.DownRenewable;
				this.labelPulldown.text = this.textPulldownRelease;
			}
		}
		// Same rule at the bottom edge, measured from scrollMax instead of 0.
		if(this.isPullupEnable && (pullY > this.scrollMax)) {
			// Example: scrollMax 300 and panel y 312 give an overshoot of 12, amount 0.6, which is
			// the release state.
			pullY -= scrollMax;
			if(pullY > pullHeight) pullY = pullHeight;
			pullAmount = Mathf.Abs(pullY/pullHeight);
			if(pullAmount < 0.5f) {
				this.pullStatus = PullStatus.UpPulling;
				this.pullupTimeCount = 0.0f;
				this.labelPullup.text = this.textPullupPulling;
			} else {
				this.pullStatus = PullStatus.UpRelease;
				this.pullupTimeCount += deltaTime;
				if(this.pullupTimeCount > PullRenewableTime) this.pullStatus = PullStatus.UpRenewable;
				this.labelPullup.text = this.textPullupRelease;
			}
		}
	}
	
	
    //----------------------------------------
    //     INTERFACE : IMenuDisp
    //----------------------------------------
	// 出す
	public void ReqDispIn()
	{
		this.ReqDisp(true);
	}
	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}
	
	// 引込める
	public void ReqDispOut()
	{
		this.ReqDisp(false);
	}
	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}
	
	public void ReqDisp(bool blIn)
	{
		this.ReqDisp(blIn, 0.0f);
	}
	public void ReqDisp(bool blIn, float addDelay)
	{
		// Activates the object first so the tween runs. Without a tween the list simply appears.
		gameObject.SetActive(true);
		if(this.menuTweenGroup != null) {
			this.menuTweenGroup.ReqDisp(blIn, addDelay);
		}
	}

	public bool IsDispInEnd()
	{
		// Without a MenuTween there is no animation, so both queries report finished.
		bool blEnd = true;
		if(this.menuTweenGroup != null) {
			blEnd = this.menuTweenGroup.IsDispInEnd();
		}
		return blEnd;
	}
	
	public bool IsDispOutEnd()
	{
		bool blEnd = true;
		if(this.menuTweenGroup != null) {
			blEnd = this.menuTweenGroup.IsDispOutEnd();
		}
		return blEnd;
	}
	
	
	
	

	
	// リストがない時の表示文字列をセットする
	internal void SetStringRecordNone(string strRecordNone)
	{
		// The single-argument form keeps the current font size and hides the base sprite.
		this.SetStringRecordNone(strRecordNone, false);
	}
	internal void SetStringRecordNone(string strRecordNone, int fontSizeW, int fontSizeH)
	{
		this.SetStringRecordNone(strRecordNone, fontSizeW, fontSizeH, false, 0, false);
	}
	internal void SetStringRecordNone(string strRecordNone, int fontSizeW, int fontSizeH, int labelLocalPosX)
	{
		this.SetStringRecordNone(strRecordNone, fontSizeW, fontSizeH, true, labelLocalPosX, false);
	}
	internal void SetStringRecordNone(string strRecordNone, bool dispBase)
	{
		this.SetStringRecordNone(strRecordNone, this.labelRecordNone.FontW, this.labelRecordNone.FontH, false, 0, dispBase);
	}
	/// <summary>
	/// Sets the text and size, optionally moves the label, then recomputes the label's bounds so
	/// the base sprite can be sized from them.
	/// </summary>
	internal void SetStringRecordNone(string strRecordNone, int fontSizeW, int fontSizeH, bool setLocalPos, int labelLocalPosX, bool dispBase)
	{
		this.labelRecordNone.text = strRecordNone;
		this.labelRecordNone.SetFontWH(fontSizeW, fontSizeH);
		if(setLocalPos) MenuUtility.SetLocalPositionX(this.labelRecordNone.gameObject, labelLocalPosX);
		this.labelRecordNone.RenewWH();
		
		if(this.spriteRecordNoneBase != null) {
			int w = (int)MenuUtility.GetLabelW(this.labelRecordNone);
			int h = (int)MenuUtility.GetLabelH(this.labelRecordNone);
			// The base is padded 20 units on each side horizontally and 10 vertically around the
			// label.
			this.spriteRecordNoneBase.width = w + 40;
			this.spriteRecordNoneBase.height = h + 20;
			// An empty message always hides the base, whatever dispBase says.
			if(string.IsNullOrEmpty(strRecordNone)) {
				dispBase = false;	// 表示文字列がない場合はベースグラフィックを消す
			}
			this.spriteRecordNoneBase.gameObject.SetActive(dispBase);
		}
	}
	
	// リストがない時の表示文字列を取得する
	internal string GetStringRecordNone()
	{
		return this.labelRecordNone.text;
	}
	
	// 引っ張りダウン有効
	internal void PulldownEnable()
	{
		PulldownEnable(string.Empty, string.Empty);
	}
	internal void PulldownEnable(string textPulldownPulling, string textPulldownRelease)
	{
		// The strings are the label texts for the pulling and release states. Enabling either
		// direction keeps dragging possible even when the content fits, so a short list can still
		// be pulled.
		this.isPulldownEnable = true;
		this.textPulldownPulling = textPulldownPulling;
		this.textPulldownRelease = textPulldownRelease;
		
		this.groupPulldown.SetActive(true);
		this.draggablePanel.disableDragIfFits = false;
	}

	// 引っ張りダウン無効
	internal void PulldownDisable()
	{
		this.isPulldownEnable = false;
		this.groupPulldown.SetActive(false);
		// Re-enables disableDragIfFits only when the other direction is also off. PullupDisable
		// mirrors this.
		if(!this.isPullupEnable) {
			this.draggablePanel.disableDragIfFits = true;
		}
	}

	// 引っ張りアップ有効
	internal void PullupEnable()
	{
		PullupEnable(string.Empty, string.Empty);
	}
	internal void PullupEnable(string textPullupPulling, string textPullupRelease)
	{
		this.isPullupEnable = true;
		this.textPullupPulling = textPullupPulling;
		this.textPullupRelease = textPullupRelease;
		
		this.groupPullup.SetActive(true);
		this.draggablePanel.disableDragIfFits = false;
	}

	// 引っ張りアップ無効
	internal void PullupDisable()
	{
		this.isPullupEnable = false;
		this.groupPullup.SetActive(false);
		if(!this.isPulldownEnable) {
			this.draggablePanel.disableDragIfFits = true;
		}
	}

	// リストのIndex取得
	internal int GetIndex(MenuRecordBase menuRecord)
	{
		return this.GetIndex(menuRecord.gameObject);
	}
	internal int GetIndex(GameObject objRecord)
	{
		// Returns -1 for an object that is not in the list.
		return this.listRecord.IndexOf(objRecord);
	}

	// 指定レコードの情報
	internal RecordPosInfo GetRecordPosInfo(MenuRecordBase menuRecord)
	{
		return this.GetRecordPosInfo(menuRecord.gameObject);
	}
	internal RecordPosInfo GetRecordPosInfo(GameObject objRecord)
	{
		// Returns null for a record that is not in the list. The result is the shared instance and
		// is replaced on the next realignment.
		RecordPosInfo posInfo = null;
		int idx = this.GetIndex(objRecord);
		if(idx >= 0) {
			posInfo = this.listRecordPosInfo[idx];
		}
		
		return posInfo;
	}
	


	
    //--------------レコード表示関係------------------

	// 行間モード指定時のレコードのコライダー修正
	private void RenewEqualIntervalRecordCollider(int idx)
	{
		// Gives every record a collider of pitch equalIntervalH, but trims the outer margin of the
		// first and last records so the list has no gap above its first record or below its last.
		if(this.mode != Mode.EqualInterval) return;
		if(idx < 0 || idx >= this.listRecord.Count) return;
		
		// Example: 142.8 and 136 give diffH 3.4 and diffY 1.7. The first record gets y -1.7 and h
		// 139.4, middle records get h 142.8, and a single record gets both trims: y 0 and h 136.
		float diffH = (this.equalIntervalH - this.equalIntervalRecordH)/2.0f;
		float diffY = diffH/2.0f;
		float y = 0.0f;
		float h = this.equalIntervalH;
		// Both conditions can hold for a one-record list, in which case the two y shifts cancel
		// out.
		if(idx == 0) {
			y -= diffY;
			h -= diffH;
		}
		if(idx == this.listRecord.Count - 1) {
			y += diffY;
			h -= diffH;
		}
		GameObject objRecord = this.listRecord[idx];
		MenuUtility.SetColliderY(objRecord, y);
		MenuUtility.SetColliderH(objRecord, h);
	}


	// レコードの位置情報再設定
	private void RenewListRecordPosInfo()
	{
		// Stacks the records top to bottom using their measured heights, then derives scrollMax.
		this.listRecordPosInfo.Clear();
		float addH = 0.0f;
		foreach(GameObject objRecord in this.listRecord) {
			float h = GetRecordH(objRecord);
			RecordPosInfo recordPosInfo = new RecordPosInfo(addH + h/2.0f, h);
			this.listRecordPosInfo.Add(recordPosInfo);
			addH += h;
		}
		
		// Example: three 100-unit records, clipOrgH 250 and scrollMin 0 give centres at 50, 150
		// and 250, last btm 300, and scrollMax = 0 - 250 + 300 = 50.
		this.scrollMax = this.scrollMin - this.clipOrgH;
		if(this.listRecord.Count > 0) {
			this.scrollMax += this.listRecordPosInfo[this.listRecord.Count - 1].btm;
		}
		// Content shorter than the clip gives a negative value, which is clamped so the list
		// cannot scroll at all.
		if(this.scrollMax < 0.0f) this.scrollMax = 0.0f;
	}

	// レコードの高さを取得
	private float GetRecordH(GameObject obj)
	{
		// The height is the tallest BoxCollider in the record, including inactive children. A
		// record with no colliders measures 0 and takes up no space.
		float h = 0.0f;
		MenuButtonSetterSimple[] setter = obj.GetComponentsInChildren<MenuButtonSetterSimple>(true);
		foreach(MenuButtonSetterSimple set in setter) {
			// Each button setter is initialised before measuring, so its collider size is set when
			// it is read.
			set.Init();
		}
		BoxCollider[] coll = obj.GetComponentsInChildren<BoxCollider>(true);
		foreach(BoxCollider c in coll) {
			if(c.size.y > h) {
				h = c.size.y;
			}
		}
		return h;
	}

	

	
    //--------------レコード追加削除関係------------------

	// 指定したリストの末尾に追加
	internal void AddRecord(MenuRecordBase menuRecord)
	{
		// Appends at the end and realigns immediately. The bool overloads let callers defer
		// realignment.
		this.InsertRecord(this.listRecord.Count, menuRecord, true);
	}
	internal void AddRecord(MenuRecordBase menuRecord, bool isReAlignment)
	{
		this.InsertRecord(this.listRecord.Count, menuRecord, isReAlignment);
	}
	internal void AddRecord(GameObject objRecord)
	{
		this.InsertRecord(this.listRecord.Count, objRecord, true);
	}
	internal void AddRecord(GameObject objRecord, bool isReAlignment)
	{
		this.InsertRecord(this.listRecord.Count, objRecord, isReAlignment);
	}
	internal void AddRecord(MenuRecordBase[] menuRecord)
	{
		// Inserts every record without realigning, then lays out once at the end.
		foreach(MenuRecordBase objRecord in menuRecord) {
			InsertRecord(this.listRecord.Count, objRecord, false);
		}
		ReAlignment();
	}
	internal void AddRecord(GameObject[] objRecord)
	{
		foreach(GameObject objRecord1 in objRecord) {
			InsertRecord(this.listRecord.Count, objRecord1, false);
		}
		ReAlignment();
	}
	
	// 指定したリストの指定した位置に挿入
	internal void InsertRecord(int idx, MenuRecordBase menuRecord, bool isReAlignment)
	{
		// Sets the record's back-reference to this list; the GameObject overload does not touch
		// it.
		menuRecord.RecordList = this;
		this.InsertRecord(idx, menuRecord.gameObject, isReAlignment);
	}
	internal void InsertRecord(int idx, GameObject objRecord, bool isReAlignment)
	{
		// Out-of-range indices are clamped, so -5 inserts first and Count+3 appends.
		if(idx < 0) idx = 0;
		if(idx > this.listRecord.Count) idx = this.listRecord.Count;
		this.listRecord.Insert(idx, objRecord);
		// Moves the record under the draggable panel and onto its layer, so it is dragged, clipped
		// and raycast with the list.
		Utility.SetParent(this.draggablePanel.gameObject, objRecord);
		Utility.SetLayerRecursively(objRecord.gameObject, this.draggablePanel.gameObject.layer);
		UIDragPanelContentsLimit contentsLimit = objRecord.GetComponent<UIDragPanelContentsLimit>();
		if(contentsLimit != null) {
			contentsLimit.draggablePanel = this.draggablePanel;
		}

		// Inserting can change which records are first and last, so the new record and both
		// neighbours get their collider trims recomputed.
		this.RenewEqualIntervalRecordCollider(idx);
		this.RenewEqualIntervalRecordCollider(idx - 1);
		this.RenewEqualIntervalRecordCollider(idx + 1);
		
		// Removes a panel the record brought with it, so the list's clipped panel draws its
		// widgets.
		UIPanel panel = objRecord.GetComponent<UIPanel>();
		if(panel != null) {
			GameObject.Destroy(panel);
		}
		
		objRecord.SetActive(true);
		
		// レコードなしは消す
		GameObject objGroup = this.groupRecordNone;
		if(objGroup == null) {
			objGroup = this.labelRecordNone.gameObject;
		}
		// Any record in the list hides the empty-list message.
		objGroup.SetActive(false);
		if(isReAlignment) {
			this.ReAlignment();
		}
	}

	/// <summary>
	/// Detaches every record to newParent instead of destroying it, then realigns.
	/// </summary>
	internal void SubRecordAll(GameObject newParent)
	{
		if(this.listRecord.Count > 0) {
			this.RemoveOrSubRecord(this.listRecord[0], this.listRecord.Count, false, newParent);
			this.ReAlignment();
		}
	}
	internal void SubRecord(MenuRecordBase menuRecord, GameObject newParent)
	{
		this.RemoveOrSubRecord(menuRecord.gameObject, 1, true, newParent);
	}
	internal void SubRecord(MenuRecordBase menuRecord, GameObject newParent, bool isReAlignment)
	{
		this.RemoveOrSubRecord(menuRecord.gameObject, 1, isReAlignment, newParent);
	}
	internal void SubRecord(int topIdx, int num, GameObject newParent)
	{
		// topIdx must be a valid index, because it is used to look up the first record directly.
		this.RemoveOrSubRecord(this.listRecord[topIdx], num, false, newParent);
		this.ReAlignment();
	}
	internal void SubRecord(GameObject objRecord, int num, GameObject newParent)
	{
		this.RemoveOrSubRecord(objRecord, num, false, newParent);
		this.ReAlignment();
	}
	
	/// <summary>
	/// Destroys every record. It does nothing on an empty list.
	/// </summary>
	internal void RemoveRecordAll()
	{
		if(this.listRecord.Count > 0) {
			this.RemoveOrSubRecord(this.listRecord[0], this.listRecord.Count, false, null);
			this.ReAlignment();
		}
	}
	internal void RemoveRecord(GameObject objRecord)
	{
		this.RemoveOrSubRecord(objRecord, 1, true, null);
	}
	internal void RemoveRecord(int idx)
	{
		// idx must be in range. This overload and the GameObject one realign right away.
		this.RemoveOrSubRecord(this.listRecord[idx], 1, true, null);
	}
	internal void RemoveRecord(int topIdx, int num)
	{
		this.RemoveOrSubRecord(this.listRecord[topIdx], num, false, null);
		this.ReAlignment();
	}
	internal void RemoveRecord(GameObject objRecord, int num)
	{
		this.RemoveOrSubRecord(objRecord, num, false, null);
		this.ReAlignment();
	}
	internal void RemoveRecord(GameObject objRecord, int num, bool isReAlignment)
	{
		this.RemoveOrSubRecord(objRecord, num, isReAlignment, null);
	}

	
	// 指定位置以降のレコードを削除
	private void RemoveOrSubRecord(GameObject objRemoveRecord, int num, bool isReAlignment, GameObject notDestroyParent)
	{
		// Removes num consecutive records starting at objRemoveRecord. An object that is not in
		// the list removes nothing, but the end colliders and the no-record display are still
		// refreshed.
		int idx = this.listRecord.IndexOf(objRemoveRecord);
		if(idx >= 0) {
			// Example: 5 records, starting at index 3 with num 4, is clamped to 2 removals.
			if((idx + num) > this.listRecord.Count) num = this.listRecord.Count - idx;
			for(int i=0; i<num; i++) {
				// Always reads index idx, because each removal shifts the next record into that
				// slot.
				GameObject objRecord = this.listRecord[idx];
				this.listRecord.Remove(objRecord);
				// A null notDestroyParent means destroy. Otherwise the record is moved to that
				// parent and kept.
				if(notDestroyParent == null) {
					MenuUtility.Destroy(objRecord);
				} else {
					Utility.SetParent(notDestroyParent, objRecord);
				}
			}
		}
		
		// The survivors at the new ends get their trimmed colliders back. Interior neighbours keep
		// their existing colliders.
		int count = this.listRecord.Count;
		if(count > 0) this.RenewEqualIntervalRecordCollider(0);
		if(count > 1) this.RenewEqualIntervalRecordCollider(count - 1);
		
		// Shows the empty-list message exactly when no records remain.
		bool dispRecordNone = (count > 0) ? false : true;
		GameObject objGroup = this.groupRecordNone;
		if(objGroup == null) {
			objGroup = this.labelRecordNone.gameObject;
		}
		objGroup.SetActive(dispRecordNone);
		if(isReAlignment){
			this.ReAlignment();
		}
	}
	
	
	
	// レコードの位置再設定
	internal void ReAlignment()
	{
		// Must follow every structural change: it rebuilds positions and scrollMax, then forces a
		// layout even if the panel has not moved.
		this.RenewListRecordPosInfo();
		this.RenewRecordAppearance(true);
		
		// If the list shrank below the current scroll position, it eases back to the new end over
		// 0.1 seconds.
		if(this.draggablePanel.transform.localPosition.y > this.scrollMax) {
			this.ReqScroll(this.scrollMax, 0.1f, 0.0f, iTween.EaseType.easeOutQuart);
		}
	}

	/// <summary>
	/// The Req forms animate through the insert queue instead of placing records at once. Use
	/// IsInsertEnd to wait for them.
	/// </summary>
	internal void ReqAddRecord(MenuRecordBase menuRecord)
	{
		this.ReqInsertRecord(this.listRecord.Count, menuRecord);
	}
	internal void ReqAddRecord(MenuRecordBase[] menuRecords)
	{
		this.ReqInsertRecord(this.listRecord.Count, menuRecords);
	}
	internal void ReqAddRecord(GameObject objRecord)
	{
		this.ReqInsertRecord(this.listRecord.Count, objRecord);
	}
	internal void ReqAddRecord(GameObject[] objRecords)
	{
		this.ReqInsertRecord(this.listRecord.Count, objRecords, RecordList.InsertDefaultTimeOne, true);
	}
	internal void ReqAddRecord(GameObject[] objRecords, float time)
	{
		this.ReqInsertRecord(this.listRecord.Count, objRecords, time, true);
	}
	
	internal void ReqInsertRecord(int topIdx, MenuRecordBase menuRecord)
	{
		this.ReqInsertRecord(topIdx, menuRecord.gameObject);
	}
	internal void ReqInsertRecord(int topIdx, MenuRecordBase[] menuRecords)
	{
		// Clears the back-reference before queueing the records as plain objects; the queued path
		// does not set it again.
		foreach(MenuRecordBase menuRecord in menuRecords) {menuRecord.RecordList = null;}
		GameObject[] objRecords = new GameObject[menuRecords.Length];
		for(int i=0; i<objRecords.Length; i++) {
			objRecords[i] = menuRecords[i].gameObject;
		}
		this.ReqInsertRecord(topIdx, objRecords);
	}
	internal void ReqInsertRecord(int idx, GameObject objRecord)
	{
		GameObject[] objRecords = new GameObject[1];
		objRecords[0] = objRecord;
		this.ReqInsertRecord(idx, objRecords);
	}
	internal void ReqInsertRecord(int topIdx, GameObject[] objRecords)
	{
		this.ReqInsertRecord(topIdx, objRecords, RecordList.InsertDefaultTimeOne, true);
	}
	internal void ReqInsertRecord(GameObject objRecord, GameObject[] objRecords)
	{
		// Inserts after the given record. Nothing happens if that record is not in the list.
		int idx = this.listRecord.IndexOf(objRecord);
		if(idx >= 0) {
			this.ReqInsertRecord(idx + 1, objRecords, RecordList.InsertDefaultTimeOne, true);
		}
	}
	internal void ReqInsertRecord(int topIdx, GameObject[] objRecords, bool scroll)
	{
		this.ReqInsertRecord(topIdx, objRecords, RecordList.InsertDefaultTimeOne, scroll);
	}
	internal void ReqInsertRecord(int topIdx, GameObject[] objRecords, float time)
	{
		this.ReqInsertRecord(topIdx, objRecords, time, true);
	}
	/// <summary>
	/// Queues the records and starts a RunInsertRecord coroutine. A later call overwrites the
	/// shared index, time and scroll settings for everything still queued.
	/// </summary>
	internal void ReqInsertRecord(int topIdx, GameObject[] objRecords, float time, bool scroll)
	{
		// A negative index drops the request. Indices past the end are clamped later by
		// InsertRecord.
		if(topIdx >= 0) {
			foreach(GameObject objRecord in objRecords) {
				this.listReserveInsert.Add(objRecord);
				// Objects with no parent are parked in the retire room, and every queued record
				// stays hidden until it is inserted.
				if(objRecord.transform.parent == null) Utility.SetParent(this.groupRetireRoom, objRecord);
				objRecord.SetActive(false);
			}
			
			// A time of 0 or less becomes 0.01 seconds, so the tweens and waits always have a
			// positive duration.
			if(time <= 0.0f) time = 0.01f;
			this.recordInsertTime = time;
			this.insertIndex = topIdx;
			this.scrollWhenInsert = scroll;
			this.isRunInsert = true;
			// SendMessage starts the coroutine method by name. Each call starts another drain loop
			// on the same queue.
			this.gameObject.SendMessage("RunInsertRecord");
		}
	}

	/// <summary>
	/// Inserts queued records one per step, with a frame between steps. isRunInsert stays true
	/// until the queue is empty and the scroll bar has settled.
	/// </summary>
	private IEnumerator RunInsertRecord()
	{
		bool isFirst = true;
		while(this.listReserveInsert.Count > 0) {
			yield return(StartCoroutine(this.RunInsertRecordOne(isFirst)));
			isFirst = false;
			yield return(null);
		}
		// 最後のスクロールバースプリング挙動待ち対策
		this.draggablePanel.UpdateScrollbars(true);
		yield return(null);
		
		
		// IsInsertEnd becomes true only here, one frame after the final scroll-bar update.
		this.isRunInsert = false;
		yield break;
	}
	
	
	
	/// <summary>
	/// Animates one insertion: optionally scroll to the insertion point, slide the following
	/// records down by the new record's height, insert it at zero height, then scale it up.
	/// </summary>
	private IEnumerator RunInsertRecordOne(bool isFirst)
	{
		if(this.listReserveInsert.Count <= 0) yield break;
		float time = this.recordInsertTime;
		// Only the first record in a batch uses the requested time and ease-out; the rest use 0.03
		// seconds with linear easing.
		if(!isFirst) time = 0.03f;
		
		int recordIdx = this.insertIndex;
		GameObject objRecord = listReserveInsert[0];
		// Dequeued before any waiting, so a concurrent drain loop cannot pick the same record.
		this.listReserveInsert.Remove(objRecord);
		
		float insertRecordH = GetRecordH(objRecord);
		
		// 先頭の挿入事前にスクロールして見やすくする
		if(isFirst && this.scrollWhenInsert) {
			// Centres the insertion point. Example: a record centred at y 500 with clipOrgH 400
			// scrolls to 300. Appending scrolls to the end instead.
			if(recordIdx < this.listRecord.Count) {
				float scrollY = this.scrollMin + listRecordPosInfo[recordIdx].y - this.clipOrgH/2.0f;
				ReqScroll(scrollY, time);
			} else {
				ReqScrollMax(time);
			}
			while(this.isScroll) yield return(null);
		}

		// Disabled while the following records are moved, then restored to its previous state.
		bool draggablePanelEnabledBak = this.draggablePanel.enabled;
		this.draggablePanel.enabled = false;
		iTween.EaseType easetype = iTween.EaseType.easeOutQuart;
		if(!isFirst) easetype = iTween.EaseType.linear;
		
		// Threshold against which each target y below is compared to decide between tweening and
		// snapping.
		float fOutsideY = this.draggablePanel.transform.localPosition.y + this.clipOrgY + this.clipOrgH + 320.0f;
		for(int i=recordIdx; i<this.listRecord.Count; i++) {
			GameObject obj = this.listRecord[i];
			// Target position: the record's current slot pushed down by the inserted record's
			// height, negated into upward-positive local space.
			Vector3 vecDst = new Vector3(this.recordPosX, -(this.clipOrgY + this.listRecordPosInfo[i].y + insertRecordH), 0.0f);
			if((time > 0.0f) && (vecDst.y <= fOutsideY)) {
				if(obj.transform.parent != this.draggablePanel.transform) {
					obj.transform.parent = this.draggablePanel.transform;
					obj.SetActive(true);
				}
				iTween.Stop(obj);
				iTween.MoveTo(obj, iTween.Hash("position", vecDst, "time", time, "islocal", true, "easetype", easetype));
			} else {
				// Records that are not tweened are placed directly at the target.
				obj.transform.localPosition = vecDst;
			}
		}
		this.draggablePanel.enabled = draggablePanelEnabledBak;
		
		yield return(null);
		
		// Target scale uses the list's own x scale for both x and y.
		Vector3 dstScl = new Vector3(this.gameObject.transform.localScale.x, this.gameObject.transform.localScale.x, this.gameObject.transform.localScale.z);
		// Inserted at zero height, then realigned, so the layout already reserves its slot while
		// it grows.
		MenuUtility.SetLocalScaleY(objRecord.gameObject, 0.0f);
		InsertRecord(recordIdx, objRecord, true);
		
		// レコード追加中にスクロール開始した場合の対策
		while(this.isScroll) yield return(null);
		
		// Reparented to the retire room for the scale-up, and returned to the draggable panel when
		// it finishes.
		objRecord.transform.parent = this.groupRetireRoom.transform;
		iTween.Stop(objRecord.gameObject);
		iTween.ScaleTo(objRecord.gameObject, iTween.Hash("scale", dstScl, "time", time, "islocal", true, "easetype", iTween.EaseType.easeInQuart));
		// With scrolling, the step just waits out the animation. Without it, the layout is
		// refreshed every frame for the same duration.
		if(this.scrollWhenInsert) {
			// 表示アニメ
			yield return(new WaitForSeconds(time));
		} else {
			// 更新
			float currentTime = Time.time;
			while(Time.time - currentTime < time) {
				RenewRecordAppearance(true);
				yield return(null);	
			}
		}
		// Toggling the record inactive and active after reparenting makes its components run their
		// disable and enable handling under the draggable panel.
		objRecord.transform.parent = this.draggablePanel.transform;
		objRecord.SetActive(false);
		objRecord.SetActive(true);
		
		// Turns off any spring the moves left behind, so the content does not drift after the
		// step.
		SpringPanel sp = this.draggablePanel.GetComponent<SpringPanel>();
		if(sp != null) sp.enabled = false;
		
		yield return(null);
	}

	
	/// <summary>
	/// Poll this after a Req insert. It stays false while any queued insert is still running.
	/// </summary>
	internal bool IsInsertEnd()
	{
		return !isRunInsert;
	}


	internal void ReqRemoveRecordAll()
	{
		if(this.listRecord.Count > 0) {
			// Removes every record through the animated queue at 0.03 seconds per record. It does
			// nothing on an empty list.
			this.ReqRemoveRecord(this.listRecord[0], this.listRecord.Count, 0.03f);
		}
	}
	internal void ReqRemoveRecord(MenuRecordBase menuRecord)
	{
		this.ReqRemoveRecord(menuRecord, 1);
	}
	internal void ReqRemoveRecord(MenuRecordBase menuRecord, int num)
	{
		// Clears the back-reference before queueing, as the insert path does.
		menuRecord.RecordList = null;
		this.ReqRemoveRecord(menuRecord.gameObject, num);
	}
	internal void ReqRemoveRecord(GameObject objRecord)
	{
		this.ReqRemoveRecord(objRecord, 1);
	}
	internal void ReqRemoveRecord(GameObject objRecord, int num)
	{
		this.ReqRemoveRecord(objRecord, num, RecordList.RemoveDefaultTimeOne);
	}
	
	internal void ReqRemoveRecord2(GameObject objRecord, int num)
	{
		// Starts at the record after objRecord. Nothing is queued if objRecord is missing or is
		// the last record.
		int idx = listRecord.IndexOf(objRecord);
		if (idx >= 0 && idx + 1 < listRecord.Count) {
			this.ReqRemoveRecord(listRecord[idx+1], num, 0.03f);
		}
	}
	internal void ReqRemoveRecord(GameObject objRecord, int num, bool scroll)
	{
		this.ReqRemoveRecord(objRecord, num, RecordList.RemoveDefaultTimeOne, scroll);
	}
	internal void ReqRemoveRecord(GameObject objRecord, int num, float time)
	{
		this.ReqRemoveRecord(objRecord, num, time, true);
	}
	internal void ReqRemoveRecord(GameObject objRecord, int num, float time, bool scroll)
	{
		// Queues num records starting at objRecord, clamped at the end of the list. Example: index
		// 8 of 10 with num 5 queues indices 8 and 9.
		int idx = this.listRecord.IndexOf(objRecord);
		if(idx >= 0) {
			int endIdx = idx + num;
			// Keeps the queued range within the list.
			if(endIdx > this.listRecord.Count) endIdx = this.listRecord.Count;
			for(int i=idx; i<endIdx; i++) {
				this.listReserveRemove.Add(this.listRecord[i]);
			}
			
			if(time <= 0.0f) time = 0.01f;
			this.recordRemoveTime = time;
			this.scrollWhenRemove = scroll;
			
			// Only the first queued record has touch disabled during the animation.
			MenuButtonSetterSimple buttonSetter = objRecord.GetComponent<MenuButtonSetterSimple>();
			if(buttonSetter != null) {
				buttonSetter.SetTouch(false);
			}
			
			this.isRunRemove = true;
			// Starts a RunRemoveRecord coroutine by name. IsRemoveEnd stays false until the queue
			// drains.
			this.gameObject.SendMessage("RunRemoveRecord");
		}
	}
	
	
	
	
	/// <summary>
	/// Unlike the insert loop, it adds no extra frame between steps, because each step already
	/// waits for its own animation.
	/// </summary>
	private IEnumerator RunRemoveRecord()
	{
		bool isFirst = true;
		while(this.listReserveRemove.Count > 0) {
			yield return(StartCoroutine(this.RunRemoveRecordOne(isFirst)));
			isFirst = false;
		}
		
		// 最後のスクロールバー処理待ち対策
		this.draggablePanel.UpdateScrollbars(true);
		yield return(null);
		
		this.isRunRemove = false;
		yield break;
	}
	
	
	/// <summary>
	/// Animates one removal: optionally scroll to the record, shrink it to zero height, destroy it
	/// with realignment, then slide the following records up into the gap.
	/// </summary>
	private IEnumerator RunRemoveRecordOne(bool isFirst)
	{
		if(this.listReserveRemove.Count <= 0) yield break;
		float time = this.recordRemoveTime;
		// Later records in a batch shrink over a single 60 fps frame.
		if(!isFirst) time = 0.016666668f;	// over range発生対策で (1 / 60 / 1)
		
		GameObject objRecord = this.listReserveRemove[0];
		this.listReserveRemove.Remove(objRecord);
		
		// Read before removal. Afterwards the same index holds the first of the records that
		// followed.
		int recordIdx = this.listRecord.IndexOf(objRecord);
		float removeRecordH = this.listRecordPosInfo[recordIdx].h;

		// 先頭の削除事前にスクロールして見やすくする
		if(isFirst && this.scrollWhenRemove) {
			// Same centring rule as for inserts, plus one extra frame after the scroll ends.
			float scrollY = this.scrollMin + listRecordPosInfo[recordIdx].y - this.clipOrgH/2.0f;
			ReqScroll(scrollY, time);
			while(this.isScroll) yield return(null);
			yield return(null);
		}
		
		// 対象レコードを消す動き
		objRecord.transform.parent = this.groupRetireRoom.transform;
		iTween.Stop(objRecord.gameObject);
		iTween.ScaleTo(objRecord.gameObject, iTween.Hash("scale", new Vector3(this.gameObject.transform.localScale.x, 0.0f, this.gameObject.transform.localScale.z), "time", time, "islocal", true, "easetype", iTween.EaseType.easeInQuart));
		yield return(new WaitForSeconds(time));

		// Destroys the record and realigns, so the followers already sit at their final positions
		// before the slide.
		RemoveRecord(objRecord);
		
		// 削除中にスクロール開始した場合の対策
		while(this.isScroll) yield return(null);
		
		// 削除したらスプリングを切り漂よいが起きないようにする
		bool draggablePanelEnabledBak = this.draggablePanel.enabled;
		this.draggablePanel.enabled = false;
		iTween.EaseType easetype = iTween.EaseType.easeOutQuart;
		if(!isFirst) easetype = iTween.EaseType.linear;
		
		// レコードを詰める動き
		float fOutsideY = this.draggablePanel.transform.localPosition.y + this.clipOrgY + this.clipOrgH + 320.0f;
		bool isMoveUp = false;
		for(int i=recordIdx; i<this.listRecord.Count; i++) {
			GameObject obj = this.listRecord[i];
			Vector3 vecDst = new Vector3(this.recordPosX, -(this.clipOrgY + this.listRecordPosInfo[i].y), 0.0f);
			if((time > 0.0f) && (vecDst.y <= fOutsideY)) {
				if(obj.transform.parent != this.draggablePanel.transform) {
					obj.transform.parent = this.draggablePanel.transform;
					obj.SetActive(true);
				}
				// Each follower is placed back down by the removed height, then tweened to its
				// realigned slot, so the rows appear to close the gap upward.
				MenuUtility.SetLocalPositionXY(obj, this.recordPosX, vecDst.y - removeRecordH);
				iTween.Stop(obj);
				iTween.MoveTo(obj, iTween.Hash("position", vecDst, "time", time, "islocal", true, "easetype", easetype));
				isMoveUp = true;
			} else {
				obj.transform.localPosition = vecDst;
			}
		}
		// The step waits out the slide only if some record was actually tweened.
		if(isMoveUp) yield return(new WaitForSeconds(time));
		this.draggablePanel.enabled = draggablePanelEnabledBak;

		yield return(null);
		// Turns off any spring the moves left behind, as the insert step does.
		SpringPanel sp = this.draggablePanel.GetComponent<SpringPanel>();
		if(sp != null) sp.enabled = false;
		
		yield return(null);
	}
	internal bool IsRemoveEnd()
	{
		return !isRunRemove;
	}
	
	
 	
    //--------------スクロール関係------------------
	
	// スクロール
	internal void ReqScrollMin(float time = 0.0f)
	{
		// Targets scrollMin + 0.5, clamped to scrollMax, so when the content fits the result is 0.
		this.ReqScroll(this.scrollMin + 0.5f, time, 0.0f, iTween.EaseType.linear);
	}
	internal void ReqScrollMax(float time)
	{
		this.ReqScroll(this.scrollMax, time, 0.0f, iTween.EaseType.linear);
	}
	internal void ReqScroll(float scrollPos, float time = 0.0f)
	{
		this.ReqScroll(scrollPos, time, 0.0f, iTween.EaseType.linear);
	}
	internal void ReqScroll(float scrollPos, float time, float delay, iTween.EaseType easeType)
	{
		// A scroll that is already in progress wins, and new requests are dropped until
		// OnScrollEnd. Targets are clamped to scrollMin and scrollMax.
		if (isScroll) return;
		
		if(scrollPos < this.scrollMin) scrollPos = this.scrollMin;
		if(scrollPos > this.scrollMax) scrollPos = this.scrollMax;
		
		Vector3 pos = this.draggablePanel.transform.localPosition;
		// If the panel is already at the target, no tween starts and isScroll stays false, so
		// callers waiting on it do not stall.
		if(pos.y != scrollPos) {
			iTween.Stop(this.draggablePanel.gameObject);
			// iTween calls OnScrollEnd on this object when the move completes, which clears
			// isScroll.
			iTween.MoveTo(this.draggablePanel.gameObject, iTween.Hash("position", new Vector3(pos.x, scrollPos, pos.z), "time", time, "delay", delay, "islocal", true, "easetype", easeType, "oncompletetarget", this.gameObject, "oncomplete", "OnScrollEnd"));
			this.isScroll = true;
		}
	}
	
	// スクロールを強制終了
	internal void StopScroll()
	{
		// RepairClip runs while isScroll is still true, so the clip is placed at the stopped
		// position before the flag is cleared.
		iTween.Stop(this.draggablePanel.gameObject);
		this.RepairClip();
		this.isScroll = false;
	}



    //--------------表示関係------------------

	// クリッピング矩形底辺の移動
	private void RepairClip()
	{
		// Outside tweened scrolls the clip's y is left unchanged. During a tween it is computed as
		// clipCY minus the panel y, so the visible window stays fixed on screen while the content
		// moves.
		float posY = this.draggablePanel.panel.clipRange.y;
		if(isScroll) {
			posY = -this.draggablePanel.transform.localPosition.y + this.clipCY;
		}
		Vector4 clipRange = new Vector4(this.clipCX, posY, this.clipOrgW, this.clipOrgH);
		this.draggablePanel.panel.clipRange = clipRange;
		if(this.panelPull != null) {
			// The pull panel shares the list's position and clip, so its indicators scroll with
			// the content and are clipped the same way.
			this.panelPull.transform.localPosition = this.draggablePanel.transform.localPosition;
			this.panelPull.clipRange = clipRange;
			
			// Indicators sit 50 units to the right of the clip's left edge.
			float posX = clipOrgX + clipCX - clipOrgW/2.0f + 50.0f;
			float y;
			if(this.isPulldownEnable) {
				// The pull-down indicator sits 50 units above the first record, so it shows only
				// when the content is pulled below the top.
				y = -(this.clipOrgY - 50.0f);
				MenuUtility.SetLocalPositionXY(this.groupPulldown, posX, y);
			}
			if(this.isPullupEnable) {
				// The pull-up indicator sits 50 units below the clip bottom at full scroll, which
				// is just past the last record.
				y = -(clipOrgY + clipOrgH + this.scrollMax + 50.0f);
				MenuUtility.SetLocalPositionXY(this.groupPullup, posX, y);
			}
		}
	}


	// 表示状態更新
	private void RenewRecordAppearance()
	{
		this.RenewRecordAppearance(false);
	}
	private void RenewRecordAppearance(bool isForce)
	{
		// Lays out records for the current panel y. Records within 320 units of the clip are
		// shown, and the other middle records are parked.
		float currentLocalPositionY = this.draggablePanel.transform.localPosition.y;
		// Unforced calls return if the panel has not moved since the last layout. An empty list
		// does nothing.
		if((!isForce) && (currentLocalPositionY == this.panelLocalPositionBakY)) return;
		if(this.listRecord.Count <= 0) return;
		
		// Example: panel y 0, clipOrgY 100 and clipOrgH 400 give a window from -220 to 820. A
		// record centred at 750 has a posXY of 850 and is parked.
		float clipMin = currentLocalPositionY + clipOrgY - 320.0f;
		float clipMax = currentLocalPositionY + clipOrgY + clipOrgH + 320.0f;
		
		float addH = this.clipOrgY;
		
		// X0
		GameObject obj0 = this.listRecord[0];
		// The first and last records are always active under the draggable panel, whatever the
		// window.
		obj0.transform.parent = this.draggablePanel.transform;
		obj0.SetActive(true);
		float pos0Y = addH + this.listRecordPosInfo[0].y;
		MenuUtility.SetLocalPositionXY(obj0, this.recordPosX, -pos0Y);

		// X1 ～ XN-1
		int i;
		for(i=1; i<this.listRecord.Count - 1; i++) {
			GameObject objX = this.listRecord[i];
			float posXY = addH + this.listRecordPosInfo[i].y;
			// Visible-window records get their y negated into upward-positive local space.
			if((posXY > clipMin) && (posXY < clipMax)) {
				objX.transform.parent = this.draggablePanel.transform;
				objX.SetActive(true);
				MenuUtility.SetLocalPositionXY(objX, this.recordPosX, -posXY);
			} else {
				// Off-window records are moved to the inactive waiting room.
				objX.transform.parent = this.groupWaitingRoom.transform;
				objX.SetActive(false);
			}
		}
		
		// XN
		if(i < this.listRecord.Count) {
			// The last record is placed without the window test, like the first.
			GameObject objN = this.listRecord[i];
			float posNY = addH + this.listRecordPosInfo[i].y;
			objN.transform.parent = this.draggablePanel.transform;
			objN.SetActive(true);
			MenuUtility.SetLocalPositionXY(objN, this.recordPosX, -posNY);
		}

		// Stored so that unforced calls can skip work until the panel moves again.
		this.panelLocalPositionBakY = currentLocalPositionY;
	}
	
	internal void RenewScrollBarCollider()
	{
		// Rebuilds the widget colliders of the scroll bar's base and bar.
		NGUITools.AddWidgetCollider(this.scrollBar.background.gameObject, true);
		NGUITools.AddWidgetCollider(this.scrollBar.foreground.gameObject, true);
	}




    //----------------------------------------
    //     コールバック
    //----------------------------------------
	private void OnScrollEnd()
	{
		// Completion callback of the ReqScroll tween. The clip is repaired while isScroll is still
		// true.
		RepairClip();
		this.isScroll = false;
	}
	
	
	private void OnMenuTweenEndIn()
	{
		// Forwards the end of the show animation to the target. A target without the handler is
		// ignored.
		if(this.target != null) {
			this.target.SendMessage("OnRecordListDispInEnd", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnDragFinished()
	{
		// Drops the release while the current menu is not accepting control.
		MenuContentBase nowMenu = MenuUtility.GetNowMenuContent();
		if((nowMenu != null) && !nowMenu.IsControl()) return;	// 遷移中等

		if(this.target != null) {
			// Uses the state from the last LateUpdate, so only a pull held in release for over 0.1
			// seconds notifies the target.
			if(this.pullStatus == PullStatus.DownRenewable) {
				this.target.SendMessage("OnRecordListPulldownRelease", SendMessageOptions.DontRequireReceiver);
			} else if(this.pullStatus == PullStatus.UpRenewable) {
				this.target.SendMessage("OnRecordListPullupRelease", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
