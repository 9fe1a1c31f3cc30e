/*
 * Runs a menu screen for friends and mail logs. It shows one of ten sub-views at a time, picked
 * from a right-side button menu with pop-out sub-menus, and it sends the server requests for
 * friend search, point history and friend actions. OnInitialize builds the background, right menu,
 * title counter and dialogs, and picks one of two button layouts from a game constant. Open then
 * loads a map, refreshes friend data and switches to the sub-view named by the delivery object.
 * Each sub-view switch goes through RunChangeSubScene, which fades the old view out, swaps the
 * active child object, fades the new one in and updates the title counter. Coroutines wrap their
 * work in SetControl(false) and RetControl, and poll display-in/out flags each frame, so input
 * stays blocked until animations finish.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

internal sealed class FriendListContent : MenuContentBase
{
	[ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/FriendListContent/FriendListContent";

	/// <summary>
	/// Each serialized sub-view below is tied to one SubScene value in RenewActive and
	/// GetNowSubScene; a field left unassigned in the inspector makes those methods throw.
	/// </summary>
	[SerializeField]
	private FriendListContentSubFriendList subFriendList;

	[SerializeField]
	private FriendListContentSubFriendReceive subFriendReceive;

	[SerializeField]
	private FriendListContentSubFriendHistoryIn subFriendHistoryIn;

	[SerializeField]
	private FriendListContentSubFriendHistoryOut subFriendHistoryOut;

	[SerializeField]
	private FriendListContentSubFriendComingHistoryIn subFriendComingHistoryIn;

	[SerializeField]
	private FriendListContentSubFriendComingHistoryOut subFriendComingHistoryOut;

	[SerializeField]
	private FriendListContentSubFriendSend subFriendSend;

	[SerializeField]
	private FriendListContentSubFriendSearch subFriendSearch;

	[SerializeField]
	private MailContentSubHistoryReceive subMailReceive;

	[SerializeField]
	private MailContentSubHistorySend subMailSend;

	internal static readonly int MaxFriendNum = 50;

	internal static readonly int MaxFriendInvitingNum = 50;

	internal static readonly int MaxFriendInvitedNum = 50;

	internal static readonly int MaxBlacklistNum = 10;

	[SerializeField]
	private Transform mapParent;

	/// <summary>
	/// Key passed to MapManager.Load in Open; the loaded map is placed under mapParent.
	/// </summary>
	[SerializeField]
	private string mapKey;

	/// <summary>
	/// Taken from the delivery object passed to OnInitialize, or a default instance when that
	/// object is null; Open reads its ReqMode to pick the first sub-view.
	/// </summary>
	private FriendListContentDelivery contentDelivery;

	private MenuSearchDialog searchDialog;

	private DrumPickerDialog drumPickerDialog;

	/// <summary>
	/// Results of the latest search page. RunMessageFriendSearch replaces it with an empty list
	/// before each request, so a failed request leaves it empty, not stale.
	/// </summary>
	internal List<UserListData> listSearchResult;

	/// <summary>
	/// searchType and searchParam are captured by RunFriendSearchFirst and reused by every later
	/// RunMessageFriendSearch call, so paging continues the same query.
	/// </summary>
	private FriendSearchType searchType;

	private string searchParam;

	/// <summary>
	/// Paging cursor for search. It is reset to 0 on a new search and grows by the number of
	/// results each page returns; for example, a first page of 20 makes the next request start at
	/// 20.
	/// </summary>
	private int searchNextOffset;

	/// <summary>
	/// Filled by RunMessageFriendHistory; it is left as an empty list when the request does not
	/// succeed.
	/// </summary>
	internal List<PointHistoryData> pointHistoryData;

	internal List<int> userlikelist;

	/// <summary>
	/// Set from a game constant in OnInitialize; it decides which button table is used and which
	/// row indexes and scroll thresholds apply in the right-menu handlers.
	/// </summary>
	private bool isEnableFriendComing;

	internal int SearchNextOffset => this.searchNextOffset;

	/// <summary>
	/// Max means no sub-view is shown. It is the starting value, so RenewActive in OnInitialize
	/// hides every sub-view until Open switches to one.
	/// </summary>
	internal FriendListContent.SubScene subScene = FriendListContent.SubScene.Max;

	/// <summary>
	/// Sub-view that was current when a pop-out sub-menu opened; OnRightMenuSubMenuMask uses it to
	/// restore the top-level highlight when the sub-menu is dismissed.
	/// </summary>
	private FriendListContent.SubScene subSceneSubMenuBak = FriendListContent.SubScene.Max;

	/// <summary>
	/// Right-menu layout used when the coming-history feature is on. Group 0 holds the six
	/// top-level rows, each one CellH lower than the last, and the two float values step by 0.1 in
	/// opposite directions down the rows. Groups 10/11, 20, 30, 40/41 and 50/51 are pop-out buttons
	/// attached to the named parent row and offset in ButtonW/ButtonH units. Paired groups hold the
	/// same buttons in two placements: the first places the upper button at (-0.6W, +0.6H), the
	/// second at (-1.2W, 0). ChangeRightMenuEffect indexes the first six entries, so their order
	/// must match its mapping.
	/// </summary>
	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
	{
		new RightMenu.ButtonData("FriendList", 0, 0.1f, 0.6f, -(RightMenu.CellH * (float)0)),
		new RightMenu.ButtonData("FriendComingHistory", 0, 0.2f, 0.5f, -(RightMenu.CellH * (float)1)),
		new RightMenu.ButtonData("FriendRequest", 0, 0.3f, 0.4f, -(RightMenu.CellH * (float)2)),
		new RightMenu.ButtonData("FriendHistory", 0, 0.4f, 0.3f, -(RightMenu.CellH * (float)3)),
		new RightMenu.ButtonData("FriendSearch", 0, 0.5f, 0.2f, -(RightMenu.CellH * (float)4)),
		new RightMenu.ButtonData("MailLog", 0, 0.6f, 0.1f, -(RightMenu.CellH * (float)5)),
		new RightMenu.ButtonData("FriendRequestReceive", 10, 0.05f, 0.05f, "FriendRequest", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
		new RightMenu.ButtonData("FriendRequestSend", 10, 0.1f, 0.1f, "FriendRequest", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendRequestReceive", 11, 0.05f, 0.05f, "FriendRequest", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0f),
		new RightMenu.ButtonData("FriendRequestSend", 11, 0.1f, 0.1f, "FriendRequest", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendSearchName", 20, 0.05f, 0.05f, "FriendSearch", 0, RightMenu.ButtonW * -0f, RightMenu.ButtonH * 1.2f),
		new RightMenu.ButtonData("FriendSearchId", 20, 0.07f, 0.07f, "FriendSearch", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
		new RightMenu.ButtonData("FriendSearchClass", 20, 0.1f, 0.1f, "FriendSearch", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendSearchLv", 20, 0.13f, 0.13f, "FriendSearch", 0, RightMenu.ButtonW * -0f, RightMenu.ButtonH * -1.2f),
		new RightMenu.ButtonData("MailLogReceive", 30, 0.05f, 0.05f, "MailLog", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
		new RightMenu.ButtonData("MailLogSend", 30, 0.1f, 0.1f, "MailLog", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendHistoryIn", 40, 0.05f, 0.05f, "FriendHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
		new RightMenu.ButtonData("FriendHistoryOut", 40, 0.1f, 0.1f, "FriendHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendHistoryIn", 41, 0.05f, 0.05f, "FriendHistory", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0f),
		new RightMenu.ButtonData("FriendHistoryOut", 41, 0.1f, 0.1f, "FriendHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendComingHistoryIn", 50, 0.05f, 0.05f, "FriendComingHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
		new RightMenu.ButtonData("FriendComingHistoryOut", 50, 0.1f, 0.1f, "FriendComingHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendComingHistoryIn", 51, 0.05f, 0.05f, "FriendComingHistory", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0f),
		new RightMenu.ButtonData("FriendComingHistoryOut", 51, 0.1f, 0.1f, "FriendComingHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f)
	};

	/// <summary>
	/// Layout used when coming history is off. It has no FriendComingHistory row, so the top-level
	/// rows move up by one: FriendRequest is row 1 here instead of row 2. That shift is why
	/// ChangeRightMenuEffect and the scroll thresholds in the sub-menu handlers have separate
	/// branches for this table.
	/// </summary>
	private RightMenu.ButtonData[] buttonData_disable_FriendComing = new RightMenu.ButtonData[]
	{
		new RightMenu.ButtonData("FriendList", 0, 0.1f, 0.5f, -(RightMenu.CellH * (float)0)),
		new RightMenu.ButtonData("FriendRequest", 0, 0.2f, 0.4f, -(RightMenu.CellH * (float)1)),
		new RightMenu.ButtonData("FriendHistory", 0, 0.3f, 0.3f, -(RightMenu.CellH * (float)2)),
		new RightMenu.ButtonData("FriendSearch", 0, 0.4f, 0.2f, -(RightMenu.CellH * (float)3)),
		new RightMenu.ButtonData("MailLog", 0, 0.5f, 0.1f, -(RightMenu.CellH * (float)4)),
		new RightMenu.ButtonData("FriendRequestReceive", 10, 0.05f, 0.05f, "FriendRequest", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
		new RightMenu.ButtonData("FriendRequestSend", 10, 0.1f, 0.1f, "FriendRequest", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendRequestReceive", 11, 0.05f, 0.05f, "FriendRequest", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0f),
		new RightMenu.ButtonData("FriendRequestSend", 11, 0.1f, 0.1f, "FriendRequest", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendSearchName", 20, 0.05f, 0.05f, "FriendSearch", 0, RightMenu.ButtonW * -0f, RightMenu.ButtonH * 1.2f),
		new RightMenu.ButtonData("FriendSearchId", 20, 0.07f, 0.07f, "FriendSearch", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
		new RightMenu.ButtonData("FriendSearchClass", 20, 0.1f, 0.1f, "FriendSearch", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendSearchLv", 20, 0.13f, 0.13f, "FriendSearch", 0, RightMenu.ButtonW * -0f, RightMenu.ButtonH * -1.2f),
		new RightMenu.ButtonData("MailLogReceive", 30, 0.05f, 0.05f, "MailLog", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
		new RightMenu.ButtonData("MailLogSend", 30, 0.1f, 0.1f, "MailLog", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendHistoryIn", 40, 0.05f, 0.05f, "FriendHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
		new RightMenu.ButtonData("FriendHistoryOut", 40, 0.1f, 0.1f, "FriendHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendHistoryIn", 41, 0.05f, 0.05f, "FriendHistory", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0f),
		new RightMenu.ButtonData("FriendHistoryOut", 41, 0.1f, 0.1f, "FriendHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendComingHistoryIn", 50, 0.05f, 0.05f, "FriendComingHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
		new RightMenu.ButtonData("FriendComingHistoryOut", 50, 0.1f, 0.1f, "FriendComingHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("FriendComingHistoryIn", 51, 0.05f, 0.05f, "FriendComingHistory", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0f),
		new RightMenu.ButtonData("FriendComingHistoryOut", 51, 0.1f, 0.1f, "FriendComingHistory", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f)
	};

	/// <summary>
	/// Indexed by (int)subScene in RunChangeSubScene, so the order must match the SubScene enum
	/// values 0 to 9. For example, Send = 6 selects FriendSend, the seventh entry.
	/// </summary>
	private MenuTitleAmount.Type[] menuTitleAmountTypeData = new MenuTitleAmount.Type[]
	{
		MenuTitleAmount.Type.FriendList,
		MenuTitleAmount.Type.FriendReceive,
		MenuTitleAmount.Type.FriendHistoryIn,
		MenuTitleAmount.Type.FriendHistoryOut,
		MenuTitleAmount.Type.FriendComingHistoryIn,
		MenuTitleAmount.Type.FriendComingHistoryOut,
		MenuTitleAmount.Type.FriendSend,
		MenuTitleAmount.Type.FriendSearchResult,
		MenuTitleAmount.Type.MailLogReceive,
		MenuTitleAmount.Type.MailLogSend
	};

	public override void OnInitialize(object delivery)
	{
		// A nonzero IntValue for this constant turns on the coming-history rows; zero selects the
		// shorter button table.
		this.isEnableFriendComing = (Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_MENU_COMING_HISTORY_DISPLAY").IntValue != 0 || false);
		// The base initialisation runs before the menu parts are created, and the casting of
		// delivery comes after them; the Create calls that follow rely on base state such as
		// panelRoot.
		base.OnInitialize(delivery);
		this.MenuBgCreate();
		if (this.isEnableFriendComing)
		{
			this.RightMenuCreate(this.buttonData);
		}
		else
		{
			this.RightMenuCreate(this.buttonData_disable_FriendComing);
		}
		this.TitleAmountCreate();
		this.MailDialogCreate();
		// A delivery object of another type would throw here. A null one is replaced by a default
		// instance, so Open can always read ReqMode.
		this.contentDelivery = (FriendListContentDelivery)delivery;
		if (this.contentDelivery == null)
		{
			this.contentDelivery = new FriendListContentDelivery();
		}
		// The dialogs are only created when the fields are still null, so a second initialisation
		// reuses the existing ones.
		if (this.searchDialog == null)
		{
			this.searchDialog = MenuSearchDialog.Create(base.panelRoot.gameObject);
		}
		if (this.drumPickerDialog == null)
		{
			this.drumPickerDialog = DrumPickerDialog.Create(base.panelRoot.gameObject);
		}
		// subScene is still Max at this point, so every sub-view object is set inactive.
		this.RenewActive();
	}

	public override void OnFinalize()
	{
		base.OnFinalize();
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		// The completion callback fires right after the base open, before the map load and friend
		// data refresh, so the caller is not held up by those steps.
		yield return base.StartCoroutine(base.Open(null));
		ContentManager.CallCompleted(onCompleted);
		bool wait = true;
		// MapManager.Load reports completion through the callback; the loop below polls the
		// captured flag one frame at a time until it is cleared.
		MapManager.Load(this.mapKey, this.mapParent.gameObject, () =>
		{
			wait = false;
		});
		while (wait)
		{
			yield return 0;
		}
		// Friend data must be refreshed before the badge count is read and before the first
		// sub-view initialises.
		yield return base.StartCoroutine(this.RunFriendDataRenew());
		this.RenewRightMenuButtonBadge();
		yield return base.StartCoroutine(this.RunChangeSubScene(this.contentDelivery.ReqMode));
	}

	/// <summary>
	/// Finishes the base close before reporting to the caller with a true result.
	/// </summary>
	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return base.StartCoroutine(base.ReqClose(null));
		ContentManager.CallFinished(onFinished, true);
	}

	/// <summary>
	/// Activates only the child object that matches subScene. With Max, none are active.
	/// </summary>
	private void RenewActive()
	{
		this.subFriendList.gameObject.SetActive(this.subScene == FriendListContent.SubScene.List);
		this.subFriendReceive.gameObject.SetActive(this.subScene == FriendListContent.SubScene.Receive);
		this.subFriendHistoryIn.gameObject.SetActive(this.subScene == FriendListContent.SubScene.HistoryIn);
		this.subFriendHistoryOut.gameObject.SetActive(this.subScene == FriendListContent.SubScene.HistoryOut);
		this.subFriendComingHistoryIn.gameObject.SetActive(this.subScene == FriendListContent.SubScene.ComingHistoryIn);
		this.subFriendComingHistoryOut.gameObject.SetActive(this.subScene == FriendListContent.SubScene.ComingHistoryOut);
		this.subFriendSend.gameObject.SetActive(this.subScene == FriendListContent.SubScene.Send);
		this.subFriendSearch.gameObject.SetActive(this.subScene == FriendListContent.SubScene.Search);
		this.subMailReceive.gameObject.SetActive(this.subScene == FriendListContent.SubScene.MailReceive);
		this.subMailSend.gameObject.SetActive(this.subScene == FriendListContent.SubScene.MailSend);
	}

	/// <summary>
	/// Order matters here. The right-menu highlight moves first. The title counter is hidden, the
	/// old view fades out and RunEnd runs, and only then does subScene change and the new view run
	/// RunInit and fade in. The title counter is then updated and shown, and control returns after
	/// both the view and the right menu have finished appearing. Passing Max skips the fade-out and
	/// title steps; GetNowSubScene then returns null, which requests a change to HomeContent.
	/// </summary>
	private IEnumerator RunChangeSubScene(FriendListContent.SubScene nextSubScene)
	{
		_Log.W("FriendListContent.RunChangeSubScene() S " + this.subScene + "->" + nextSubScene);
		this.SetControl(false);
		this.ChangeRightMenuEffect(nextSubScene);
		if (nextSubScene != FriendListContent.SubScene.Max)
		{
			this.TitleAmountReqDisp(false);
		}
		MenuContentSubBase oldSub = this.GetNowSubScene();
		if (oldSub != null)
		{
			// When leaving for home the old view is not faded out; it only runs RunEnd.
			if (nextSubScene != FriendListContent.SubScene.Max)
			{
				oldSub.ReqDispOut();
				while (!oldSub.IsDispOutEnd())
				{
					yield return 0;
				}
			}
			yield return base.StartCoroutine(oldSub.RunEnd());
		}
		if (nextSubScene != FriendListContent.SubScene.Max)
		{
			while (!this.TitleAmountIsDispOutEnd())
			{
				yield return 0;
			}
		}
		this.subScene = nextSubScene;
		this.RenewActive();
		if (this.subScene != FriendListContent.SubScene.Max)
		{
			this.RightMenuReqDisp(true);
		}
		MenuContentSubBase newSub = this.GetNowSubScene();
		if (newSub != null)
		{
			yield return base.StartCoroutine(newSub.RunInit());
			// One frame passes between RunInit and ReqDispIn, so the view is set up for a frame
			// before it starts to appear.
			yield return 0;
			newSub.ReqDispIn();
		}
		else
		{
			ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
		}
		// For any value other than Max, GetNowSubScene returns a view, so newSub is not null
		// inside this block.
		if (this.subScene != FriendListContent.SubScene.Max)
		{
			// The number of records the new view holds. The two mail views pass it to the title
			// counter before its type is switched.
			int count = newSub.recordListOutside.Count;
			if (this.subScene == FriendListContent.SubScene.MailReceive)
			{
				this.titleAmount.SetMailReceiveNow(count);
			}
			else if (this.subScene == FriendListContent.SubScene.MailSend)
			{
				this.titleAmount.SetMailSendNow(count);
			}
			// Title type is looked up by the enum value; see menuTitleAmountTypeData for the
			// ordering rule.
			MenuTitleAmount.Type type = this.menuTitleAmountTypeData[(int)this.subScene];
			this.TitleAmountChange(type);
			this.TitleAmountReqDisp(true);
		}
		if (newSub != null)
		{
			while (!newSub.IsDispInEnd())
			{
				yield return 0;
			}
		}
		if (this.subScene != FriendListContent.SubScene.Max)
		{
			while (!this.RightMenuIsDispInEndAll())
			{
				yield return 0;
			}
		}
		yield return 0;
		this.RetControl();
		_Log.W("FriendListContent.RunChangeSubScene() E");
	}

	/// <summary>
	/// Maps subScene to its serialized sub-view. Max, or any value outside 0 to 9, gives null,
	/// which callers read as "no view".
	/// </summary>
	private MenuContentSubBase GetNowSubScene()
	{
		MenuContentSubBase result = null;
		if (this.subScene == FriendListContent.SubScene.List)
		{
			result = this.subFriendList;
		}
		else if (this.subScene == FriendListContent.SubScene.Receive)
		{
			result = this.subFriendReceive;
		}
		else if (this.subScene == FriendListContent.SubScene.HistoryIn)
		{
			result = this.subFriendHistoryIn;
		}
		else if (this.subScene == FriendListContent.SubScene.HistoryOut)
		{
			result = this.subFriendHistoryOut;
		}
		else if (this.subScene == FriendListContent.SubScene.ComingHistoryIn)
		{
			result = this.subFriendComingHistoryIn;
		}
		else if (this.subScene == FriendListContent.SubScene.ComingHistoryOut)
		{
			result = this.subFriendComingHistoryOut;
		}
		else if (this.subScene == FriendListContent.SubScene.Send)
		{
			result = this.subFriendSend;
		}
		else if (this.subScene == FriendListContent.SubScene.Search)
		{
			result = this.subFriendSearch;
		}
		else if (this.subScene == FriendListContent.SubScene.MailReceive)
		{
			result = this.subMailReceive;
		}
		else if (this.subScene == FriendListContent.SubScene.MailSend)
		{
			result = this.subMailSend;
		}
		return result;
	}

	/// <summary>
	/// Converts a sub-view to the row index of its top-level button and highlights that button.
	/// Both views of a pair share one button. For example, HistoryOut gives row 3 with coming
	/// history on, or row 2 without; both rows are "FriendHistory". Max matches nothing, so num
	/// stays -1 and the highlight is cleared.
	/// </summary>
	private void ChangeRightMenuEffect(FriendListContent.SubScene sub)
	{
		int num = -1;
		if (this.isEnableFriendComing)
		{
			if (sub == FriendListContent.SubScene.List)
			{
				num = 0;
			}
			else if (sub == FriendListContent.SubScene.ComingHistoryIn || sub == FriendListContent.SubScene.ComingHistoryOut)
			{
				num = 1;
			}
			else if (sub == FriendListContent.SubScene.Receive || sub == FriendListContent.SubScene.Send)
			{
				num = 2;
			}
			else if (sub == FriendListContent.SubScene.HistoryIn || sub == FriendListContent.SubScene.HistoryOut)
			{
				num = 3;
			}
			else if (sub == FriendListContent.SubScene.Search)
			{
				num = 4;
			}
			else if (sub == FriendListContent.SubScene.MailReceive || sub == FriendListContent.SubScene.MailSend)
			{
				num = 5;
			}
			if (num >= 0)
			{
				this.RightMenuSetSelectEffect(this.buttonData[num].baseName, 0, true);
			}
			else
			{
				this.RightMenuClearSelectEffect();
			}
		}
		else
		{
			if (sub == FriendListContent.SubScene.List)
			{
				num = 0;
			}
			else if (sub == FriendListContent.SubScene.Receive || sub == FriendListContent.SubScene.Send)
			{
				num = 1;
			}
			else if (sub == FriendListContent.SubScene.HistoryIn || sub == FriendListContent.SubScene.HistoryOut)
			{
				num = 2;
			}
			else if (sub == FriendListContent.SubScene.Search)
			{
				num = 3;
			}
			else if (sub == FriendListContent.SubScene.MailReceive || sub == FriendListContent.SubScene.MailSend)
			{
				num = 4;
			}
			if (num >= 0)
			{
				this.RightMenuSetSelectEffect(this.buttonData_disable_FriendComing[num].baseName, 0, true);
			}
			else
			{
				this.RightMenuClearSelectEffect();
			}
		}
	}

	/// <summary>
	/// Shows the number of pending invitations on the FriendRequest row and on both placements
	/// (groups 10 and 11) of its receive button. Nothing changes while friendData is null.
	/// </summary>
	internal void RenewRightMenuButtonBadge()
	{
		if (this.friendData != null)
		{
			int num = this.friendData.invited.Count;
			this.rightMenu.SetNoticeNum("FriendRequest", 0, num);
			this.rightMenu.SetNoticeNum("FriendRequestReceive", 10, num);
			this.rightMenu.SetNoticeNum("FriendRequestReceive", 11, num);
		}
	}

	/// <summary>
	/// Refreshes each MenuRecordFriend row in the current view's record list and skips rows without
	/// that component. It needs a current view, because GetNowSubScene returns null when subScene
	/// is Max.
	/// </summary>
	private void RenewRecordFriendAll()
	{
		List<GameObject> list = this.GetNowSubScene().recordListOutside.GetList();
		foreach (GameObject current in list)
		{
			MenuRecordFriend component = current.GetComponent<MenuRecordFriend>();
			if (component != null)
			{
				component.RenewDisp();
			}
		}
	}

	/// <summary>
	/// Checks the input, runs the first search page, closes both dialogs and, only when the input
	/// passed, switches to the Search view. The switch runs even when Search is already showing, so
	/// its list is rebuilt with the new results. When the input fails, the dialogs close and no
	/// request is sent.
	/// </summary>
	private IEnumerator RunFriendSearchFirst(string searchParam)
	{
		this.SetControl(false);
		bool inputOk = true;
		// A number-pad dialog needs text that parses as a long, so empty text also fails here.
		// Other keyboards only need non-empty text.
		if (this.searchDialog.GetKeyboardType() == UIInput.KeyboardType.NumberPad)
		{
			long parsed;
			if (!long.TryParse(searchParam, out parsed))
			{
				inputOk = false;
			}
		}
		else if (string.IsNullOrEmpty(searchParam))
		{
			inputOk = false;
		}
		_Log.W("searchParam:" + searchParam + " OK:" + inputOk);
		if (inputOk)
		{
			this.searchType = this.searchDialog.GetSearchType();
			this.searchParam = searchParam;
			// A new search starts from offset 0 and asks for MessageFriendSearch.GetCountMax
			// results.
			this.searchNextOffset = 0;
			yield return base.StartCoroutine(this.RunMessageFriendSearch(MessageFriendSearch.GetCountMax));
		}
		this.searchDialog.ReqDispOut();
		while (!this.searchDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		// The drum picker is asked to hide even when only the text dialog was shown, so this one
		// path serves both dialogs.
		this.drumPickerDialog.ReqDispOut();
		while (!this.drumPickerDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		if (inputOk)
		{
			yield return base.StartCoroutine(this.RunChangeSubScene(FriendListContent.SubScene.Search));
		}
		this.RetControl();
	}

	/// <summary>
	/// Requests one page from searchNextOffset with the stored type and parameter. Errors show the
	/// search error text and continue, without the default error handling; the callback copies the
	/// outcome into msgAfterAction. Only on Success is the list replaced by the received
	/// candidates. On failure the list stays empty, so the offset grows by 0.
	/// </summary>
	internal IEnumerator RunMessageFriendSearch(int searchCount)
	{
		this.SetControl(false);
		this.listSearchResult = new List<UserListData>();
		MessageFriendSearch msg = new MessageFriendSearch(this.searchNextOffset, searchCount, this.searchType, this.searchParam, null);
		msg.suppressDefaultError = true;
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		yield return base.StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, null, null, MenuUtility.GetText("C_MENU_FRIENDLIST_SEARCH_ERROR", new object[0]), new MenuMessage.DelegateRunMessage((MessageResultCodeUtility.AfterExpectAction afterAction) =>
		{
			msgAfterAction = afterAction;
		})));
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			this.listSearchResult = (msg.receiveData as MessageFriendSearch.MessageRecieveData).candidates;
		}
		this.searchNextOffset += this.listSearchResult.Count;
		this.RetControl();
	}

	/// <summary>
	/// Fetches point history from offset 0: 100 entries, or 50 for the HomeComimng action type. It
	/// reuses the search error text, and pointHistoryData stays empty unless the request succeeds.
	/// </summary>
	internal IEnumerator RunMessageFriendHistory(int historyType, PointHistoryType actionType)
	{
		this.SetControl(false);
		this.pointHistoryData = new List<PointHistoryData>();
		int count = 100;
		if (actionType == PointHistoryType.HomeComimng)
		{
			count = 50;
		}
		MessageUserGetPointHistories msg = new MessageUserGetPointHistories(0, count, historyType, actionType, null);
		msg.suppressDefaultError = true;
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		yield return base.StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, null, null, MenuUtility.GetText("C_MENU_FRIENDLIST_SEARCH_ERROR", new object[0]), new MenuMessage.DelegateRunMessage((MessageResultCodeUtility.AfterExpectAction afterAction) =>
		{
			msgAfterAction = afterAction;
		})));
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			this.pointHistoryData = (msg.receiveData as MessageUserGetPointHistories.MessageRecieveData).point_histories;
		}
		this.RetControl();
	}

	/// <summary>
	/// Switching to Max leaves this screen for HomeContent through RunChangeSubScene.
	/// </summary>
	internal IEnumerator OnRightMenuButtonBack()
	{
		yield return base.StartCoroutine(this.RunChangeSubScene(FriendListContent.SubScene.Max));
	}

	/// <summary>
	/// Does nothing when the list view is already showing, so tapping it again does not re-run its
	/// init and fade.
	/// </summary>
	internal IEnumerator OnRightMenuButtonFriendList()
	{
		if (this.subScene != FriendListContent.SubScene.List)
		{
			yield return base.StartCoroutine(this.RunChangeSubScene(FriendListContent.SubScene.List));
		}
	}

	/// <summary>
	/// Opens the request pop-out. The placement depends on how far the right menu is scrolled: past
	/// the threshold the alternate group 11 is used. The threshold is 135 when coming history adds
	/// an extra row above, or 10 without it; for example, with coming history on and panel Y at
	/// 150, group 11 is chosen.
	/// </summary>
	internal IEnumerator OnRightMenuButtonFriendRequest()
	{
		this.SetControl(false);
		this.subSceneSubMenuBak = this.subScene;
		this.RightMenuSetSelectEffect("FriendRequest", 0, true);
		int groupId = 10;
		float panelY = this.rightMenu.GetDraggablePanel().transform.localPosition.y;
		if (panelY > 135f && this.isEnableFriendComing)
		{
			groupId = 11;
		}
		else if (panelY > 10f && !this.isEnableFriendComing)
		{
			groupId = 11;
		}
		this.RightMenuReqDispSubMenuIn(groupId);
		while (!this.RightMenuIsDispInEndAll())
		{
			yield return 0;
		}
		this.RetControl();
	}

	/// <summary>
	/// Same placement rule as the request pop-out, using groups 40 and 41. The History row sits one
	/// row lower than the Request row, so the thresholds are higher: 275 with coming history, 135
	/// without.
	/// </summary>
	internal IEnumerator OnRightMenuButtonFriendHistory()
	{
		this.SetControl(false);
		this.subSceneSubMenuBak = this.subScene;
		this.RightMenuSetSelectEffect("FriendHistory", 0, true);
		int groupId = 40;
		float panelY = this.rightMenu.GetDraggablePanel().transform.localPosition.y;
		if (panelY > 275f && this.isEnableFriendComing)
		{
			groupId = 41;
		}
		else if (panelY > 135f && !this.isEnableFriendComing)
		{
			groupId = 41;
		}
		this.RightMenuReqDispSubMenuIn(groupId);
		while (!this.RightMenuIsDispInEndAll())
		{
			yield return 0;
		}
		this.RetControl();
	}

	/// <summary>
	/// This row exists only in the coming-history layout, so a single threshold of 10 chooses
	/// between groups 50 and 51.
	/// </summary>
	internal IEnumerator OnRightMenuButtonFriendComingHistory()
	{
		this.SetControl(false);
		this.subSceneSubMenuBak = this.subScene;
		this.RightMenuSetSelectEffect("FriendComingHistory", 0, true);
		int groupId = 50;
		if (this.rightMenu.GetDraggablePanel().transform.localPosition.y > 10f)
		{
			groupId = 51;
		}
		this.RightMenuReqDispSubMenuIn(groupId);
		while (!this.RightMenuIsDispInEndAll())
		{
			yield return 0;
		}
		this.RetControl();
	}

	/// <summary>
	/// The search and mail-log pop-outs each have a single placement, so no scroll check is needed.
	/// </summary>
	internal IEnumerator OnRightMenuButtonFriendSearch()
	{
		this.SetControl(false);
		this.subSceneSubMenuBak = this.subScene;
		this.RightMenuSetSelectEffect("FriendSearch", 0, true);
		this.RightMenuReqDispSubMenuIn(20);
		while (!this.RightMenuIsDispInEndAll())
		{
			yield return 0;
		}
		this.RetControl();
	}

	internal IEnumerator OnRightMenuButtonMailLog()
	{
		this.SetControl(false);
		this.subSceneSubMenuBak = this.subScene;
		this.RightMenuSetSelectEffect("MailLog", 0, true);
		this.RightMenuReqDispSubMenuIn(30);
		while (!this.RightMenuIsDispInEndAll())
		{
			yield return 0;
		}
		this.RetControl();
	}

	/// <summary>
	/// Runs when a pop-out is dismissed without a choice; it restores the highlight for the view
	/// saved when the pop-out opened, then hides the pop-out.
	/// </summary>
	internal IEnumerator OnRightMenuSubMenuMask()
	{
		_Log.W("FriendListContent.OnRightMenuSubMenuMask() S");
		this.SetControl(false);
		this.ChangeRightMenuEffect(this.subSceneSubMenuBak);
		this.RightMenuReqDispSubMenuOut();
		while (!this.RightMenuIsDispOutEndAll())
		{
			yield return 0;
		}
		this.RetControl();
		_Log.W("FriendListContent.OnRightMenuSubMenuMask() E");
	}

	/// <summary>
	/// Starts hiding the pop-out, switches view only when the choice differs from the current one,
	/// and then waits for the pop-out to finish hiding.
	/// </summary>
	private IEnumerator RunSubMenuChange(FriendListContent.SubScene next)
	{
		this.SetControl(false);
		this.RightMenuReqDispSubMenuOut();
		if (this.subScene != next)
		{
			yield return base.StartCoroutine(this.RunChangeSubScene(next));
		}
		while (!this.RightMenuIsDispOutEndAll())
		{
			yield return 0;
		}
		this.RetControl();
	}

	internal IEnumerator OnRightMenuButtonFriendRequestReceive()
	{
		return this.RunSubMenuChange(FriendListContent.SubScene.Receive);
	}

	internal IEnumerator OnRightMenuButtonFriendRequestSend()
	{
		return this.RunSubMenuChange(FriendListContent.SubScene.Send);
	}

	internal IEnumerator OnRightMenuButtonFriendHistoryIn()
	{
		return this.RunSubMenuChange(FriendListContent.SubScene.HistoryIn);
	}

	internal IEnumerator OnRightMenuButtonFriendHistoryOut()
	{
		return this.RunSubMenuChange(FriendListContent.SubScene.HistoryOut);
	}

	internal IEnumerator OnRightMenuButtonFriendComingHistoryIn()
	{
		return this.RunSubMenuChange(FriendListContent.SubScene.ComingHistoryIn);
	}

	internal IEnumerator OnRightMenuButtonFriendComingHistoryOut()
	{
		return this.RunSubMenuChange(FriendListContent.SubScene.ComingHistoryOut);
	}

	/// <summary>
	/// Hides the pop-out and shows the text search dialog set up for the given type, then waits for
	/// both animations. The search itself starts from the dialog's first button.
	/// </summary>
	private IEnumerator RunOpenSearchDialog(FriendSearchType type)
	{
		this.SetControl(false);
		this.RightMenuReqDispSubMenuOut();
		this.searchDialog.Init(base.gameObject, type);
		this.searchDialog.ReqDispIn();
		while (!this.searchDialog.IsDispInEnd())
		{
			yield return 0;
		}
		while (!this.RightMenuIsDispOutEndAll())
		{
			yield return 0;
		}
		this.RetControl();
	}

	internal IEnumerator OnRightMenuButtonFriendSearchName()
	{
		return this.RunOpenSearchDialog(FriendSearchType.Name);
	}

	internal IEnumerator OnRightMenuButtonFriendSearchId()
	{
		return this.RunOpenSearchDialog(FriendSearchType.IdentificationKey);
	}

	/// <summary>
	/// RunFriendSearchFirst reads the search type and keyboard type from searchDialog, so that
	/// dialog is initialised with Class here even though only the drum picker is shown.
	/// </summary>
	internal IEnumerator OnRightMenuButtonFriendSearchClass()
	{
		this.SetControl(false);
		this.RightMenuReqDispSubMenuOut();
		this.searchDialog.Init(base.gameObject, FriendSearchType.Class);
		this.drumPickerDialog.Init(base.gameObject, DrumPickerDialog.Type.SearchClass);
		this.drumPickerDialog.ReqDispIn();
		while (!this.drumPickerDialog.IsDispInEnd())
		{
			yield return 0;
		}
		while (!this.RightMenuIsDispOutEndAll())
		{
			yield return 0;
		}
		this.RetControl();
	}

	internal IEnumerator OnRightMenuButtonFriendSearchLv()
	{
		return this.RunOpenSearchDialog(FriendSearchType.Level);
	}

	internal IEnumerator OnRightMenuButtonMailLogReceive()
	{
		return this.RunSubMenuChange(FriendListContent.SubScene.MailReceive);
	}

	internal IEnumerator OnRightMenuButtonMailLogSend()
	{
		return this.RunSubMenuChange(FriendListContent.SubScene.MailSend);
	}

	/// <summary>
	/// First button of the text search dialog: runs the search with the dialog's current text.
	/// </summary>
	internal IEnumerator OnClickMenuSearchDialogButton1()
	{
		_Log.W("FriendListContent.OnClickMenuSearchDialogButton1() S");
		this.SetControl(false);
		yield return base.StartCoroutine(this.RunFriendSearchFirst(this.searchDialog.GetNowValue()));
		this.RetControl();
		_Log.W("FriendListContent.OnClickMenuSearchDialogButton1() E");
	}

	/// <summary>
	/// Second button of the text search dialog: closes it without searching.
	/// </summary>
	internal IEnumerator OnClickMenuSearchDialogButton2()
	{
		this.SetControl(false);
		this.searchDialog.ReqDispOut();
		while (!this.searchDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		this.RetControl();
	}

	internal IEnumerator OnClickDrumPickerDialogButton1()
	{
		_Log.W("FriendListContent.OnClickDrumPickerDialogButton1() S");
		this.SetControl(false);
		// Concatenating with an empty string turns the picker's value into the text that
		// RunFriendSearchFirst checks.
		yield return base.StartCoroutine(this.RunFriendSearchFirst(string.Empty + this.drumPickerDialog.GetNowValue()));
		this.RetControl();
		_Log.W("FriendListContent.OnClickDrumPickerDialogButton1() E");
	}

	internal IEnumerator OnClickDrumPickerDialogButton2()
	{
		this.SetControl(false);
		this.drumPickerDialog.ReqDispOut();
		while (!this.drumPickerDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		this.RetControl();
	}

	/// <summary>
	/// Hides the title counter, right menu and current view, then runs the base handler for the
	/// tapped record. After that it restores the title type saved before, shows the menus again,
	/// refreshes friend data and then fades the view back in, so the view shows the refreshed data.
	/// </summary>
	internal override IEnumerator OnClickMenuRecordFriend(MenuRecordFriend record)
	{
		_Log.W("FriendListContent.OnClickMenuRecordFriend() S");
		this.SetControl(false);
		MenuContentSubBase sub = this.GetNowSubScene();
		MenuTitleAmount.Type titleTypeBak = this.titleAmount.NowType;
		this.TitleAmountReqDisp(false);
		this.RightMenuReqDisp(false);
		if (sub != null)
		{
			sub.ReqDispOut();
			while (!sub.IsDispOutEnd())
			{
				yield return 0;
			}
		}
		yield return base.StartCoroutine(base.OnClickMenuRecordFriend(record));
		this.TitleAmountChange(titleTypeBak);
		this.TitleAmountReqDisp(true);
		this.RightMenuReqDisp(true);
		yield return base.StartCoroutine(this.RunFriendDataRenew());
		if (sub != null)
		{
			sub.ReqDispIn();
			while (!sub.IsDispInEnd())
			{
				yield return 0;
			}
		}
		this.RetControl();
		_Log.W("FriendListContent.OnClickMenuRecordFriend() E");
	}

	/// <summary>
	/// Shared path for friend actions on one record. The text keys are built from the base key; for
	/// example, "C_MENU_FRIENDLIST_PROPOSE" gives "C_MENU_FRIENDLIST_PROPOSE_CONFIRM", "_SUCCESS"
	/// and "_ERROR". After the message finishes, every record row in the current view is redrawn,
	/// one frame apart.
	/// </summary>
	private IEnumerator RunFriendRecordMessage(string logName, MenuRecordFriend record, System.Type messageType, string textKeyBase)
	{
		_Log.W("FriendListContent." + logName + "() S");
		this.SetControl(false);
		yield return base.StartCoroutine(this.RunMessageFriend(record, messageType, textKeyBase + "_CONFIRM", textKeyBase + "_SUCCESS", textKeyBase + "_ERROR", null));
		yield return 0;
		this.RenewRecordFriendAll();
		yield return 0;
		this.RetControl();
		_Log.W("FriendListContent." + logName + "() E");
	}

	internal IEnumerator OnClickMenuRecordFriendButtonRequest(MenuRecordFriend record)
	{
		return this.RunFriendRecordMessage("OnClickMenuRecordFriendButtonRequest", record, typeof(MessageFriendPropose), "C_MENU_FRIENDLIST_PROPOSE");
	}

	internal IEnumerator OnClickMenuRecordFriendButtonWithdraw(MenuRecordFriend record)
	{
		return this.RunFriendRecordMessage("OnClickMenuRecordFriendButtonWithdraw", record, typeof(MessageFriendWithdraw), "C_MENU_FRIENDLIST_WITHDRAW");
	}

	internal IEnumerator OnClickMenuRecordFriendButtonConfirm(MenuRecordFriend record)
	{
		return this.RunFriendRecordMessage("OnClickMenuRecordFriendButtonConfirm", record, typeof(MessageFriendAccept), "C_MENU_FRIENDLIST_ACCEPT");
	}

	internal IEnumerator OnClickMenuRecordFriendButtonReject(MenuRecordFriend record)
	{
		return this.RunFriendRecordMessage("OnClickMenuRecordFriendButtonReject", record, typeof(MessageFriendDecline), "C_MENU_FRIENDLIST_DECLINE");
	}

	/// <summary>
	/// The record rows are redrawn only when the like request reports Success; any other outcome
	/// leaves them as they are.
	/// </summary>
	internal IEnumerator OnClickMenuRecordFriendButtonLike(MenuRecordFriend record)
	{
		_Log.W("FriendListContent.OnClickMenuRecordFriendButtonLike() S");
		this.SetControl(false);
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		yield return base.StartCoroutine(this.RunLike(record, new MenuMessage.DelegateRunMessage((MessageResultCodeUtility.AfterExpectAction afterAction) =>
		{
			msgAfterAction = afterAction;
		})));
		yield return 0;
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			this.RenewRecordFriendAll();
			yield return 0;
		}
		this.RetControl();
		_Log.W("FriendListContent.OnClickMenuRecordFriendButtonLike() E");
	}

	/// <summary>
	/// Values 0 to 9 index menuTitleAmountTypeData and each match one serialized sub-view. Max
	/// stands for no view and, as a switch target, for leaving the screen.
	/// </summary>
	internal enum SubScene
	{
		List = 0,
		Receive = 1,
		HistoryIn = 2,
		HistoryOut = 3,
		ComingHistoryIn = 4,
		ComingHistoryOut = 5,
		Send = 6,
		Search = 7,
		MailReceive = 8,
		MailSend = 9,
		Max = 10
	}
}
