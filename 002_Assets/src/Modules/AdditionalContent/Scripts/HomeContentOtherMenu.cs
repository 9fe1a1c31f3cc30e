/*
 * Builds a grid of home menu buttons and animates them in and out as a group before handing off to
 * another content. Start turns a fixed list of entries into buttons, dropping those whose game
 * constant is not positive and ordering the rest by it. OnMove starts every button's scale tween,
 * locks colliders and the parent's return button, and raises the mask. EndMove counts its calls
 * against tweenNum and, once all have arrived, restores input. After an out move it dispatches on
 * nextMenuType, which the button handlers set just before calling OnMove(false).
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

internal class HomeContentOtherMenu : MonoBehaviour
{
	[SerializeField]
	private UICamera uiCamera = null;

	[SerializeField]
	private GameObject iconGroup = null;

	[SerializeField]
	private float delayOffset = 0;

	/// <summary>
	/// Parent transform under which Start instantiates one copy of bottunBase per menu entry.
	/// </summary>
	[SerializeField]
	private Transform bottunParent = null;

	[SerializeField]
	private GameObject bottunBase = null;

	[SerializeField]
	private GameObject mask = null;

	private HomeAdditionalContent mgr = null;

	/// <summary>ボタンモーションを停止するカウントと現在の停止したカウント</summary>
	private int tweenCount = 0;
	/// <summary>
	/// tweenNum is set in Start to the number of buttons built; tweenCount is reset by OnMove and
	/// raised by EndMove, so the group move counts as finished once the two match.
	/// </summary>
	private int tweenNum = 0;

	/// <summary>
	/// Direction of the most recent OnMove; EndMove reads it to decide whether to hide buttons and
	/// dispatch.
	/// </summary>
	private bool dispIn = true;

	/// <summary>
	/// Set by the button handlers before the out move and read once every out tween has ended; only
	/// an in move resets it to None.
	/// </summary>
	private MenuType nextMenuType = MenuType.None;

	/// <summary>
	/// Holds the web view opened by a dispatch until WaitWebViewClose removes and destroys it.
	/// </summary>
	private WebView webView = null;

	/// <summary>メニューのボタンの状態</summary>
	private enum MenuType
	{
		None,
		Evlatro,			//!< ペリステリウム
		Mission,				//!< ミッション
		Platoon,				//!< 遊撃隊
		Gacha,					//!< カプセル排出機
		Shop,					//!< 売店
		Reinforce,				//!< 合成装置
		Deck,					//!< パーティ
		Friend,					//!< フレンド
		Mail,					//!< メール
		Profile,				//!< プロフィール（マイデータ）
		ItemBox,				//!< アイテムボックス
		ReceiptBox,				//!< プレゼントボックス
		Login,					//!< ログインボーナス
		History,				//!< 成績
		ClassPoint,				//!< クラスポイント
		Ranking,				//!< ランキング
		News,					//!< お知らせ
		Serial,					//!< シリアルコード入力
		Setup,					//!< 設定
		Recommendation,			//!< おすすめアプリ
		Help,					//!< ヘルプ
		Logout,					//!< ログアウト
		Trade,					//!< 交換ルール
		Share,					//!< ソーシャル
		NPCList,				//!< メールフレンド
		Calendar,				//!< カレンダー
		FriendHistory,			//!< 履歴
		SocialNetworking,		//!< SNS
	};

	/// <summary>ロック状態</summary>
	public enum LOCK_STATE
	{
		NON,			//!< 通常
		LOCK,			//!< ロック状態
		LOCK_DESABLE,	//!< コライダーがオフ状態でロック状態
	}

	public class ButtonSetting<T>
	{
		public LOCK_STATE state;		//!< ロック状態
		public T tweenIn;				//!< 出現時のアニメーションの情報
		public T tweenOut;				//!< 格納時のアニメーションの情報

		public ButtonSetting()
		{
		}

		public ButtonSetting(T tweenIn, T tweenOut)
		{
			state = LOCK_STATE.NON;
			this.tweenIn = tweenIn;
			this.tweenOut = tweenOut;
		}
	}

	/// <summary>
	/// One menu entry: fixed setup from the constructor plus the tweens and lock state filled in
	/// while Start and OnMove run.
	/// </summary>
	private class MenuState
	{
		internal MenuType type;
		internal string buttonFunction;
		internal string spriteName;
		internal string gameConstantName;
		internal int gameConstantIndex;
		internal LOCK_STATE state;
		internal iTweenSettingScale tweenIn;
		internal iTweenSettingScale tweenOut;

		internal MenuState(MenuType type_, string buttonFunction_, string spriteName_, string gameConstantName_)
		{
			state = LOCK_STATE.NON;
			type = type_;
			buttonFunction = buttonFunction_;
			spriteName = spriteName_;
			gameConstantName = gameConstantName_;
			// The named game constant's IntValue controls the entry: zero or less drops it in
			// Start, a positive value is its sort key.
			gameConstantIndex = Database<GameConstantDatabase, GameConstantData>.Get(gameConstantName).IntValue;
		}
	};

	private List<MenuState> menuStates = new List<MenuState>();

	internal void Start()
	{
		// The search starts from the parent object, so this component must sit below a
		// HomeAdditionalContent in the hierarchy.
		mgr = NGUITools.FindInParents<HomeAdditionalContent>(transform.parent.gameObject);

		menuStates.Add(new MenuState(MenuType.Evlatro, "OnEvlatro", "uiHomeIconEvlatro", "EVLATRO_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Mission, "OnMisson", "uiHomeIconMission", "MISSION_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Platoon, "OnPlatoon", "uiHomeIconSubjugationParty", "PLATOON_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Gacha, "OnGacha", "uiHomeIconGacha", "GACHA_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Shop, "OnShop", "uiHomeIconShop", "SHOP_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Reinforce, "OnReinforce", "uiHomeIconComposition", "REINFORCE_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Deck, "OnDeck", "IconDeck", "DECK_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Friend, "OnFriend", "IconFriendList", "FRIEND_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Mail, "OnMail", "IconMail", "MAIL_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Profile, "OnProfile", "IconProfile", "PROFILE_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.ClassPoint, "OnClassPoint", "uiHomeIconRanking", "CLASS_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.ItemBox, "OnItemBox", "uiHomeIconItemBox", "ITEM_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.History, "OnHistory", "IconHistory", "HISTORY_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Ranking, "OnRanking", "IconRank", "RANKING_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Serial, "OnSerial", "IconInputSerialNumber", "SERIAL_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Share, "OnShare", "IconShare", "SOCIAL_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Login, "OnLogin", "IconLogin", "LOGIN_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.ReceiptBox, "OnPresentBox", "IconPresentBox", "PRESENT_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Help, "OnHelp", "IconInputHelp", "HELP_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Setup, "OnSetupIcon", "IconSetting", "SETTING_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Recommendation, "OnRecommendation", "IconRecommendAprication", "RECOMMENDATION_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.News, "OnNews", "IconNews", "NEWS_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.NPCList, "OnNPCList", "uiHomeIconNotebook", "NPCLIST_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.Calendar, "OnCalendar", "IconCalendar", "CALENDAR_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.FriendHistory, "OnFriendHistory", "IconFriendHistory", "FRIENDHISTORY_MENU_DISPLAY"));
		menuStates.Add(new MenuState(MenuType.SocialNetworking, "OnSocialNetworking", "IconDiffuse", "SNS_MENU_DISPLAY"));

		// Entries are collected first and removed afterwards because removing from menuStates
		// inside its own foreach would break the enumerator.
		List<MenuState> removeList = new List<MenuState>();
		foreach (MenuState state in menuStates) {
			if (state.gameConstantIndex <= 0) {
				removeList.Add(state);
			}
		}
		foreach (MenuState state in removeList) {
			menuStates.Remove(state);
		}

		// Sorts ascending by gameConstantIndex; List.Sort is not stable, so entries with equal
		// values can come out in either order.
		menuStates.Sort((x, y) => {
				int ix = x.gameConstantIndex;
				int iy = y.gameConstantIndex;
				if (ix < iy)
				{
					return -1;
				}
				if (ix > iy)
				{
					return 1;
				}

				return 0;
			});

		int count = 0;
		foreach (MenuState state in menuStates) {
			GameObject obj = Utility.Instantiate(bottunParent.gameObject, bottunBase);
			// Five columns 180 apart starting at x -360, rows 133 apart going down from y 180; for
			// example count 7 gives column 2, row 1, so position (0, 47).
			obj.transform.localPosition = new Vector3(-360 + (count % 5) * 180, 180 + (count / 5) * -133);
			obj.SetActive(true);

			UIButtonMessage message = obj.GetComponent<UIButtonMessage>();
			// Every generated button reports to OnButtonDefault, which tells them apart by
			// matching the sender against each entry's tweenIn object.
			message.functionName = "OnButtonDefault";

			UISprite childSprite = obj.GetComponentInChildren<UISprite>();
			childSprite.spriteName = state.spriteName;
			childSprite.MakePixelPerfect();

			iTweenSettingScale[] tweens = obj.GetComponents<iTweenSettingScale>();
			// The button needs exactly two scale tweens; the one keyed "ScaleIn" is taken as the
			// in tween and the other as the out tween.
			if (tweens != null && tweens.Length == 2) {
				// IN、OUTの順
				if (tweens[0].key == "ScaleIn") {
					state.tweenIn = tweens[0];
					state.tweenOut = tweens[1];
				} else {
					state.tweenIn = tweens[1];
					state.tweenOut = tweens[0];
				}
				// Starting at the out scale means the buttons begin collapsed until the first in
				// move.
				obj.transform.localScale = state.tweenOut.scale;
			} else {
				Debug.Log(obj);
			}

			count++;
		}

		// One EndMove call is expected per button, so the button count is the completion target.
		tweenNum = count;
	}

	/// <summary>
	/// The return button is moved on every in move, and on an out move only when no target was
	/// chosen, so leaving toward a content keeps it in place.
	/// </summary>
	internal void OnMove(bool dispIn)
	{
		if (dispIn || nextMenuType == MenuType.None) {
			mgr.returnButton.OnMove(dispIn, 0f);
		}
		// Paired with UnlockReturnButton in EndMove once all tweens have finished.
		mgr.LockReturnButton();

		this.dispIn = dispIn;
		tweenCount = 0;

		foreach (MenuState state in menuStates) {
			// Reactivation is needed because EndMove deactivates each button when its out tween
			// ends.
			state.tweenIn.gameObject.SetActive(true);

			if (dispIn == true) {
				// iTweenの対象のパラメーターは最初にセットされた値であるため移動
				state.tweenIn.transform.localScale = state.tweenOut.scale;

				state.tweenIn.StartITween();

				Debug.Log($"[{state.tweenIn.gameObject.name}]");
			} else {
				state.tweenOut.StartITween();
				Debug.Log($"[{state.tweenOut.gameObject.name}]");
			}

			// Only an unlocked entry records its collider state; a second OnMove before the first
			// finishes would otherwise see its own disabled collider and store LOCK_DESABLE,
			// leaving the button dead afterwards.
			if (state.state == LOCK_STATE.NON) {
				BoxCollider collider = state.tweenIn.gameObject.GetComponent<BoxCollider>();
				if (collider.enabled == true) {
					state.state = LOCK_STATE.LOCK;
				} else {
					state.state = LOCK_STATE.LOCK_DESABLE;
				}
				collider.enabled = false;
			}
		}

		// The mask collider is on while buttons animate and is turned off by EndMove when the last
		// tween reports.
		mgr.mMaskCollider.enabled = true;

		if (dispIn == true) {
			nextMenuType = MenuType.None;
		}
	}

	/// <summary>
	/// Takes the button object whose tween ended and counts it toward tweenNum.
	/// </summary>
	private void EndMove(GameObject obj)
	{
		tweenCount++;

		if (dispIn == false) {
			foreach (MenuState state in menuStates) {
				// After an out move only the button that just finished is hidden.
				if (state.tweenIn.gameObject == obj) {
					obj.SetActive(false);
				}
			}
		}

		// Once all buttons have reported, input is restored: colliders recorded as LOCK are
		// re-enabled, those recorded as LOCK_DESABLE stay off, and every entry returns to NON.
		if (tweenCount >= tweenNum) {
			mgr.mMaskCollider.enabled = false;
			foreach (MenuState state in menuStates) {
				BoxCollider collider = state.tweenIn.gameObject.GetComponent<BoxCollider>();

				if (state.state == LOCK_STATE.LOCK) {
					collider.enabled = true;
				}

				state.state = LOCK_STATE.NON;
			}

			mgr.UnlockReturnButton();

			if (dispIn == false) {
				// Set before the switch; only the default branch clears it again.
				GameManager.IsMenuToEachContent = true;

				// Most cases request a content change by class. Trade, Serial, Setup, Help and
				// SocialNetworking also return the parent to its home menu. The web view cases
				// bring the buttons back by themselves after the view closes.
				switch (nextMenuType)
				{
				case MenuType.Evlatro:
					{
						ContentManager.ReqChangeContentFromClass(typeof(OpenSpaceContent));
						break;
					}

				case MenuType.Mission:
					{
						ContentManager.ReqChangeContentFromClass(typeof(MissionSelectContent));
						break;
					}

				case MenuType.Platoon:
					{
						ContentManager.ReqChangeContentFromClass(typeof(RaidContent));
						break;
					}

				case MenuType.Gacha:
					{
						ContentManager.ReqChangeContentFromClass(typeof(GachaContent));
						break;
					}

				case MenuType.Shop:
					{
						ContentManager.ReqChangeContentFromClass(typeof(ShopContent));
						break;
					}

				case MenuType.Reinforce:
					{
						ContentManager.ReqChangeContentFromClass(typeof(ItemSynthContent));
						break;
					}

				case MenuType.Deck:
					{
						ContentManager.ReqChangeContentFromClass(typeof(DeckMakeContent));
						break;
					}

				case MenuType.Friend:
					{
						ContentManager.ReqChangeContentFromClass(typeof(FriendListContent));
						break;
					}

				case MenuType.Trade:
					{
						mgr.ChangeMenu(HomeAdditionalContent.MENU.HOME);
						break;
					}

				case MenuType.Mail:
					{
						ContentManager.ReqChangeContentFromClass(typeof(MailContent));
						break;
					}

				case MenuType.ItemBox:
					{
						ContentManager.ReqChangeContentFromClass(typeof(ItemBoxContent));
						break;
					}
				case MenuType.ReceiptBox:
					{
						ContentManager.ReqChangeContentFromClass(typeof(ReceiptBoxContent));
						break;
					}

				case MenuType.Profile:
					{
						ContentManager.ReqChangeContentFromClass(typeof(MyProfileContent));
						break;
					}

				case MenuType.Login:
					{
						ContentManager.ReqChangeContentFromClass(typeof(LoginBonusContent));
						break;
					}

				case MenuType.History:
					{
						ContentManager.ReqChangeContentFromClass(typeof(HistoryContent));
						break;
					}

				case MenuType.ClassPoint:
					{
						ContentManager.ReqChangeContentFromClass(typeof(RankingContent));
							
						break;
					}

				case MenuType.Ranking:
					{
						ContentManager.ReqChangeContentFromClass(typeof(SpecRankingContent));
						break;
					}
				case MenuType.News:
					{
						// Web views are added as content and watched by WaitWebViewClose, which
						// plays the buttons back in when the view closes.
						webView = WebView.Create();
						webView.Url = NetworkDefinition.GetInfoUrl("news.php");

						ContentManager.AddContent(webView.gameObject);
						StartCoroutine(WaitWebViewClose());
						break;
					}

				case MenuType.Serial:
					{
						ContentManager.ReqChangeContentFromClass(typeof(SerialIdInputContent));
						mgr.ChangeMenu(HomeAdditionalContent.MENU.HOME);

						break;
					}

				case MenuType.Share:
					{
						// 未対応
						break;
					}

				case MenuType.Setup:
					{
						ContentManager.ReqChangeContentFromClass(typeof(SettingContent));
						mgr.ChangeMenu(HomeAdditionalContent.MENU.HOME);

						break;
					}

				case MenuType.Help:
					{
						ContentManager.ReqChangeContentFromClass(typeof(HelpContent));
						mgr.ChangeMenu(HomeAdditionalContent.MENU.HOME);

						break;
					}

				case MenuType.Recommendation:
					{
						webView = WebView.Create();
						webView.Url = NetworkDefinition.GetHomepageUrl("?utm_source=FF_AGITO&utm_medium=app");

						ContentManager.AddContent(webView.gameObject);
						StartCoroutine(WaitWebViewClose());
						break;
					}

				case MenuType.Logout:
					{
						GameManager.GotoLogin();
						break;
					}

				case MenuType.NPCList:
					{
						ContentManager.ReqChangeContentFromClass(typeof(NPCListContent));
						break;
					}

				case MenuType.Calendar:
					{
						webView = WebView.Create(WebViewType.Calendar);
						webView.Url = NetworkDefinition.GetCalendarUrl("index.php");

						ContentManager.AddContent(webView.gameObject);
						StartCoroutine(WaitWebViewClose());
						break;
					}

				case MenuType.FriendHistory:
					{
						// Opens the friend list with a delivery object selecting its HistoryIn
						// sub-scene instead of the default entry.
						object deliveryInfo = new FriendListContentDelivery(FriendListContent.SubScene.HistoryIn);
						ContentManager.ReqChangeContentFromClass(typeof(FriendListContent), deliveryInfo);
						break;
					}

				case MenuType.SocialNetworking:
					{
						ContentManager.ReqChangeContentFromClass(typeof(SocialNetworkingContent));
						mgr.ChangeMenu(HomeAdditionalContent.MENU.HOME);

						break;
					}
					
				// Every other enum value has its own case, so this is reached only with None: an
				// out move with no chosen target clears the flag and returns the parent to its
				// home menu.
				default:
					GameManager.IsMenuToEachContent = false;
					mgr.ChangeMenu(HomeAdditionalContent.MENU.HOME);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Waits for the view to close, removes it from the content list, destroys it, clears the
	/// field, then calls OnMove(true), which plays the buttons in again and resets nextMenuType.
	/// </summary>
	private IEnumerator WaitWebViewClose()
	{
		yield return StartCoroutine(webView.WaitClose());

		ContentManager.RemoveContent(webView.gameObject);
		GameObject.Destroy(webView.gameObject);
		webView = null;

		OnMove(true);
	}

	/// <summary>
	/// Finds the entry whose button sent the message, stores its type and starts the out move; a
	/// sender matching no entry does nothing.
	/// </summary>
	private void OnButtonDefault(GameObject sender)
	{
		foreach (var menu in this.menuStates) {
			if (menu.tweenIn.gameObject == sender) {
				nextMenuType = menu.type;
				OnMove(false);
			}
		}
	}

	/// <summary>
	/// Each named handler below does the same as OnButtonDefault for one fixed menu type: it stores
	/// the target, then starts the out move.
	/// </summary>
	private void OnDeck()
	{
		Debug.Log("OnDeckIcon");
		nextMenuType = MenuType.Deck;
		OnMove(false);
	}

	private void OnFriend()
	{
		Debug.Log("OnFriendIcon");
		nextMenuType = MenuType.Friend;
		OnMove(false);
	}

	private void OnMail()
	{
		Debug.Log("OnMail");
		nextMenuType = MenuType.Mail;
		OnMove(false);
	}

	private void OnProfile()
	{
		Debug.Log("OnProfile");
		nextMenuType = MenuType.Profile;
		OnMove(false);
	}

	private void OnClassPoint()
	{
		Debug.Log("OnClassPoint");
		nextMenuType = MenuType.ClassPoint;
		OnMove(false);
	}

	private void OnRanking()
	{
		Debug.Log("OnRanking");
		nextMenuType = MenuType.Ranking;
		OnMove(false);
	}

	private void OnItemBox()
	{
		Debug.Log("OnItemBox");
		nextMenuType = MenuType.ItemBox;
		OnMove(false);
	}
	
	private void OnPresentBox()
	{
		Debug.Log("OnPresentBox");
		nextMenuType = MenuType.ReceiptBox;
		OnMove(false);
	}

	private void OnTrade()
	{
		Debug.Log("OnTrade");
		nextMenuType = MenuType.Trade;
		OnMove(false);
	}

	private void OnHistory()
	{
		Debug.Log("OnHistoryIcon");
		nextMenuType = MenuType.History;
		OnMove(false);
	}

	private void OnNews()
	{
		Debug.Log("OnNewsIcon");
		nextMenuType = MenuType.News;
		OnMove(false);
	}

	private void OnHelp()
	{
		Debug.Log("OnHelp");
		nextMenuType = MenuType.Help;
		OnMove(false);
	}

	private void OnSerial()
	{
		Debug.Log("OnSerial");
		nextMenuType = MenuType.Serial;
		OnMove(false);
	}

	private void OnLogin()
	{
		Debug.Log("OnLoginIcon");
		nextMenuType = MenuType.Login;
		OnMove(false);
	}

	private void OnShare()
	{
		Debug.Log("OnShareIcon");
		nextMenuType = MenuType.Share;
		OnMove(false);
	}

	private void OnSetup()
	{
		Debug.Log("OnSetupIcon");
		nextMenuType = MenuType.Setup;
		OnMove(false);
	}

	private void OnRecommendation()
	{
		Debug.Log("OnRecommendationIcon");
		nextMenuType = MenuType.Recommendation;
		OnMove(false);
	}

	/// <summary>
	/// With the debug menu flag on, enables every button's collider and sets its first child sprite
	/// to white.
	/// </summary>
	private void OnEnableMenu()
	{
		Debug.Log("OnEnableMenu");

		// デバックメニューが有効なら
		if (GlobalDefinition.DEBUG_MENU == true) {
			foreach (MenuState state in menuStates) {
				BoxCollider collider = state.tweenIn.gameObject.GetComponent<BoxCollider>();
				collider.enabled = true;
				var spriteList = state.tweenIn.gameObject.GetComponentsInChildren<UISprite>();
				spriteList[0].color = Color.white;
			}
		}
	}

	private void OnNPCList()
	{
		Debug.Log("OnNPCListIcon");
		nextMenuType = MenuType.NPCList;
		OnMove(false);
	}

	private void OnCalendar()
	{
		Debug.Log("OnCalendar");
		nextMenuType = MenuType.Calendar;
		OnMove(false);
	}

	private void OnFriendHistory()
	{
		Debug.Log("OnFriendHistory");
		nextMenuType = MenuType.FriendHistory;
		OnMove(false);
	}
	
	private void OnSocialNetworking()
	{
		Debug.Log("OnSocialNetworking");
		nextMenuType = MenuType.SocialNetworking;
		OnMove(false);
	}


	/// <summary>
	/// Debug-only buttons, each 80 by 80, placed 100 pixels in from the right edge at heights 20
	/// and 150.
	/// </summary>
	private void OnGUI() {
		if (GlobalDefinition.DEBUG_MENU == true) {
			if (GUI.Button(new Rect(Screen.width - 100, 20, 80, 80), "LogOut")) {
				GameManager.GotoLogin();
			}
			if (GUI.Button(new Rect(Screen.width - 100, 150, 80, 80), "DumpLog")) {
				GameManager.DumpLog();
			}
		}
    }
}
