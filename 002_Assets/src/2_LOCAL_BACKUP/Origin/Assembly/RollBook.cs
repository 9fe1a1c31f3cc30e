/*
 * Shows a login bonus or campaign bonus calendar as a grid of ten day panels in two rows of five,
 * and opens a detail window that lists the rewards of a chosen day. Create loads and instantiates
 * the prefab. The caller then sets menu, mode and depth and runs RunInit, which builds the panels,
 * fetches the receipt history from the server, creates the RollBookDetail as a sibling, stamps the
 * panels through drawItems and shows the matching group. Tapping a panel calls
 * OnClickShareItemButton, which fills the detail from delivered items, then history, then master
 * data. RunEnd tweens the window out, fires closeButtonCallBack and destroys the detail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
internal class RollBook : MonoBehaviour, IMenuDisp
{
	internal static readonly string PREFAB_NAME = "Menu/Common/RollBook/RollBook";

	/// <summary>
	/// Panel count, equal to BONUS_TABLE_X columns times BONUS_TABLE_Y rows. The campaign branch of
	/// drawItems indexes panels up to this count, so the three values must stay consistent.
	/// </summary>
	internal static readonly int BONUS_TABLE_NUM = 10;

	internal static readonly int BONUS_TABLE_X = 5;

	internal static readonly int BONUS_TABLE_Y = 2;

	/// <summary>
	/// Show and hide tween for the login bonus window; tweenCampaignWindow is its counterpart, and
	/// every display method picks one of the two by menu.
	/// </summary>
	[SerializeField]
	private MenuTween tweenShareWindow;

	[SerializeField]
	private MenuTween tweenCampaignWindow;

	/// <summary>
	/// Selects login bonus or campaign content; RunInit reads it from its first steps, so it must
	/// be set before RunInit starts.
	/// </summary>
	[SerializeField]
	internal RollBook.MENU menu;

	[SerializeField]
	internal UISprite mask;

	[SerializeField]
	internal UISprite rollBook;

	[SerializeField]
	internal GameObject groupLogin;

	[SerializeField]
	internal GameObject groupCampaign;

	[SerializeField]
	private LoginBonusItemIcon loginBonusItemIconPrefab;

	[SerializeField]
	private RollBookDetail rollBookDetailPrefab;

	[SerializeField]
	private UISprite spriteBonusBase;

	[SerializeField]
	private UILabel labelBonusBase;

	[SerializeField]
	private UISprite spriteBonusText;

	[SerializeField]
	private UILabel labelBonusText;

	[SerializeField]
	private UISprite spriteRollBookWindow;

	[SerializeField]
	private UISprite spriteBonusCampaignBase;

	[SerializeField]
	private UISprite spriteBonusCampaignText;

	[SerializeField]
	private UILabel labelBonusCampaignBase;

	[SerializeField]
	private UILabel labelBonusCampaignText;

	[SerializeField]
	private CommonIconSetter commonIconBanner;

	/// <summary>
	/// HOME_LOGIN shows the mask, mutes panel button sounds, animates today's stamp, opens today's
	/// detail after the tween and allows only today's panel to be tapped; HOME_MENU skips these,
	/// starts the detail inactive and lets any day be opened.
	/// </summary>
	[SerializeField]
	internal RollBook.MODE mode = RollBook.MODE.HOME_MENU;

	private RollBookDetail subDetails;

	/// <summary>
	/// Days attended in the current login bonus cycle, copied from user data in drawItems; a value
	/// of 3 means panels 1 and 2 are past and panel 3 is today.
	/// </summary>
	private int attendances;

	/// <summary>
	/// Login bonus cycle copied from user data in drawItems (login menu only); 1 selects
	/// first-cycle master rows and above 1 selects repeat-cycle rows, see CheckLoginBonusCycle.
	/// </summary>
	private int cycle;

	private int attendances_campaign;

	private ReceiveLoginBonusHistoryData[] loginBonusHistories;

	private ReceiveLoginBonusCampaignHistoryData[] loginBonusCampaignHistories;

	/// <summary>
	/// When set by the caller, OnClickShareItemButton lists these delivered items instead of
	/// history or master data; detailCampaignItemList plays the same role for campaigns.
	/// </summary>
	internal List<ReceiveLoginBonusData> detailItemList;

	internal List<ReceiveLoginBonusCampaignData> detailCampaignItemList;

	/// <summary>
	/// Base render depth: the mask uses it, the book window depth+1 and the detail window depth+15
	/// or depth+20.
	/// </summary>
	internal int depth;

	/// <summary>
	/// Filled by RunInit in row-major order, so index = row * BONUS_TABLE_X + column, and panel i
	/// shows day i+1.
	/// </summary>
	private LoginBonusItemIcon[] icons;

	/// <summary>
	/// Set when a detail opens so that further taps are ignored; in this class only the HOME_MENU
	/// branch of OnClickShareCloseButton clears it.
	/// </summary>
	private bool isOpenDetails;

	internal event RollBook.CloseButtonCallBack closeButtonCallBack;

	/// <summary>
	/// Splits the prefab path into directory and file name and rejoins them with "/" to form the
	/// pack path. It then loads the RollBook component through ExternalResourceManager,
	/// instantiates it under parent and passes the new instance to onComplete.
	/// </summary>
	internal static IEnumerator Create(MonoBehaviour coroutineRoot, GameObject parent, Action<RollBook> onComplete)
	{
		string editorPath = RollBook.PREFAB_NAME;
		string packPath = editorPath;
		packPath = Path.GetDirectoryName(editorPath);
		string fileName = Path.GetFileName(RollBook.PREFAB_NAME);
		packPath = packPath + "/" + fileName;
		Debug.Log("**[S]editorPath=" + editorPath);
		Debug.Log("**[S]packPath=" + packPath);
		Debug.Log("**[S]fileName=" + fileName);
		yield return coroutineRoot.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<RollBook>(packPath, delegate(RollBook _asset)
		{
			if (_asset == null)
			{
				Debug.LogError("RollBook#LoadAsset 指定ファイルが見つかりません。path=" + RollBook.PREFAB_NAME + " type=RollBook");
			}
			onComplete(Utility.Instantiate<RollBook>(parent, _asset.gameObject));
		}, false, true));
	}

	internal void Awake()
	{
		// Both groups start hidden; RunInit shows only the one that matches menu after the panels
		// are drawn.
		this.groupLogin.gameObject.SetActive(false);
		this.groupCampaign.gameObject.SetActive(false);
	}

	internal IEnumerator RunInit()
	{
		// Places the book below its parent's origin by half the screen height deviation.
		base.transform.localPosition = new Vector3(0f, -GlobalDefinition.SCREEN_MAX_HEIGHT_TO_DEVIATION / 2f, 0f);
		float bannerY = 0f;
		GameObject parent;
		if (this.menu == RollBook.MENU.LOGIN_BONUS)
		{
			parent = this.groupLogin;
		}
		else
		{
			parent = this.groupCampaign;
			int campaign_id = GameManager.UserData.ReferenceValue.last_login_campaign_id;
			LoginBonusCampaignData loginBonusCampaignData = LoginBonusCampaignDatabase.GetData(campaign_id);
			// A campaign banner shown in HOME_LOGIN pushes the panel grid down by 61 units.
			if (this.mode == RollBook.MODE.HOME_LOGIN && !string.IsNullOrEmpty(loginBonusCampaignData.banner_icon))
			{
				bannerY = 61f;
			}
		}
		this.icons = new LoginBonusItemIcon[RollBook.BONUS_TABLE_NUM];
		// One frame is yielded after each row, so building the ten panels is spread over two
		// frames.
		for (int y = 0; y < RollBook.BONUS_TABLE_Y; y++)
		{
			for (int x = 0; x < RollBook.BONUS_TABLE_X; x++)
			{
				int index = y * RollBook.BONUS_TABLE_X + x;
				this.icons[index] = NGUITools.AddChild(parent, this.loginBonusItemIconPrefab.gameObject).GetComponent<LoginBonusItemIcon>();
				Utility.SetLayerRecursively(this.icons[index].gameObject, base.gameObject.layer);
				// Panels sit 111 units apart horizontally and 110.6 vertically. For example, index
				// 7 (row 1, column 2) lands at x = -221.1 + 222 = 0.9 and y = 363.4 - 110.6 -
				// bannerY = 252.8 - bannerY.
				this.icons[index].transform.localPosition = new Vector3(-221.1f + 111f * (float)x, 363.4f - 110.6f * (float)y - bannerY, 0f);
				this.icons[index].target = this;
				this.icons[index].gameObject.SetActive(true);
			}
			yield return null;
		}
		if (this.mode == RollBook.MODE.HOME_LOGIN)
		{
			// Button sounds on each panel, including inactive children, are set to zero volume in
			// the HOME_LOGIN showing.
			foreach (LoginBonusItemIcon icon in this.icons)
			{
				UIButtonSound[] sounds = icon.gameObject.GetComponentsInChildren<UIButtonSound>(true);
				foreach (UIButtonSound sound in sounds)
				{
					sound.volume = 0f;
				}
			}
		}
		if (this.menu == RollBook.MENU.LOGIN_BONUS)
		{
			// Requests the login bonus receipt history with network retry on and ErrorAction.Exit,
			// then polls until the message is done. On failure loginBonusHistories stays null and
			// the details fall back to master data.
			MessageUserGetLoginBonusHistories msg = new MessageUserGetLoginBonusHistories(null);
			msg.networkErrorRetry = true;
			this.StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Exit));
			while (!msg.IsDone)
			{
				yield return null;
			}
			if (msg.IsSucceed)
			{
				this.loginBonusHistories = msg.getReceiveLoginBonusHistoryData();
			}
		}
		else
		{
			MessageUserGetLoginBonusCampaignHistories msg2 = new MessageUserGetLoginBonusCampaignHistories(null);
			msg2.networkErrorRetry = true;
			this.StartCoroutine(MenuMessage.Run(msg2, MenuMessage.ErrorAction.Exit));
			while (!msg2.IsDone)
			{
				yield return null;
			}
			if (msg2.IsSucceed)
			{
				this.loginBonusCampaignHistories = msg2.getReceiveLoginBonusCampaignHistoryData();
			}
		}
		yield return null;
		// The detail window is created under this book's parent as a sibling, and is given this
		// book as target and the current menu.
		this.subDetails = Utility.Instantiate<RollBookDetail>(base.transform.parent.gameObject, this.rollBookDetailPrefab.gameObject);
		this.subDetails.target = this;
		this.subDetails.SetMenu(this.menu);
		if (this.mode == RollBook.MODE.HOME_MENU)
		{
			this.subDetails.gameObject.SetActive(false);
		}
		this.mask.depth = this.depth;
		// The mask sprite is active only in HOME_LOGIN mode.
		this.mask.gameObject.SetActive(this.mode == RollBook.MODE.HOME_LOGIN);
		this.rollBook.depth = this.depth + 1;
		// Panels are stamped before the window is shown; drawItems also sets cycle, which the
		// label logic below reads.
		yield return this.StartCoroutine(this.drawItems());
		yield return null;
		this.rollBook.gameObject.SetActive(true);
		if (this.menu == RollBook.MENU.LOGIN_BONUS)
		{
			if (this.mode == RollBook.MODE.HOME_MENU)
			{
				this.groupLogin.gameObject.SetActive(true);
				this.labelBonusBase.text = MenuUtility.GetText("C_MENU_LOGINBONUS_RESET_DAY", new object[0]);
				this.labelBonusText.text = MenuUtility.GetText("C_MENU_LOGINBONUS_FIRST_ITEM", new object[0]);
				this.spriteBonusBase.enabled = true;
				this.spriteBonusText.enabled = true;
				this.labelBonusBase.RenewWH();
				this.labelBonusText.RenewWH();
				// Once the user is past the first cycle, the first-item label and its sprite are
				// hidden.
				if (this.cycle > 1)
				{
					this.labelBonusText.gameObject.SetActive(false);
					this.spriteBonusText.gameObject.SetActive(false);
				}
			}
			else
			{
				this.groupLogin.gameObject.SetActive(true);
				this.labelBonusBase.gameObject.SetActive(false);
				this.labelBonusText.gameObject.SetActive(false);
				this.labelBonusCampaignText.gameObject.SetActive(false);
			}
		}
		else
		{
			this.groupCampaign.gameObject.SetActive(true);
			int campaign_id = GameManager.UserData.ReferenceValue.last_login_campaign_id;
			LoginBonusCampaignData loginBonusCampaignData = LoginBonusCampaignDatabase.GetData(campaign_id);
			this.labelBonusCampaignBase.text = loginBonusCampaignData.name;
			this.labelBonusCampaignText.text = loginBonusCampaignData.description;
			this.spriteBonusCampaignBase.enabled = true;
			this.spriteBonusCampaignText.enabled = true;
			this.labelBonusCampaignBase.RenewWH();
			this.labelBonusCampaignText.RenewWH();
			// With a banner in HOME_LOGIN, the window and campaign labels move to fixed Y
			// positions, matching the 61-unit shift of the grid earlier in RunInit.
			if (this.mode == RollBook.MODE.HOME_LOGIN && !string.IsNullOrEmpty(loginBonusCampaignData.banner_icon))
			{
				this.commonIconBanner.ReqSet(loginBonusCampaignData.banner_icon);
				MenuUtility.SetLocalPositionY(this.spriteRollBookWindow.gameObject, 104f);
				MenuUtility.SetLocalPositionY(this.spriteBonusCampaignBase.gameObject, 583f);
				MenuUtility.SetLocalPositionY(this.spriteBonusCampaignText.gameObject, 57f);
				MenuUtility.SetLocalPositionY(this.labelBonusCampaignBase.gameObject, 584f);
				MenuUtility.SetLocalPositionY(this.labelBonusCampaignText.gameObject, 59f);
			}
		}
	}

	/// <summary>
	/// Tells the detail window to end, optionally plays the out tween and waits for it, invokes
	/// closeButtonCallBack, then destroys the detail window. Passing false skips the tween and the
	/// wait.
	/// </summary>
	internal IEnumerator RunEnd(bool isDispOut)
	{
		if (this.subDetails != null)
		{
			this.subDetails.RunEnd(isDispOut);
		}
		if (isDispOut)
		{
			this.ReqDisp(false);
			while (!this.IsDispOutEnd())
			{
				yield return null;
			}
		}
		if (this.closeButtonCallBack != null)
		{
			this.closeButtonCallBack.Invoke();
		}
		if (this.subDetails != null)
		{
			UnityEngine.Object.Destroy(this.subDetails.gameObject);
			this.subDetails = null;
		}
	}

	public void ReqDisp(bool blIn)
	{
		this.ReqDisp(blIn, 0f);
	}

	/// <summary>
	/// Routes show or hide to the tween of the current menu; IsDispInEnd and IsDispOutEnd query the
	/// same tween.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn)
		{
			if (this.menu == RollBook.MENU.LOGIN_BONUS)
			{
				this.tweenShareWindow.ReqDispIn();
			}
			else
			{
				this.tweenCampaignWindow.ReqDispIn();
			}
		}
		else if (this.menu == RollBook.MENU.LOGIN_BONUS)
		{
			this.tweenShareWindow.ReqDispOut();
		}
		else
		{
			this.tweenCampaignWindow.ReqDispOut();
		}
	}

	public void ReqDispIn()
	{
		this.ReqDisp(true, 0f);
	}

	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		this.ReqDisp(false, 0f);
	}

	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}

	public bool IsDispInEnd()
	{
		bool result;
		if (this.menu == RollBook.MENU.LOGIN_BONUS)
		{
			result = this.tweenShareWindow.IsDispInEnd();
		}
		else
		{
			result = this.tweenCampaignWindow.IsDispInEnd();
		}
		return result;
	}

	public bool IsDispOutEnd()
	{
		bool result;
		if (this.menu == RollBook.MENU.LOGIN_BONUS)
		{
			result = this.tweenShareWindow.IsDispOutEnd();
		}
		else
		{
			result = this.tweenCampaignWindow.IsDispOutEnd();
		}
		return result;
	}

	/// <summary>
	/// Stamps each panel by comparing its day with the attendance count and assigns its icon or
	/// item. Exits at once if RunInit has not created the panels.
	/// </summary>
	private IEnumerator drawItems()
	{
		LoginBonusItemIcon[] panels = this.icons;
		if (panels == null)
		{
			yield break;
		}
		if (this.menu == RollBook.MENU.LOGIN_BONUS)
		{
			this.attendances = GameManager.UserData.ReferenceValue.attendances_count;
			this.cycle = GameManager.UserData.ReferenceValue.login_bonus_cycle;
			// stamp carries over from panel to panel. It stays ON for days before today, becomes
			// ANIME on today's panel in HOME_LOGIN (and stays ON in HOME_MENU), and turns OFF from
			// the next day on. With attendances 3 in HOME_LOGIN, panels 1–2 are ON, 3 is ANIME and
			// 4–10 are OFF.
			LoginBonusItemIcon.STAMP stamp = LoginBonusItemIcon.STAMP.ON;
			for (int i = 0; i < panels.Length; i++)
			{
				panels[i].panelNumber = 1 + i;
				if (this.attendances == 1 + i)
				{
					if (this.mode == RollBook.MODE.HOME_LOGIN)
					{
						stamp = LoginBonusItemIcon.STAMP.ANIME;
					}
				}
				else if (this.attendances < 1 + i)
				{
					stamp = LoginBonusItemIcon.STAMP.OFF;
				}
				// Default icon kept when no master row for this cycle has running_days equal to
				// the panel day; the first matching row wins.
				string icon = "icon_EverydayBonus";
				LoginBonusData[] loginBonusList = Database<LoginBonusDatabase, LoginBonusData>.AllDataToArray;
				foreach (LoginBonusData loginBonusData in loginBonusList)
				{
					if (this.CheckLoginBonusCycle(loginBonusData))
					{
						if (1 + i == loginBonusData.running_days)
						{
							icon = loginBonusData.icon;
							break;
						}
					}
				}
				yield return this.StartCoroutine(panels[i].Init(icon, stamp, i + 1));
			}
		}
		else
		{
			this.attendances_campaign = GameManager.UserData.ReferenceValue.attendances_count_campaign;
			LoginBonusItemIcon.STAMP stamp = LoginBonusItemIcon.STAMP.ON;
			int campaign_id = GameManager.UserData.ReferenceValue.last_login_campaign_id;
			LoginBonusCampaignData loginBonusCampaignData = LoginBonusCampaignDatabase.GetData(campaign_id);
			for (int i = 0; i < RollBook.BONUS_TABLE_NUM; i++)
			{
				int day = i + 1;
				bool dispAmount = false;
				panels[i].panelNumber = day;
				if (this.attendances_campaign == 1 + i)
				{
					if (this.mode == RollBook.MODE.HOME_LOGIN)
					{
						stamp = LoginBonusItemIcon.STAMP.ANIME;
					}
				}
				else if (this.attendances_campaign < 1 + i)
				{
					stamp = LoginBonusItemIcon.STAMP.OFF;
				}
				// Days with no matching day field keep the friend point item id with a count of 0.
				int item_id = GlobalDefinition.LOGIN_BONUS_FRIEND_POINT_ITEM_ID;
				int item_cnt = 0;
				if (day == 1)
				{
					item_id = loginBonusCampaignData.day_1_item_id;
					item_cnt = loginBonusCampaignData.day_1_item_cnt;
				}
				else if (day == 2)
				{
					item_id = loginBonusCampaignData.day_2_item_id;
					item_cnt = loginBonusCampaignData.day_2_item_cnt;
				}
				else if (day == 3)
				{
					item_id = loginBonusCampaignData.day_3_item_id;
					item_cnt = loginBonusCampaignData.day_3_item_cnt;
				}
				else if (day == 4)
				{
					item_id = loginBonusCampaignData.day_4_item_id;
					item_cnt = loginBonusCampaignData.day_4_item_cnt;
				}
				else if (day == 5)
				{
					item_id = loginBonusCampaignData.day_5_item_id;
					item_cnt = loginBonusCampaignData.day_5_item_cnt;
				}
				else if (day == 6)
				{
					item_id = loginBonusCampaignData.day_6_item_id;
					item_cnt = loginBonusCampaignData.day_6_item_cnt;
				}
				else if (day == 7)
				{
					item_id = loginBonusCampaignData.day_7_item_id;
					item_cnt = loginBonusCampaignData.day_7_item_cnt;
				}
				else if (day == 8)
				{
					item_id = loginBonusCampaignData.day_8_item_id;
					item_cnt = loginBonusCampaignData.day_8_item_cnt;
				}
				else if (day == 9)
				{
					item_id = loginBonusCampaignData.day_9_item_id;
					item_cnt = loginBonusCampaignData.day_9_item_cnt;
				}
				else if (day == 10)
				{
					item_id = loginBonusCampaignData.day_10_item_id;
					item_cnt = loginBonusCampaignData.day_10_item_cnt;
				}
				// The amount is displayed only when more than one item is given; a count of 5
				// shows, a count of 1 does not.
				if (item_cnt > 1)
				{
					dispAmount = true;
				}
				yield return this.StartCoroutine(panels[i].Init(item_id, stamp, day, dispAmount, item_cnt));
			}
		}
	}

	/// <summary>
	/// True when the user cycle and the row cycle are both 1, or both above 1. Any other pair,
	/// including a user cycle of 0, matches nothing.
	/// </summary>
	private bool CheckLoginBonusCycle(LoginBonusData loginBonusData)
	{
		bool result;
		if (this.cycle > 1 && loginBonusData.cycle > 1)
		{
			result = true;
		}
		else if (this.cycle == 1 && loginBonusData.cycle == 1)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// When the opening tween finishes in HOME_LOGIN mode, today's detail opens by itself;
	/// HOME_MENU waits for a tap.
	/// </summary>
	public void OnTweenFinished()
	{
		if (this.mode == RollBook.MODE.HOME_MENU)
		{
			return;
		}
		this.StartCoroutine(this.OpenItemButton());
	}

	internal IEnumerator OpenItemButton()
	{
		// Waits 1.5 seconds, then opens the detail for the current attendance day, which is the
		// only day that passes the HOME_LOGIN check in OnClickShareItemButton.
		yield return new WaitForSeconds(1.5f);
		if (this.menu == RollBook.MENU.LOGIN_BONUS)
		{
			this.OnClickShareItemButton(this.attendances);
		}
		else
		{
			this.OnClickShareItemButton(this.attendances_campaign);
		}
	}

	/// <summary>
	/// Builds the reward list for the given day and passes it to the detail window. Sources are
	/// tried in order: items delivered today if the caller set the detail list, then server history
	/// for days already reached, then master data.
	/// </summary>
	public void OnClickShareItemButton(int day)
	{
		if (this.isOpenDetails)
		{
			return;
		}
		// In HOME_LOGIN only today's panel reacts; other days return without opening anything.
		if (this.mode == RollBook.MODE.HOME_LOGIN)
		{
			if (this.menu == RollBook.MENU.LOGIN_BONUS && this.attendances != day)
			{
				return;
			}
			if (this.menu == RollBook.MENU.CAMPAIGN_BONUS && this.attendances_campaign != day)
			{
				return;
			}
		}
		this.isOpenDetails = true;
		List<RollBookDetail.ItemData> list = new List<RollBookDetail.ItemData>();
		int amount = 0;
		if (this.menu == RollBook.MENU.LOGIN_BONUS)
		{
			if (this.detailItemList != null)
			{
				for (int i = 0; i < this.detailItemList.Count; i++)
				{
					for (int j = 0; j < this.detailItemList[i].user_delivery_items.Count; j++)
					{
						RollBookDetail.ItemData itemData = new RollBookDetail.ItemData();
						DeliveryItemData deliveryItemData = this.detailItemList[i].user_delivery_items[j];
						itemData.quantity = deliveryItemData.ownedCommonData.Count;
						itemData.item_id = deliveryItemData.ownedCommonData.ItemData.id;
						// A friend point entry whose amount equals the LOGIN_BONUS_FRIEND_POINT
						// constant is taken out of the list and passed separately as amount. Other
						// system items keep their amount on the entry.
						if (deliveryItemData.user_system_item != null)
						{
							if (deliveryItemData.user_system_item.itemData.IsFriendPoint)
							{
								if (deliveryItemData.user_system_item.amount == Database<GameConstantDatabase, GameConstantData>.Get("LOGIN_BONUS_FRIEND_POINT").IntValue)
								{
									amount = (int)deliveryItemData.user_system_item.amount;
									continue;
								}
							}
							itemData.amount = (int)deliveryItemData.user_system_item.amount;
						}
						list.Add(itemData);
					}
				}
				this.subDetails.init(list, amount, day, RollBookDetail.DISTRIBUTION.TODAY, this.depth + 20);
			}
			else
			{
				bool flag = false;
				// History is searched only for days already reached. The first entry with that
				// running_days supplies all items, each stamped with the receive time formatted as
				// yyyy/MM/dd HH:mm.
				if (this.attendances >= day)
				{
					if (this.loginBonusHistories != null)
					{
						for (int k = 0; k < this.loginBonusHistories.Length; k++)
						{
							ReceiveLoginBonusHistoryData receiveLoginBonusHistoryData = this.loginBonusHistories[k];
							if (day == receiveLoginBonusHistoryData.running_days)
							{
								for (int l = 0; l < receiveLoginBonusHistoryData.items.Count; l++)
								{
									RollBookDetail.ItemData itemData2 = new RollBookDetail.ItemData();
									itemData2.item_id = receiveLoginBonusHistoryData.items[l].item_id;
									itemData2.quantity = receiveLoginBonusHistoryData.items[l].quantity;
									UnixTimeForClient unixTimeForClient = new UnixTimeForClient((long)receiveLoginBonusHistoryData.created_at);
									DateTime dateTime = unixTimeForClient.ToDateTime();
									itemData2.time = dateTime.ToString("yyyy/MM/dd HH:mm");
									list.Add(itemData2);
								}
								flag = true;
								break;
							}
						}
					}
				}
				// Without history, items come from every master login bonus of this day and cycle,
				// joined to their item rows by login_bonus_id.
				if (!flag)
				{
					LoginBonusData[] allDataToArray = Database<LoginBonusDatabase, LoginBonusData>.AllDataToArray;
					foreach (LoginBonusData loginBonusData in allDataToArray)
					{
						if (day == loginBonusData.running_days)
						{
							if (this.CheckLoginBonusCycle(loginBonusData))
							{
								LoginBonusItemData[] allDataToArray2 = Database<LoginBonusItemDatabase, LoginBonusItemData>.AllDataToArray;
								foreach (LoginBonusItemData loginBonusItemData in allDataToArray2)
								{
									if (loginBonusData.id == loginBonusItemData.login_bonus_id)
									{
										RollBookDetail.ItemData itemData3 = new RollBookDetail.ItemData();
										itemData3.item_id = loginBonusItemData.item_id;
										itemData3.quantity = loginBonusItemData.quantity;
										list.Add(itemData3);
									}
								}
							}
						}
					}
				}
				// On this path the friend point amount is always the game constant, not a received
				// value.
				amount = Database<GameConstantDatabase, GameConstantData>.Get("LOGIN_BONUS_FRIEND_POINT").IntValue;
				if (this.mode == RollBook.MODE.HOME_MENU)
				{
					RollBookDetail.DISTRIBUTION distribution;
					// In HOME_MENU a day beyond the attendance count is shown as not received;
					// days already reached use the TODAY distribution.
					if (this.attendances < day)
					{
						distribution = RollBookDetail.DISTRIBUTION.NOT_RECEIVED;
					}
					else
					{
						distribution = RollBookDetail.DISTRIBUTION.TODAY;
					}
					this.subDetails.init(list, amount, day, distribution, this.depth + 15);
				}
				else
				{
					this.subDetails.init(list, amount, day, RollBookDetail.DISTRIBUTION.TODAY, this.depth + 15);
				}
			}
		}
		else if (this.detailCampaignItemList != null)
		{
			for (int n = 0; n < this.detailCampaignItemList.Count; n++)
			{
				for (int num = 0; num < this.detailCampaignItemList[n].user_delivery_items.Count; num++)
				{
					RollBookDetail.ItemData itemData4 = new RollBookDetail.ItemData();
					DeliveryItemData deliveryItemData2 = this.detailCampaignItemList[n].user_delivery_items[num];
					itemData4.item_id = deliveryItemData2.ownedCommonData.ItemData.id;
					itemData4.quantity = deliveryItemData2.ownedCommonData.Count;
					if (deliveryItemData2.user_system_item != null)
					{
						itemData4.amount = (int)deliveryItemData2.user_system_item.amount;
					}
					list.Add(itemData4);
				}
			}
			// Delivered campaign items keep every system item amount on their entry, and amount
			// stays 0 here.
			this.subDetails.init(list, amount, day, RollBookDetail.DISTRIBUTION.TODAY, this.depth + 20);
		}
		else
		{
			bool flag2 = false;
			if (this.attendances_campaign >= day)
			{
				if (this.loginBonusCampaignHistories != null)
				{
					for (int num2 = 0; num2 < this.loginBonusCampaignHistories.Length; num2++)
					{
						ReceiveLoginBonusCampaignHistoryData receiveLoginBonusCampaignHistoryData = this.loginBonusCampaignHistories[num2];
						if (day == receiveLoginBonusCampaignHistoryData.running_days)
						{
							for (int num3 = 0; num3 < receiveLoginBonusCampaignHistoryData.items.Count; num3++)
							{
								RollBookDetail.ItemData itemData5 = new RollBookDetail.ItemData();
								itemData5.item_id = receiveLoginBonusCampaignHistoryData.items[num3].item_id;
								itemData5.quantity = receiveLoginBonusCampaignHistoryData.items[num3].quantity;
								UnixTimeForClient unixTimeForClient2 = new UnixTimeForClient((long)receiveLoginBonusCampaignHistoryData.created_at);
								DateTime dateTime2 = unixTimeForClient2.ToDateTime();
								itemData5.time = dateTime2.ToString("yyyy/MM/dd HH:mm");
								list.Add(itemData5);
							}
							flag2 = true;
							break;
						}
					}
				}
			}
			if (!flag2)
			{
				// Without history, the campaign master gives one entry for the day; a day outside
				// 1–10 still adds an entry, left with default values.
				int campaign_id = GameManager.UserData.ReferenceValue.last_login_campaign_id;
				LoginBonusCampaignData data = LoginBonusCampaignDatabase.GetData(campaign_id);
				RollBookDetail.ItemData itemData6 = new RollBookDetail.ItemData();
				if (day == 1)
				{
					itemData6.item_id = data.day_1_item_id;
					itemData6.quantity = data.day_1_item_cnt;
				}
				else if (day == 2)
				{
					itemData6.item_id = data.day_2_item_id;
					itemData6.quantity = data.day_2_item_cnt;
				}
				else if (day == 3)
				{
					itemData6.item_id = data.day_3_item_id;
					itemData6.quantity = data.day_3_item_cnt;
				}
				else if (day == 4)
				{
					itemData6.item_id = data.day_4_item_id;
					itemData6.quantity = data.day_4_item_cnt;
				}
				else if (day == 5)
				{
					itemData6.item_id = data.day_5_item_id;
					itemData6.quantity = data.day_5_item_cnt;
				}
				else if (day == 6)
				{
					itemData6.item_id = data.day_6_item_id;
					itemData6.quantity = data.day_6_item_cnt;
				}
				else if (day == 7)
				{
					itemData6.item_id = data.day_7_item_id;
					itemData6.quantity = data.day_7_item_cnt;
				}
				else if (day == 8)
				{
					itemData6.item_id = data.day_8_item_id;
					itemData6.quantity = data.day_8_item_cnt;
				}
				else if (day == 9)
				{
					itemData6.item_id = data.day_9_item_id;
					itemData6.quantity = data.day_9_item_cnt;
				}
				else if (day == 10)
				{
					itemData6.item_id = data.day_10_item_id;
					itemData6.quantity = data.day_10_item_cnt;
				}
				list.Add(itemData6);
			}
			if (this.mode == RollBook.MODE.HOME_MENU)
			{
				RollBookDetail.DISTRIBUTION distribution2;
				if (this.attendances_campaign < day)
				{
					distribution2 = RollBookDetail.DISTRIBUTION.NOT_RECEIVED;
				}
				else
				{
					distribution2 = RollBookDetail.DISTRIBUTION.TODAY;
				}
				this.subDetails.init(list, amount, day, distribution2, this.depth + 15);
			}
			else
			{
				this.subDetails.init(list, amount, day, RollBookDetail.DISTRIBUTION.TODAY, this.depth + 15);
			}
		}
	}

	/// <summary>
	/// In HOME_LOGIN, closing the detail ends and slides out the whole book. In HOME_MENU it only
	/// re-enables panel taps and notifies the caller.
	/// </summary>
	public void OnClickShareCloseButton()
	{
		if (this.mode == RollBook.MODE.HOME_LOGIN)
		{
			this.StartCoroutine(this.RunEnd(true));
		}
		else
		{
			this.isOpenDetails = false;
			if (this.closeButtonCallBack != null)
			{
				this.closeButtonCallBack.Invoke();
			}
		}
	}

	/// <summary>
	/// Drops references to scene objects and prefabs when the book is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		this.groupLogin = null;
		this.groupCampaign = null;
		this.loginBonusItemIconPrefab = null;
		this.rollBookDetailPrefab = null;
	}

	internal delegate void CloseButtonCallBack();

	/// <summary>
	/// HOME_LOGIN is 0 and HOME_MENU is 1; the mode field defaults to HOME_MENU.
	/// </summary>
	internal enum MODE
	{
		HOME_LOGIN = 0,
		HOME_MENU = 1
	}

	internal enum MENU
	{
		LOGIN_BONUS,
		CAMPAIGN_BONUS,
		卯月 = LOGIN_BONUS
	}
}
