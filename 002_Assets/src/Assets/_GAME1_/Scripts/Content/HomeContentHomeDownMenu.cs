/*
 * Runs the home screen's bottom menu of icon buttons. It decides from home info, save data and
 * game constants which icons to show, and sets their badge numbers. It then lays the shown icons
 * out in one or two rows and slides the panel and icons in or out with iTween setting components.
 * Start must run first: it pairs each object's in and out tweens and creates the badges that
 * Redraw later writes to. OnMove calls Redraw, starts the panel and icon tweens and returns a
 * count, then EndMove settles each icon's active state; buttonEnable is the state Redraw writes
 * and OnMove, EndMove and UnlockIcon read.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class HomeContentHomeDownMenu : MonoBehaviour
{
	[SerializeField] private UISprite startBG;
	[SerializeField] private UISprite scaleBG;
	[SerializeField] private UISprite endBG;
	[SerializeField] private Transform buttonParent;
	[SerializeField] private GameObject menuBackground;
	[SerializeField] private GameObject menuBackground2;
	[SerializeField] private Transform transformLeftAnchor;
	[SerializeField] private Transform transformRightAnchor;
	[SerializeField] private GameObject rescuePopupNumParent;
	[SerializeField] private GameObject presentBoxPopupNumParent;
	[SerializeField] private GameObject friendInvitePopupNumParent;
	[SerializeField] private GameObject friendHistoryPopupNumParent;
	[SerializeField] private GameObject friendComingPopupNumParent;
	[SerializeField] private GameObject mailPopupNumParent;
	[SerializeField] private GameObject schedulePopupNumParent;
	[SerializeField] private GameObject raidMeetingPopupNumParent;
	/// <summary>
	/// Indexed by ButtonType, so inspector order must match the enum; Start reads every entry's
	/// transform, so no slot may be left empty.
	/// </summary>
	[SerializeField]
	private GameObject[] buttonList = new GameObject[(int)ButtonType.Max];
	/// <summary>
	/// Values double as indices into buttonList, buttonEnable and tweenButtonList, and Max is only
	/// the count; Redraw walks the indices from the highest down, so later members are placed
	/// first.
	/// </summary>
	internal enum ButtonType
	{
		Story,
		Decision,
		FriendHistory,
		FriendComing,
		Schedule,
		Raid,
		Mission,
		Quest,
		Event,
		ImportantQuest,
		ImportantEvent,
		FriendInvite,
		PresentBox,
		Mail,
		RaidMeeting,
		Sale,
		Max,
	}
	/// <summary>
	/// Pairs an in tween with an out tween of one kind; Start fills it from two components found on
	/// the same object.
	/// </summary>
	public class iTweenSettingInOut<T>
	{
		public T tweenIn;
		public T tweenOut;

		public iTweenSettingInOut() {}

		public iTweenSettingInOut(T tweenIn, T tweenOut)
		{
			this.tweenIn = tweenIn;
			this.tweenOut = tweenOut;
		}
	}
	/// <summary>
	/// Same pair plus a move tween, used per icon: the scale tweens show or hide it, and the move
	/// tween repositions it when the layout changes.
	/// </summary>
	public class iTweenSettingInOutMove<T>
	{
		public T tweenIn;
		public T tweenOut;
		public iTweenSettingMove tweenMove;

		public iTweenSettingInOutMove() {}

		public iTweenSettingInOutMove(T tweenIn, T tweenOut, iTweenSettingMove tweenMove)
		{
			this.tweenIn = tweenIn;
			this.tweenOut = tweenOut;
			this.tweenMove = tweenMove;
		}
	}
	/// <summary>
	/// Panel slide tweens; keeps its null members if Start does not find exactly two move
	/// components.
	/// </summary>
	private iTweenSettingInOut<iTweenSettingMove> buttonPanelTween = new iTweenSettingInOut<iTweenSettingMove>();
	/// <summary>
	/// Keyed by ButtonType index; only icons that carried exactly two scale components at Start get
	/// an entry.
	/// </summary>
	private Dictionary<int, iTweenSettingInOutMove<iTweenSettingScale>> tweenButtonList = new Dictionary<int, iTweenSettingInOutMove<iTweenSettingScale>>();
	/// <summary>
	/// True for each icon the latest Redraw chose to show; all false until the first Redraw.
	/// </summary>
	private bool[] buttonEnable = new bool[(int)ButtonType.Max];
	/// <summary>
	/// Set by the first OnMove(true); until then OnMove starts no tweens at all.
	/// </summary>
	private bool alreadyDispIn = false;
	/// <summary>
	/// Badge cap for the present, invite, mail, schedule and raid meeting counts, e.g. 1500 is
	/// shown as 999.
	/// </summary>
	private readonly int maxNum = 999;
	/// <summary>
	/// Lower cap for the footprint and arriving-friend counts, e.g. 150 is shown as 100.
	/// </summary>
	private readonly int maxHistoryNum = 100;


	/// <summary>
	/// For the count overrides, any value other than -1 replaces the real count; for the raid,
	/// limited quest, event and mission toggles, 0 or more forces the icon on, -2 or less forces it
	/// off, and -1 keeps the real state.
	/// </summary>
	[SerializeField] private int debugPresentBoxNum = -1;
	[SerializeField] private int debugFriendInviteNum = -1;
	[SerializeField] private int debugMailNum = -1;
	[SerializeField] private int debugRaid = -1;
	[SerializeField] private int debugLimitedQuest = -1;
	[SerializeField] private int debugLimitedEvent =-1;
	[SerializeField] private int debugLimitedMission = -1;
	[SerializeField] private int debugImportantEvent = -1;
	[SerializeField] private int debugImportantQuest = -1;
	[SerializeField] private int debugFriendHistoryNum = -1;
	[SerializeField] private int debugFriendComingNum = -1;
	[SerializeField] private int debugScheduleNum = -1;
	[SerializeField] private int debugRaidMeetingNum = -1;
	/// <summary>
	/// Badge objects, created once in Start under their parent objects and rewritten on each
	/// Redraw.
	/// </summary>
	private MenuBadge rescuePopupNum;
	private MenuBadge presentBoxPopupNum;
	private MenuBadge friendInvitePopupNum;
	private MenuBadge friendHistoryPopupNum;
	private MenuBadge friendComingPopupNum;
	private MenuBadge mailPopupNum;
	private MenuBadge schedulePopupNum;
	private MenuBadge raidMeetingPopupNum;

	/// <summary>
	/// Must run before OnMove or Redraw, which use the tween pairs and badges built here.
	/// </summary>
	internal void Start()
	{
		// The two move components are told apart by key: the one keyed "MoveIn" becomes the in
		// tween, and the other becomes the out tween whatever its key.
		iTweenSettingMove[] moveArray = GetComponents<iTweenSettingMove>();
		if (moveArray != null && moveArray.Length == 2)
		{
			iTweenSettingInOut<iTweenSettingMove> moveInOut;
			if (moveArray[0].key == "MoveIn")
			{
				moveInOut = new iTweenSettingInOut<iTweenSettingMove>()
				{
					tweenIn = moveArray[0],
					tweenOut = moveArray[1],
				};
			}
			else
			{
				moveInOut = new iTweenSettingInOut<iTweenSettingMove>()
				{
					tweenIn = moveArray[1],
					tweenOut = moveArray[0],
				};
			}
			this.buttonPanelTween = moveInOut;
		}
		else
		{
			// With any other component count only the error is logged and the panel pair keeps its
			// empty default.
			Debug.LogError(this);
		}

		for (int i = 0; i < buttonList.Length; ++i)
		{
			Transform cTransform = buttonList[i].transform;
			iTweenSettingScale[] scaleArray = cTransform.GetComponents<iTweenSettingScale>();

			if (scaleArray != null && scaleArray.Length == 2)
			{
				iTweenSettingInOutMove<iTweenSettingScale> scaleInOutMove;
				// Same rule for the icon scales: the one keyed "ScaleIn" is the in tween, and the
				// other is the out tween.
				if (scaleArray[0].key == "ScaleIn")
				{
					scaleInOutMove = new iTweenSettingInOutMove<iTweenSettingScale>()
					{
						tweenIn = scaleArray[0],
						tweenOut = scaleArray[1],
						tweenMove = cTransform.GetComponent<iTweenSettingMove>(),
					};
				}
				else
				{
					scaleInOutMove = new iTweenSettingInOutMove<iTweenSettingScale>()
					{
						tweenIn = scaleArray[1],
						tweenOut = scaleArray[0],
						tweenMove = cTransform.GetComponent<iTweenSettingMove>(),
					};
				}
				tweenButtonList.Add(i, scaleInOutMove);
				// Starts each icon at its out scale, so the first scale-in tween grows it from
				// there.
				cTransform.transform.localScale = scaleInOutMove.tweenOut.scale;
			}
			else
			{
				// An icon without exactly two scale components is only logged and gets no
				// dictionary entry.
				Debug.LogError(cTransform);
			}
		}
		for (int i = 0; i < buttonEnable.Length; ++i)
		{
			buttonEnable[i] = false;
		}

		// The null checks keep a second Start call from creating the badges again.
		if (rescuePopupNum == null)
		{
			rescuePopupNum = MenuBadge.Create(rescuePopupNumParent, 3, 51);
		}

		if (presentBoxPopupNum == null)
		{
			presentBoxPopupNum = MenuBadge.Create(presentBoxPopupNumParent, 3, 51);
		}

		if (friendInvitePopupNum == null)
		{
			friendInvitePopupNum = MenuBadge.Create(friendInvitePopupNumParent, 3, 51);
		}

		if (friendHistoryPopupNum == null)
		{
			friendHistoryPopupNum = MenuBadge.Create(friendHistoryPopupNumParent, 3, 51);
		}

		if (friendComingPopupNum == null)
		{
			friendComingPopupNum = MenuBadge.Create(friendComingPopupNumParent, 3, 51);
		}

		if (mailPopupNum == null)
		{
			mailPopupNum = MenuBadge.Create(mailPopupNumParent, 3, 51);
		}

		if (schedulePopupNum == null)
		{
			schedulePopupNum = MenuBadge.Create(schedulePopupNumParent, 3, 51);
		}

		if (raidMeetingPopupNum == null)
		{
			raidMeetingPopupNum = MenuBadge.Create(raidMeetingPopupNumParent, 3, 51);
		}
	}

	internal void Update()
	{
		
	}

	/// <summary>
	/// Starts the show (dispIn true) or hide animation for the panel and icons. It returns 1 plus
	/// the number of shown icons, e.g. 3 when two icons are shown.
	/// </summary>
	internal int OnMove(bool dispIn)
	{
		if (dispIn)
		{
			// Redraw(false) chooses and places the icons without starting their scale tweens, and
			// lower-row icons snap into place, so the tweens below are the ones that animate the
			// show.
			Redraw(false);
			alreadyDispIn = true;
		}

		int num = 1;

		// Before the first show, a hide call starts nothing and still returns 1.
		if (alreadyDispIn)
		{
			buttonPanelTween.tweenIn.gameObject.SetActive(true);

			if (dispIn)
			{
				// Puts the panel at its out position first, so the in tween always slides from the
				// same place.
				buttonPanelTween.tweenIn.transform.localPosition = buttonPanelTween.tweenOut.pos;
				buttonPanelTween.tweenIn.StartITween();
			}
			else
			{
				buttonPanelTween.tweenOut.StartITween();
			}
			foreach (KeyValuePair<int, iTweenSettingInOutMove<iTweenSettingScale>> keyValue in tweenButtonList)
			{
				if (buttonEnable[keyValue.Key])
				{
					++num;
					keyValue.Value.tweenIn.gameObject.SetActive(true);

					if (dispIn)
					{
						// Likewise resets the icon to its out scale before growing it.
						keyValue.Value.tweenIn.transform.localScale = keyValue.Value.tweenOut.scale;
						keyValue.Value.tweenIn.StartITween();
					}
					else
					{
						keyValue.Value.tweenOut.StartITween();
					}
				}
				else
				{
					// Icons not shown are shrunk and deactivated at once, not animated, and are
					// not counted.
					keyValue.Value.tweenIn.transform.localScale = keyValue.Value.tweenOut.scale;
					keyValue.Value.tweenIn.gameObject.SetActive(false);
				}
			}
		}

		return num;
	}

	/// <summary>
	/// For the button matching obj, a show leaves it active only if Redraw enabled it, and a hide
	/// always deactivates it; an obj not in buttonList is ignored.
	/// </summary>
	internal void EndMove(bool dispIn, GameObject obj)
	{
		for (int i = 0; i < buttonList.Length; ++i)
		{
			if (buttonList[i] == obj)
			{
				if (dispIn)
				{
					obj.SetActive(buttonEnable[i]);
				}
				else
				{
					obj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds buttonEnable from current data, updates the badge numbers, scales icons in or out
	/// (animated only when dispIn), then lays out the shown icons. Returns without changing
	/// anything if the home info or its decision results are missing.
	/// </summary>
	internal void Redraw(bool dispIn)
	{
		HomeInfoData data = GameManager.HomeInfoData.Value;
		if (data == null || data.decision_results == null) { return; }
		HomeContent homeContent = ContentManager.NowContent as HomeContent;
		// Any tutorial state other than -1 hides every icon except the present box and sale icons,
		// which skip this check.
		bool isTutorial = GameManager.GetTutorialState(TutorialType.Basic) != -1;
		GameObject buttonobj;
		//配置順管理
		bool[] before = (bool[])buttonEnable.Clone();

		// The old flags were copied into before just above; icons that were already shown later
		// slide to their new place, while newly shown ones are set there directly.
		for (int i = buttonList.Length - 1; i >= 0; --i)
		{
			buttonEnable[i] = false;
		}

		//レイド
		bool isRaid = data.IsConditionRaidStateValid(RequirementRaidState.DuringCombat);

		// Debug toggle: 0 or more forces on, -2 or less forces off, and -1 keeps the real state.
		if (this.debugRaid >= 0)
		{
			isRaid = true;
		}
		else if (this.debugRaid <= -2)
		{
			isRaid = false;
		}
		
		if (isRaid && !isTutorial)
		{
			buttonobj = buttonList[(int)ButtonType.Raid];
			buttonEnable[(int)ButtonType.Raid] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.Raid];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//プレゼントボックス
		if (Database<GameConstantDatabase, GameConstantData>.Get("MAX_INVENTORY_NUM").IntValue < data.delivery_cnt)
		{
			presentBoxPopupNum.Value = Database<GameConstantDatabase, GameConstantData>.Get("MAX_INVENTORY_NUM").IntValue;
		}
		else
		{
			presentBoxPopupNum.Value = data.delivery_cnt;
		}

		// The count is already clamped to the MAX_INVENTORY_NUM constant; a debug override
		// replaces it, and the result is then capped at maxNum.
		if (this.debugPresentBoxNum != -1)
		{
			presentBoxPopupNum.Value = this.debugPresentBoxNum;
		}

		if (presentBoxPopupNum.Value > 0)
		{
			buttonobj = buttonList[(int)ButtonType.PresentBox];

			if (presentBoxPopupNum.Value > maxNum)
			{
				presentBoxPopupNum.Value = maxNum;
			}

			buttonEnable[(int)ButtonType.PresentBox] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.PresentBox];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//フレンド申請
		friendInvitePopupNum.Value = data.friend_request_cnt;

		if (this.debugFriendInviteNum != -1)
		{
			friendInvitePopupNum.Value = this.debugFriendInviteNum;
		}

		if (friendInvitePopupNum.Value > 0 && !isTutorial)
		{
			buttonobj = buttonList[(int)ButtonType.FriendInvite];

			if (friendInvitePopupNum.Value > maxNum)
			{
				friendInvitePopupNum.Value = maxNum;
			}

			buttonEnable[(int)ButtonType.FriendInvite] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.FriendInvite];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//足跡
		friendHistoryPopupNum.Value = data.new_point_history_count;
		SaveData saveData = SaveDataManager.CurrentData;
		bool friendArriving = saveData.friendArriving;
		if (this.debugFriendHistoryNum != -1)
		{
			friendHistoryPopupNum.Value = this.debugFriendHistoryNum;
		}

		// The footprint icon also needs the saved friendArriving flag to be true.
		if (friendHistoryPopupNum.Value > 0 && !isTutorial && friendArriving)
		{
			buttonobj = buttonList[(int)ButtonType.FriendHistory];

			if (friendHistoryPopupNum.Value > maxHistoryNum)
			{
				friendHistoryPopupNum.Value = maxHistoryNum;
			}

			buttonEnable[(int)ButtonType.FriendHistory] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.FriendHistory];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//出勤
		if (homeContent != null && homeContent.IsWaitingVisitor)
		{
			// Arriving-friend count is the number of waiting visitors; it is 0 when the current
			// content is not the home content or no one is waiting.
			friendComingPopupNum.Value = homeContent.waiting_visitors.Count;
		}
		else
		{
			friendComingPopupNum.Value = 0;
		}

		if (this.debugFriendComingNum != -1)
		{
			friendComingPopupNum.Value = this.debugFriendComingNum;
		}

		if (friendComingPopupNum.Value > 0 && !isTutorial)
		{
			buttonobj = buttonList[(int)ButtonType.FriendComing];

			if (friendComingPopupNum.Value > maxHistoryNum)
			{
				friendComingPopupNum.Value = maxHistoryNum;
			}

			buttonEnable[(int)ButtonType.FriendComing] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.FriendComing];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//メール
		mailPopupNum.Value = data.mail_cnt;

		if (this.debugMailNum != -1)
		{
			mailPopupNum.Value = this.debugMailNum;
		}

		if (mailPopupNum.Value > 0 && !isTutorial)
		{
			buttonobj = buttonList[(int)ButtonType.Mail];

			if (mailPopupNum.Value > maxNum)
			{
				mailPopupNum.Value = maxNum;
			}

			buttonEnable[(int)ButtonType.Mail] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.Mail];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//クエスト限定
		bool isLimitedQuest = HomeIconDatabase.IsInTimeLimitedData(HomeIconCategory.Quest);

		if (this.debugLimitedQuest >= 0)
		{
			isLimitedQuest = true;
		}
		else if (this.debugLimitedQuest <= -2)
		{
			isLimitedQuest = false;
		}
		
		if (isLimitedQuest && !isTutorial)
		{
			buttonobj = buttonList[(int)ButtonType.Quest];
			buttonEnable[(int)ButtonType.Quest] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.Quest];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//ミッション限定
		bool isLimitedMission = IsInTimeMissionEventAreaData();

		if (this.debugLimitedMission >= 0)
		{
			isLimitedMission = true;
		}
		else if (this.debugLimitedMission <= -2)
		{
			isLimitedMission = false;
		}
		
		if (isLimitedMission && !isTutorial)
		{
			buttonobj = buttonList[(int)ButtonType.Mission];
			buttonEnable[(int)ButtonType.Mission] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.Mission];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//スケジュール
		schedulePopupNum.Value = 0;
		// Counts schedule entries whose id is not in the saved list of viewed ids.
		List<MaintenanceInfoData> infoList = GameManager.HomeInfoData.Value.GetEnableScheduleInfoList();
		List<int> readAlreadyList = new List<int>(SaveDataManager.CurrentData.infomationViewFlag);
		foreach (MaintenanceInfoData data2 in infoList)
		{
			if (data2.IsScheduleInfo)
			{
				// Find returns 0 when no id matches, so a nonzero result means the entry was
				// already viewed and is skipped.
				int List = readAlreadyList.Find(r => r == data2.id);

				if (List != 0)
				{
					continue;
				}

				++schedulePopupNum.Value;
			}
		}

		if (this.debugScheduleNum != -1)
		{
			schedulePopupNum.Value = this.debugScheduleNum;
		}

		if (schedulePopupNum.Value > 0 && !isTutorial)
		{
			buttonobj = buttonList[(int)ButtonType.Schedule];

			// With exactly one unread entry the number badge is hidden and only the icon shows; 2
			// to 999 show the number, and more shows 999.
			if (schedulePopupNum.Value > maxNum)
			{
				schedulePopupNum.Value = maxNum;
				schedulePopupNumParent.gameObject.SetActive(true);
			}
			else
			{
				if (schedulePopupNum.Value <= 1)
				{
					schedulePopupNumParent.gameObject.SetActive(false);
				}
				else
				{
					schedulePopupNumParent.gameObject.SetActive(true);
				}
			}

			buttonEnable[(int)ButtonType.Schedule] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.Schedule];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//イベント限定
		bool isLimitedEvent = HomeIconDatabase.IsInTimeLimitedData(HomeIconCategory.Event);

		if (this.debugLimitedEvent >= 0)
		{
			isLimitedEvent = true;
		}
		else if (this.debugLimitedEvent <= -2)
		{
			isLimitedEvent = false;
		}
		
		if (isLimitedEvent && !isTutorial)
		{
			buttonobj = buttonList[(int)ButtonType.Event];
			buttonEnable[(int)ButtonType.Event] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.Event];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//募集掲示板-RaidMeeting
		raidMeetingPopupNum.Value = data.team_board_message_cnt;
		if (this.debugRaidMeetingNum != -1)
		{
			raidMeetingPopupNum.Value = this.debugRaidMeetingNum;
		}
		// The raid meeting icon also needs the RAIDMEETING_DOWNMENU_DISPLAY constant to be
		// nonzero; its badge follows the same hide-at-one rule as the schedule badge.
		bool isEnabled = (Database<GameConstantDatabase, GameConstantData>.Get("RAIDMEETING_DOWNMENU_DISPLAY").IntValue != 0);
		if (raidMeetingPopupNum.Value > 0 && isEnabled ==true && !isTutorial)
		{
			buttonobj = buttonList[(int)ButtonType.RaidMeeting];

			if (raidMeetingPopupNum.Value > maxNum)
			{
				raidMeetingPopupNum.Value = maxNum;
				raidMeetingPopupNumParent.gameObject.SetActive(true);
			}
			else
			{
				if (raidMeetingPopupNum.Value <= 1)
				{
					raidMeetingPopupNumParent.gameObject.SetActive(false);
				}
				else
				{
					raidMeetingPopupNumParent.gameObject.SetActive(true);
				}
			}

			buttonEnable[(int)ButtonType.RaidMeeting] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.RaidMeeting];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//販売中
		int saleItemCount = 0;
		HomeContent homecontent = ContentManager.NowContent as HomeContent;
		if (homecontent != null)
		{
			saleItemCount = homecontent.shopSaleItemCount;
		}
		// Shown while the shop has sale items and the save data says the sale icon has not been
		// touched today.
		if ( saleItemCount > 0 && homeContent != null && !homeContent.getSaveDataSaleIconTouchToday())
		{
			buttonobj = buttonList[(int)ButtonType.Sale];
			buttonEnable[(int)ButtonType.Sale] = true;
			ScaleInIcon(dispIn, buttonobj);
		}
		else
		{
			buttonobj = buttonList[(int)ButtonType.Sale];
			ScaleOutIcon(dispIn, buttonobj);
		}

		//配置順管理
		float bgpoint = -250;
		float itempoint;
		int bgcount = 0;
		Vector3 buttonPosition;
		float maxposition = 0;
		int upperbuttoncount = 0;

		//配置上限
		float point = -(this.transformLeftAnchor.localPosition.x - this.transformRightAnchor.localPosition.x) - 220;
		// Free row width is the right anchor's x minus the left anchor's x, less 220, cut into
		// 120-unit slots; e.g. anchors at -600 and 600 give 980, or 8 slots.
		int maxbuttoncount = (int)Mathf.Floor(point / 120);

		//管理
		int totalButtoncount = 0;
		for (int i = buttonList.Length - 1; i >= 0; --i)
		{
			if (buttonEnable[i])
			{
				++totalButtoncount;
			}
		}
		int remainder = maxbuttoncount - totalButtoncount;
		// is1F means more icons than one row holds; is2F means more than two rows hold. first
		// counts the lower row and third the upper row.
		bool is1F = remainder < 0;
		remainder = (maxbuttoncount * 2) - totalButtoncount;
		bool is2F = remainder < 0;
		//標準配置数
		int first = totalButtoncount;
		//最上段配置数
		int third = 0;
		//1F時設定
		if (is1F)
		{
			// Example: 10 icons with 8 slots put 8 in the lower row and 2 in the upper row.
			first = maxbuttoncount;
			third = totalButtoncount - maxbuttoncount;
		}
		//3F設定時
		if (is2F)
		{
			// Past two rows the upper row is held to one row's worth and the extra count is only
			// logged; e.g. 18 icons with 8 slots log 2.
			third = maxbuttoncount;
			remainder = totalButtoncount - (maxbuttoncount * 2);
			Debug.LogWarning("3F count = " + remainder);
		}
		//配置
		for (int i = buttonList.Length - 1; i >= 0; --i)
		{
			//アイコンサイズ取得
			if (i == (int)ButtonType.Decision)
			{
				// Story and Decision icons take 130 units of the row, all others 120.
				itempoint = 130;
			}
			else if (i == (int)ButtonType.Story)
			{
				itempoint = 130;
			}
			else
			{
				itempoint = 120;
			}

			//表示してるボタンならば位置調整を行う
			if (buttonEnable[i])
			{
				buttonPosition = buttonList[i].transform.localPosition;
				if (i == (int)ButtonType.Story)
				{
					if (!is1F)
					{
						buttonPosition.x = this.transformLeftAnchor.localPosition.x - this.transformRightAnchor.localPosition.x + 90;
						buttonPosition.y = 75;
						--first;
					}
					else
					{
						buttonPosition.x = maxposition;
						buttonPosition.y = 220;
						--third;
					}
					buttonList[i].transform.localPosition = buttonPosition;

				}
				else
				{
					++upperbuttoncount;
					// Counting from the highest index, the first (total minus slots) shown icons
					// go to the upper row, and the rest fill the lower row leftwards from x -250.
					if (upperbuttoncount <= totalButtoncount - maxbuttoncount)
					{
						SetIconUpper(i, upperbuttoncount);
					}
					else
					{
						buttonPosition = buttonList[i].transform.localPosition;
						if (i == (int)ButtonType.Decision)
						{
							// Lower row height is 75 for Decision and 67 for the rest, and each
							// placed icon moves the next slot left by its width.
							buttonPosition.x = bgpoint - 10;
							buttonPosition.y = 75;
						}
						else
						{
							buttonPosition.x = bgpoint;
							buttonPosition.y = 67;
						}

						//移動
						if (before[i] && dispIn)
						{
							// An icon shown before and now animating tweens to the slot; one
							// moving right waits a 0.5 delay, and one moving left starts at once.
							tweenButtonList[i].tweenMove.pos = buttonPosition;
							if (buttonList[i].transform.localPosition.x < buttonPosition.x)
							{
								tweenButtonList[i].tweenMove.delay = 0.5f;
							}
							else
							{
								tweenButtonList[i].tweenMove.delay = 0f;
							}
							tweenButtonList[i].tweenMove.StartITween();
						}
						else
						{
							// New icons, or any icon when not animating, jump straight to the
							// slot.
							buttonList[i].transform.localPosition = buttonPosition;
						}

						++bgcount;
						maxposition = buttonPosition.x;
						bgpoint -= itempoint;
					}
				}
			}
		}

		// Each background is positioned from its row's icon count.
		SetBGPos(this.menuBackground, first);
		SetBGPos(this.menuBackground2, third);
	}

	/// <summary>
	/// Tweens an icon into the upper row with no delay. point is its 1-based place counted from the
	/// right: point 3 gives x -250 - 240 = -490 at y 190, while index 0 instead goes to y 220, 90
	/// right of the right anchor.
	/// </summary>
	private void SetIconUpper(int buttontype, int point)
	{
		float bgpoint = -250;

		Vector3 pos = buttonList[buttontype].transform.localPosition;
		//first
		if (buttontype != 0)
		{
			pos.y = 190;
			pos.x = bgpoint + -120 * (point - 1);
		}
		else
		{
			pos.y = 220;
			pos.x = this.transformRightAnchor.localPosition.x + 90;
		}
		tweenButtonList[buttontype].tweenMove.pos = pos;
		tweenButtonList[buttontype].tweenMove.delay = 0;
		tweenButtonList[buttontype].tweenMove.StartITween();
	}

	/// <summary>
	/// Tweens an icon back down to the lower row height after a 0.5 delay; an icon already below y
	/// 100 is left alone.
	/// </summary>
	private void SetIconLower(int buttontype)
	{
		Vector3 pos = buttonList[buttontype].transform.localPosition;

		if (pos.y < 100)
		{
			return;
		}

		if (buttontype == (int)ButtonType.Decision)
		{
			pos.y = 75;
		}
		else
		{
			pos.y = 67;
		}

		tweenButtonList[buttontype].tweenMove.pos = pos;
		tweenButtonList[buttontype].tweenMove.delay = 0.5f;
		tweenButtonList[buttontype].tweenMove.StartITween();
	}

	/// <summary>
	/// Shifts a background left 120 per icon from 690, so 8 icons put it at -270; with 0 icons it
	/// goes to 950.
	/// </summary>
	private void SetBGPos(GameObject BG, int point)
	{
		float bgsize = 690;
		Vector3 buttonPosition3 =  BG.transform.localPosition;
		buttonPosition3.x = bgsize + -120 * (float)(point);
		if (point == 0)
		{
			buttonPosition3.x = 950;
		}
		BG.transform.localPosition = buttonPosition3;
	}

	/// <summary>
	/// 全アイコン灰色化
	/// </summary>
	internal void DisableIconAll()
	{
		// Turns off every icon's collider and grays every sprite under it; each button needs a
		// BoxCollider.
		for (int i = 0; i < buttonList.Length; ++i)
		{
			GameObject obj = buttonList[i];
			obj.GetComponent<BoxCollider>().enabled = false;
			UISprite[] spriteArray = obj.transform.GetComponentsInChildren<UISprite>();
			foreach (UISprite sprite in spriteArray)
			{
				sprite.color = Color.gray;
			}
		}
	}

	/// <summary>
	/// 全アイコン復活
	/// </summary>
	internal void EnableIconAll()
	{
		// Restores colliders and white sprites on all icons, including ones Redraw has hidden.
		for (int i = 0; i < buttonList.Length; ++i)
		{
			GameObject obj = buttonList[i];
			obj.GetComponent<BoxCollider>().enabled = true;
			UISprite[] spriteArray = obj.transform.GetComponentsInChildren<UISprite>();
			foreach (UISprite sprite in spriteArray)
			{
				sprite.color = Color.white;
			}
		}
	}

	/// <summary>
	/// 全アイコンロック
	/// </summary>
	internal void LockIconAll()
	{
		// Colliders only; sprite colors stay as they are.
		for (int i = 0; i < buttonList.Length; ++i)
		{
			GameObject obj = buttonList[i];
			obj.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// オブジェクトのアイコンアンロック
	/// </summary>
	internal bool UnlockIcon(GameObject obj)
	{
		// Sets the collider to whether Redraw shows the icon; returns false when obj is not one of
		// the menu buttons.
		for (int i = 0; i < buttonList.Length; ++i)
		{
			if (obj == buttonList[i])
			{
				obj.GetComponent<BoxCollider>().enabled = buttonEnable[i];
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// アイコン参照を取得
	/// </summary>
	internal GameObject GetIconObject(int i)
	{
		// i is a ButtonType index, with no range check.
		return buttonList[i];
	}

	/// <summary>
	/// 指定
	/// </summary>
	internal void LightIcon(int i)
	{
		// Grays and locks every icon, then re-enables and whitens icon i alone.
		DisableIconAll();
		GameObject obj = buttonList[i];
		obj.GetComponent<BoxCollider>().enabled = true;
		UISprite[] spriteArray = obj.transform.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in spriteArray)
		{
			sprite.color = Color.white;
		}
	}

	/// <summary>
	/// 拡大してInoutか否かで分岐
	/// </summary>
	private void ScaleInIcon(bool dispIn, GameObject obj)
	{
		// An icon already active only has its color component reset and is not rescaled again.
		// When dispIn is false a newly shown icon is activated at its current scale with no tween.
		if (obj.activeSelf)
		{
			obj.GetComponent<UIButtonColorEx>().Init();
			return;
		}
		obj.SetActive(true);
		obj.GetComponent<UIButtonColorEx>().Init();
		if (dispIn)
		{
			for (int i = 0; i < buttonList.Length; ++i)
			{
				if (obj == buttonList[i])
				{
					tweenButtonList[i].tweenIn.transform.localScale = tweenButtonList[i].tweenOut.scale;
					tweenButtonList[i].tweenIn.StartITween();
					tweenButtonList[i].tweenIn.gameObject.GetComponent<Collider>().enabled = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// 縮小してInoutか否かで分岐
	/// </summary>
	private void ScaleOutIcon(bool dispIn, GameObject obj)
	{
		// Inactive icons and any call with dispIn false leave the object unchanged. With dispIn,
		// it starts the shrink tween and disables the collider, but the object stays active.
		if (!obj.activeSelf)
		{
			return;
		}
		if (dispIn)
		{
			obj.SetActive(true);
			for (int i = 0; i < buttonList.Length; ++i)
			{
				if (obj == buttonList[i])
				{
					tweenButtonList[i].tweenOut.StartITween();
					tweenButtonList[i].tweenIn.gameObject.GetComponent<Collider>().enabled = false;
					break;
				}
			}
		}
	}
	/// <summary>
	/// True when any Event-category mission area has one of its three start/end windows around the
	/// server time. Windows are half-open, so a time equal to the end falls outside, and a window
	/// missing either bound is skipped.
	/// </summary>
	internal bool IsInTimeMissionEventAreaData()
	{
		bool islimited = false;
		foreach (MissionAreaData data in Database<MissionAreaDatabase, MissionAreaData>.AllDataToArray)
		{
			if (data.category_id == MissionAreaCategory.Event)
			{
				DateTime now = GameManager.ServerTime;
				if (data.startAt1.HasValue && data.endAt1.HasValue)
				{
					if (data.startAt1 <= now && now < data.endAt1)
					{
						islimited = true;
						break;
					}
				}
				if (data.startAt2.HasValue && data.endAt2.HasValue)
				{
					if (data.startAt2 <= now && now < data.endAt2)
					{
						islimited = true;
						break;
					}
				}
				if (data.startAt3.HasValue && data.endAt3.HasValue)
				{
					if (data.startAt3 <= now && now < data.endAt3)
					{
						islimited = true;
						break;
					}
				}
			}
		}
		return islimited;
	}
}
