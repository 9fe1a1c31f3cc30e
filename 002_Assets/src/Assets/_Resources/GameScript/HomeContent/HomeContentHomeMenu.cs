/*
 * Drives the home screen's menu layer: a scrolling column of side buttons, a status window, a menu
 * button group and the top and bottom icon menus, all slid in and out together. Start sorts and
 * places the side buttons, scales the clip area to the resolution, waits for the top menu and then
 * locks every button. A button press runs one of the On… handlers, which stores a pending
 * destination and calls OnMove(false). EndMove counts finished tweens; when the set is done it
 * either unlocks the buttons after showing, or carries out the stored destination after hiding.
 * The per-button lock state list is kept index-parallel to the sorted button list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

internal sealed class HomeContentHomeMenu : MonoBehaviour
{
    /// <summary>
    /// Banner jump prefixes checked by OnButtonBanner; a target must start with one of them, so
    /// "https:" needs its own entry because "https:" does not begin with "http:".
    /// </summary>
    private const string JUMP_TRGET_URL_ABSOLUTE = "http:";
    private const string JUMP_TRGET_URL_ABSOLUTE_S = "https:";
    private const string JUMP_TRGET_URL_RELATIVE = "urlrel:";
    private const string JUMP_TRGET_MENU = "menu:";

    [SerializeField]
    private UIRootEx uiRoot;

    [SerializeField]
    private UICamera uiCamera;

    [SerializeField]
    private UIPanel sidePanel;

    [SerializeField]
    private GameObject rightSideGroup;

    [SerializeField]
    private TweenAlpha sideMenuArrowTopFade;

    [SerializeField]
    private TweenAlpha sideMenuArrowBottomFade;

    [SerializeField]
    private TweenAlpha sideMenuArrowBGTopFade;

    [SerializeField]
    private TweenAlpha sideMenuArrowBGBottomFade;

    [SerializeField]
    private UIDraggablePanel sideDraggablePanel;

    /// <summary>
    /// Vertical step between side buttons: button i sits at y = rightSideGroupOffsetY * i, and the
    /// same value sets the scroll bounds and bottom arrow limit.
    /// </summary>
    [SerializeField]
    private float rightSideGroupOffsetY;

    [SerializeField]
    private UIPanel clipPanel;

    [SerializeField]
    private BoxCollider dragArea;

    [SerializeField]
    private TweenPosSprite menuButtonGroup;

    [SerializeField]
    private TweenPosSprite statusWindow;

    [SerializeField]
    private HomeContentHomeDownMenu downMenu;

    [SerializeField]
    private HomeContentHomeTopMenu topMenu;

    /// <summary>
    /// Parent home controller found in Start; owns the mask collider, overlay flag, menu switching
    /// and the menu button lock.
    /// </summary>
    private HomeAdditionalContent mgr;

    /// <summary>
    /// Objects that receive DispIn/DispOut on every move; Start adds only the status window, and
    /// its count is part of the tween total EndMove waits for.
    /// </summary>
    private List<GameObject> moveObjList;

    /// <summary>
    /// Side buttons that have a child widget named "ButtonBase"; the widget is used to test
    /// visibility inside the side panel.
    /// </summary>
    private Dictionary<TweenPosButtonColor, UIWidget> sideButtons;

    /// <summary>
    /// Number of side buttons animated by the current move (those visible before the first hidden
    /// one); added into EndMove's expected tween count.
    /// </summary>
    private int sideButtonMoveNum;

    /// <summary>
    /// Tween count reported by the bottom menu for the current move; also part of EndMove's
    /// expected total, and zeroed by DownMenuHide.
    /// </summary>
    private int downButtonMoveNum;

    private int topButtonMoveNum;

    private int leftButtonMoveNum;

    /// <summary>
    /// Finished tweens seen by EndMove since the last move began; reset to 0 by OnMoveCoroutine.
    /// </summary>
    private int tweenCount;

    /// <summary>
    /// True while the menu is shown or moving in; Update only manages the scroll arrows while this
    /// is set.
    /// </summary>
    private bool dispIn;

    private bool sideMenuArrowTopDispIn;

    private bool sideMenuArrowBottomDispIn;

    /// <summary>
    /// Set by OnMenu; makes a hide end at once in EndMove and switch to the OTHER menu instead of a
    /// content change.
    /// </summary>
    private bool menu;

    private bool nextMenuMap;

    /// <summary>
    /// True from the start of a move until EndMove sees it finish; IsMoveEnd reports its inverse.
    /// </summary>
    private bool isMoveFlag;

    /// <summary>
    /// Pending web page to open after the menu hides; EndMove checks it after the menu and map
    /// flags and resets it to NONE before opening.
    /// </summary>
    private WEBVIEW_STATE nextWebView;

    private ShopContent.SubScene nextShopContentSubScene = ShopContent.SubScene.Max;

    /// <summary>
    /// Address kept for the ABSSOLUTE and RELATIVE web views; cleared once the view is created.
    /// </summary>
    private string nextWebViewTagetName;

    private FRIEND_STATE nextFriendScenes;

    private RAID_STATE nextRaid;

    private SERIALID_STATE nextSerialId;

    private LIMITEDMISSION_STATE nextLimitedMission;

    /// <summary>
    /// Content class to switch to after the hide finishes; read by EndMove and
    /// ChangeContentAfterFadeOut.
    /// </summary>
    private Type nextContent;

    /// <summary>
    /// Side buttons after Guild filtering, sorted by the two-digit number in their names;
    /// RIGHT_MENU_BUTTON values index into this order.
    /// </summary>
    private List<TweenPosButtonColor> list;

    /// <summary>
    /// Lock state per entry of list, same index; see LOCK_STATE for how lock and disable combine.
    /// </summary>
    private List<LOCK_STATE> buttonListLockState;

    /// <summary>
    /// The single finger-tap hint currently shown; NaviIconOff destroys it before a new one is
    /// made.
    /// </summary>
    private GameObject tapObject;

    /// <summary>
    /// Set while a tutorial state save is in flight and cleared by its callback;
    /// ChangeContentAfterFadeOut waits on it so the content change follows the save.
    /// </summary>
    private bool isSaveTutorial;

    /// <summary>
    /// Stops a second content-change coroutine from starting if EndMove reaches that branch again.
    /// </summary>
    private bool isChangeContent;

    /// <summary>
    /// True while a Scroll coroutine runs; further Scroll requests return at once until it ends.
    /// </summary>
    private bool isScroll;

    private WebView webView;

    /// <summary>
    /// Optional veto for OnMap: if set and it returns false, the map press does nothing.
    /// </summary>
    internal ButtonCallBack OnMapCallBack;

    /// <summary>
    /// Becomes true only at the end of Start, after the top menu has finished its own start.
    /// </summary>
    internal bool isStart { get; private set; }

    /// <summary>
    /// When set, a show move leaves the menu button group in place, side delays start at 0 and
    /// EndMove expects one tween fewer; EndMove clears it when the move completes.
    /// </summary>
    public bool isSkipOpenMenuButton { get; set; }

    private void Awake()
    {
        // The status window stays hidden until the first move; OnMoveCoroutine activates it.
        statusWindow.gameObject.SetActive(false);
        isSkipOpenMenuButton = false;
    }

    /// <summary>
    /// Builds the side menu over several frames and ends with every button locked, so nothing is
    /// pressable until a show move completes in EndMove.
    /// </summary>
    private IEnumerator Start()
    {
        mgr = NGUITools.FindInParents<HomeAdditionalContent>(transform.parent.gameObject);
        moveObjList = new List<GameObject>();
        sideButtons = new Dictionary<TweenPosButtonColor, UIWidget>();
        string prefix = "Button(";
        TweenPosButtonColor[] componentsInChildren = rightSideGroup.GetComponentsInChildren<TweenPosButtonColor>();

        list = new List<TweenPosButtonColor>(componentsInChildren);
        // Guild buttons are hidden and dropped when the GUILD_MENU_DISPLAY constant is 0; i is
        // stepped back after RemoveAt so the element that shifted into slot i is not skipped.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].name.IndexOf("Guild") >= 0 && Database<GameConstantDatabase, GameConstantData>.Get("GUILD_MENU_DISPLAY").IntValue == 0)
            {
                list[i].gameObject.SetActive(false);
                list.RemoveAt(i);
                i--;
            }
        }

        // Orders buttons by the two characters after "Button(", e.g. "Button(03)" gives 3;
        // int.Parse throws if those characters are not digits or the name is too short.
        list.Sort(delegate (TweenPosButtonColor x, TweenPosButtonColor y)
        {
            int xNum = int.Parse(x.name.Substring(prefix.Length, 2));
            int yNum = int.Parse(y.name.Substring(prefix.Length, 2));
            if (xNum < yNum)
            {
                return -1;
            }
            if (xNum > yNum)
            {
                return 1;
            }
            return 0;
        });
        // One NON entry per remaining button, keeping the lock list the same length and order as
        // list.
        buttonListLockState = new List<LOCK_STATE>();
        for (int i = 0; i < list.Count; i++)
        {
            buttonListLockState.Add(LOCK_STATE.NON);
        }

        TutorialBasicStep tutLocal = (TutorialBasicStep)GameManager.GetTutorialState(TutorialType.Basic);
        Debug.Log("***tutLocal=" + tutLocal);

        int sidemenuBtnNum = 0;
        list.ForEach(delegate (TweenPosButtonColor obj)
        {
            // Stacks the buttons by index: with an offset of -100, the first three land at y 0,
            // -100 and -200.
            obj.transform.localPosition = new Vector3(0f, (float)rightSideGroupOffsetY * sidemenuBtnNum, 0f);
            sidemenuBtnNum++;
            UIWidget[] componentsInChildren2 = obj.gameObject.GetComponentsInChildren<UIWidget>();
            UIWidget value = Array.Find<UIWidget>(componentsInChildren2, (UIWidget target) => target.name == "ButtonBase");
            if (value != null)
            {
                sideButtons.Add(obj, value);
            }
            // Start point three screen heights below, so each side button begins off screen before
            // its first DispIn.
            obj.Init(new Vector2(0f, -(float)Screen.height * 3f));
        });

        yield return null;

        // 最初のメニューボタングループ
        menuButtonGroup.Init(new Vector2(menuButtonGroup.transform.localPosition.x, -(float)Screen.height * 0.5f));

        // The status window starts one screen width to the left and reports its tween end to this
        // object.
        statusWindow.Init(new Vector2(-Screen.width, statusWindow.transform.localPosition.y));
        statusWindow.SetEndTarget(gameObject);
        moveObjList.Add(statusWindow.gameObject);

        yield return null;

        // リサイズ対応
        clipPanel.clipRange = new Vector4(clipPanel.clipRange.x, clipPanel.clipRange.y * uiRoot.ResolutionCorrespondenceRate, clipPanel.clipRange.z, clipPanel.clipRange.w * uiRoot.ResolutionCorrespondenceRate);
        // Spring bounds follow the total column height: with offset -100 and 6 buttons the minimum
        // y offset is 590 and the maximum 610.
        sideDraggablePanel.springBoundsOffsetMin = new Vector3(0f, -rightSideGroupOffsetY * sidemenuBtnNum - 10f, 0f);
        sideDraggablePanel.springBoundsOffsetMax = new Vector3(0f, -rightSideGroupOffsetY * sidemenuBtnNum + 10f, 0f);
        TweenPosition sideMenuTweenPos = sideMenuArrowBottomFade.gameObject.GetComponent<TweenPosition>();
        // The bottom arrow's slide path is scaled by the same resolution rate as the clip range.
        sideMenuTweenPos.from = new Vector3(sideMenuTweenPos.from.x, sideMenuTweenPos.from.y * uiRoot.ResolutionCorrespondenceRate, sideMenuTweenPos.from.z);
        sideMenuTweenPos.to = new Vector3(sideMenuTweenPos.to.x, sideMenuTweenPos.to.y * uiRoot.ResolutionCorrespondenceRate, sideMenuTweenPos.to.z);

        // Blocks until the top menu reports its start done, since LockAllButton also locks the top
        // menu's icons.
        while (!topMenu.isStartEnd)
        {
            yield return null;
        }
        isStart = true;
        LockAllButton();
    }

    /// <summary>
    /// Fades each scroll arrow only when its visibility changes; the DispIn flags stop Play being
    /// called again every frame.
    /// </summary>
    private void Update()
    {
        if (!dispIn)
        {
            return;
        }
        if (IsViewSideMenuArrowTop && !sideMenuArrowTopDispIn)
        {
            sideMenuArrowTopFade.Play(true);
            sideMenuArrowTopDispIn = true;
        }
        else if (!IsViewSideMenuArrowTop && sideMenuArrowTopDispIn)
        {
            sideMenuArrowTopFade.Play(false);
            sideMenuArrowTopDispIn = false;
        }
        if (IsViewSideMenuArrowBottom && !sideMenuArrowBottomDispIn)
        {
            sideMenuArrowBottomFade.Play(true);
            sideMenuArrowBottomDispIn = true;
        }
        else if (!IsViewSideMenuArrowBottom && sideMenuArrowBottomDispIn)
        {
            sideMenuArrowBottomFade.Play(false);
            sideMenuArrowBottomDispIn = false;
        }
    }

    /// <summary>
    /// Re-enables every side button: white tint, click target restored, and press scale, color and
    /// sound behaviour turned on; only the disable half of each lock state is cleared, so a locked
    /// button stays locked.
    /// </summary>
    internal void EnableRightMenuAll()
    {
        int listCounter = 0;
        foreach (TweenPosButtonColor buttonColor in list)
        {
            TweenColor.Begin(buttonColor.gameObject, 0f, Color.white);
            buttonColor.ClickTarget = gameObject;
            buttonColor.gameObject.GetComponent<UIButtonScaleDragCancel>().enabled = true;
            buttonColor.gameObject.GetComponent<UIButtonColorEx>().enabled = true;
            buttonColor.gameObject.GetComponent<UIButtonSoundEx>().enabled = true;
            if (buttonListLockState[listCounter] == LOCK_STATE.DISABLE)
            {
                buttonListLockState[listCounter] = LOCK_STATE.NON;
            }
            else if (buttonListLockState[listCounter] == LOCK_STATE.LOCK_AND_DISABLE)
            {
                buttonListLockState[listCounter] = LOCK_STATE.LOCK;
            }
            listCounter++;
        }
        // The arrows are tinted white while their current alpha is kept, so a running fade is not
        // reset.
        float fadeA = sideMenuArrowTopFade.gameObject.GetComponent<UISprite>().color.a;
        Color col = Color.white;
        col.a = fadeA;
        sideMenuArrowTopFade.gameObject.GetComponent<UISprite>().color = col;

        fadeA = sideMenuArrowBottomFade.gameObject.GetComponent<UISprite>().color.a;
        col = Color.white;
        col.a = fadeA;
        sideMenuArrowBottomFade.gameObject.GetComponent<UISprite>().color = col;
    }

    /// <summary>
    /// Greys out every side button and removes its click target; the lock half of each state is
    /// kept, so NON becomes DISABLE and LOCK becomes LOCK_AND_DISABLE.
    /// </summary>
    internal void DisableRightMenuAll()
    {
        int listCounter = 0;
        foreach (TweenPosButtonColor buttonColor in list)
        {
            TweenColor.Begin(buttonColor.gameObject, 0f, Color.gray);
            buttonColor.ClickTarget = null;
            buttonColor.gameObject.GetComponent<UIButtonScaleDragCancel>().enabled = false;
            buttonColor.gameObject.GetComponent<UIButtonColorEx>().enabled = false;
            buttonColor.gameObject.GetComponent<UIButtonSoundEx>().enabled = false;
            if (buttonListLockState[listCounter] == LOCK_STATE.NON)
            {
                buttonListLockState[listCounter] = LOCK_STATE.DISABLE;
            }
            else if (buttonListLockState[listCounter] == LOCK_STATE.LOCK)
            {
                buttonListLockState[listCounter] = LOCK_STATE.LOCK_AND_DISABLE;
            }
            listCounter++;
        }
        float fadeA = sideMenuArrowTopFade.gameObject.GetComponent<UISprite>().color.a;
        Color col = Color.gray;
        col.a = fadeA;
        sideMenuArrowTopFade.gameObject.GetComponent<UISprite>().color = col;

        fadeA = sideMenuArrowBottomFade.gameObject.GetComponent<UISprite>().color.a;
        col = Color.gray;
        col.a = fadeA;
        sideMenuArrowBottomFade.gameObject.GetComponent<UISprite>().color = col;
    }

    /// <summary>
    /// Greys out all side buttons and then re-enables only the one at position idx in the sorted
    /// list, for guided steps.
    /// </summary>
    internal void LightRightMenu(RIGHT_MENU_BUTTON idx)
    {
        DisableRightMenuAll();
        int listCounter = 0;
        foreach (TweenPosButtonColor buttonColor in list)
        {
            if (listCounter == (int)idx)
            {
                TweenColor.Begin(buttonColor.gameObject, 0f, Color.white);
                buttonColor.ClickTarget = gameObject;
                buttonColor.gameObject.GetComponent<UIButtonScaleDragCancel>().enabled = true;
                buttonColor.gameObject.GetComponent<UIButtonColorEx>().enabled = true;
                buttonColor.gameObject.GetComponent<UIButtonSoundEx>().enabled = true;
                if (buttonListLockState[listCounter] == LOCK_STATE.DISABLE)
                {
                    buttonListLockState[listCounter] = LOCK_STATE.NON;
                }
                else if (buttonListLockState[listCounter] == LOCK_STATE.LOCK_AND_DISABLE)
                {
                    buttonListLockState[listCounter] = LOCK_STATE.LOCK;
                }
                break;
            }
            listCounter++;
        }
        // Buttons past GACHA are scrolled into view: ABILITY (5) asks Scroll for y = (5 - 2) * 150
        // = 450.
        if (idx > HomeContentHomeMenu.RIGHT_MENU_BUTTON.GACHA)
        {
            StartCoroutine(Scroll((float)(((int)idx - 2) * 150), 1f));
        }
    }

    /// <summary>
    /// Turns off every side button collider and marks them locked while keeping their disable flag,
    /// then locks the parent menu button and the bottom and top icons.
    /// </summary>
    internal void LockAllButton()
    {
        int listCounter = 0;
        foreach (TweenPosButtonColor buttonColor in list)
        {
            if (buttonListLockState[listCounter] == LOCK_STATE.NON)
            {
                buttonListLockState[listCounter] = LOCK_STATE.LOCK;

                // Logs an error when a button still marked NON already had its collider off.
                if (!buttonColor.gameObject.GetComponent<BoxCollider>().enabled)
                {
                    Debug.LogError("old code");
                }
            }
            else if (buttonListLockState[listCounter] == LOCK_STATE.DISABLE)
            {
                buttonListLockState[listCounter] = LOCK_STATE.LOCK_AND_DISABLE;
            }
            buttonColor.gameObject.GetComponent<BoxCollider>().enabled = false;
            listCounter++;
        }
        mgr.LockMenuButton();
        downMenu.LockIconAll();
        topMenu.LockIconAll();
    }

    /// <summary>
    /// Unlocks one object, trying the parent's menu button first, then the bottom and top icons,
    /// then the side buttons; side buttons get their collider back and lose only the lock half of
    /// their state.
    /// </summary>
    internal void UnlockButton(GameObject obj)
    {
        if (mgr.UnlockMenuButton(obj))
        {
            return;
        }
        // With &&, topMenu.UnlockIcon runs only when downMenu.UnlockIcon returned true, and the
        // side-button search is skipped only when both return true.
        if (downMenu.UnlockIcon(obj) && topMenu.UnlockIcon(obj))
        {
            return;
        }
        int listCounter = 0;
        foreach (TweenPosButtonColor buttonColor in list)
        {
            if (obj == buttonColor.gameObject)
            {
                obj.gameObject.GetComponent<BoxCollider>().enabled = true;
                if (buttonListLockState[listCounter] == LOCK_STATE.LOCK)
                {
                    buttonListLockState[listCounter] = LOCK_STATE.NON;
                }
                else if (buttonListLockState[listCounter] == LOCK_STATE.LOCK_AND_DISABLE)
                {
                    buttonListLockState[listCounter] = LOCK_STATE.DISABLE;
                }
                break;
            }
            listCounter++;
        }
    }

    /// <summary>
    /// Puts a finger-tap hint on the side button at position idx, replacing any earlier hint.
    /// </summary>
    internal void NaviRightMenuOn(RIGHT_MENU_BUTTON idx)
    {
        int listCounter = 0;
        NaviIconOff();
        foreach (TweenPosButtonColor buttonColor in list)
        {
            if (listCounter == (int)idx)
            {
                tapObject = MenuUtility.FingerTapToButtonCreate(buttonColor.gameObject);
                break;
            }
            listCounter++;
        }
        // Uses 200 per step rather than LightRightMenu's 150: QUEST (8) asks for 1200, which
        // Scroll caps at 600.
        if (idx > HomeContentHomeMenu.RIGHT_MENU_BUTTON.GACHA)
        {
            StartCoroutine(Scroll((float)(((int)idx - 2) * 200), 1f));
        }
    }

    /// <summary>
    /// Puts a finger-tap hint on a bottom menu icon and raises the hint sprite's depth to 54.
    /// </summary>
    internal void NaviDownMenuOn(int idx)
    {
        NaviIconOff();
        GameObject iconObject = downMenu.GetIconObject(idx);
        tapObject = MenuUtility.FingerTapToButtonCreate(iconObject);
        Transform transform = tapObject.transform;
        // The hint sprite is taken four first-child levels down; GetChild(0) throws if the created
        // hint is shallower than that.
        for (int i = 0; i < 4; i++)
        {
            transform = transform.GetChild(0);
        }
        UISprite component = transform.GetComponent<UISprite>();
        component.depth = 54;
    }

    internal void NaviIconOff()
    {
        if (tapObject != null)
        {
            UnityEngine.Object.Destroy(tapObject);
            tapObject = null;
        }
    }

    /// <summary>
    /// Moves the side panel to y over sec seconds of wall-clock time while shifting its clip centre
    /// the opposite way, so the visible window follows the content.
    /// </summary>
    private IEnumerator Scroll(float y, float sec)
    {
        if (isScroll)
        {
            yield break;
        }
        isScroll = true;
        // Targets above 600 are capped, e.g. a request for 1200 ends at 600.
        if (y > 600f)
        {
            y = 600f;
        }
        DateTime time = DateTime.Now.AddSeconds(sec);
        Vector3 startPos = sideDraggablePanel.transform.localPosition;
        Vector4 startRange = sideDraggablePanel.panel.clipRange;
        while (time > DateTime.Now)
        {
            // rate goes from 0 to 1 as the end time nears; halfway through a 1 s scroll it is
            // about 0.5.
            float rate = 1f - (float)((time - DateTime.Now).TotalSeconds / sec);
            Vector3 pos = sideDraggablePanel.transform.localPosition;
            pos.y = startPos.y + (y - startPos.y) * rate;
            sideDraggablePanel.transform.localPosition = pos;
            Vector4 range = sideDraggablePanel.panel.clipRange;
            range.y = startRange.y + (-y - 250f - startRange.y) * rate;
            sideDraggablePanel.panel.clipRange = range;
            yield return null;
        }
        // Snaps to the exact target after the loop; for y = 450 the panel ends at 450 and the clip
        // centre at -700.
        Vector3 pos2 = sideDraggablePanel.transform.localPosition;
        pos2.y = y;
        sideDraggablePanel.transform.localPosition = pos2;
        Vector4 range2 = sideDraggablePanel.panel.clipRange;
        range2.y = -y - 250f;
        sideDraggablePanel.panel.clipRange = range2;
        isScroll = false;
        yield break;
    }

    internal void OnMove(bool dispIn)
    {
        StartCoroutine(OnMoveCoroutine(dispIn));
    }

    /// <summary>
    /// Starts a show (true) or hide (false) move; the tut flag is set when hiding with an OTHER
    /// menu pending or when showing after the OTHER menu.
    /// </summary>
    private IEnumerator OnMoveCoroutine(bool dispIn)
    {
        bool tut = false;
        if (!dispIn)
        {
            if (menu)
            {
                tut = true;
            }
        }
        else if (mgr.menuPrev == HomeAdditionalContent.MENU.OTHER)
        {
            tut = true;
        }
        // Starts only if no move is running or the direction is reversed, and while no
        // drag-finished handler is set on the side panel.
        if ((IsMoveEnd() || this.dispIn != dispIn) && sideDraggablePanel.onDragFinished == null)
        {
            if (!dispIn)
            {
                // Before hiding, the overlay is raised and the coroutine waits until the current
                // home content stops polling.
                mgr.isOverlay = true;
                HomeContent homeContent = ContentManager.NowContent as HomeContent;
                while (homeContent != null && homeContent.IsPoling)
                {
                    yield return null;
                }
            }
            statusWindow.gameObject.SetActive(true);
            mgr.mMaskCollider.enabled = true;
            // Everything is locked for the move; EndMove unlocks buttons as their tweens finish.
            LockAllButton();
            // Waits for drag momentum to stop so the buttons do not animate while the panel is
            // still coasting.
            while (sideDraggablePanel.currentMomentum != Vector3.zero)
            {
                yield return null;
            }
            isMoveFlag = true;
            this.dispIn = dispIn;
            tweenCount = 0;
            // In tut mode objects are only activated, with no DispIn/DispOut message, so they do
            // not animate.
            if (tut)
            {
                foreach (GameObject moveObj in moveObjList)
                {
                    if (!(moveObj == null))
                    {
                        moveObj.SetActive(true);
                        if (moveObj == statusWindow.gameObject)
                        {
                            statusWindow.GetComponentInChildren<MenuStatusUserDataGauge>().Update();
                        }
                    }
                }
            }
            else
            {
                foreach (GameObject moveObj in moveObjList)
                {
                    moveObj.SetActive(true);
                    moveObj.SendMessage(dispIn ? "DispIn" : "DispOut");
                    if (moveObj == statusWindow.gameObject)
                    {
                        statusWindow.GetComponentInChildren<MenuStatusUserDataGauge>().Update();
                    }
                }
            }
            sideButtonMoveNum = 0;
            if (!tut)
            {
                // Counts side buttons visible in the panel in enumeration order, stopping at the
                // first one outside it; only those are animated and counted.
                foreach (KeyValuePair<TweenPosButtonColor, UIWidget> kv in sideButtons)
                {
                    kv.Key.gameObject.SetActive(true);
                    kv.Key.ResetPos(true);
                    if (sidePanel.IsVisible(kv.Value))
                    {
                        sideButtonMoveNum++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (!tut)
            {
                downButtonMoveNum = downMenu.OnMove(dispIn);
                topButtonMoveNum = topMenu.OnMove(dispIn);
                Debug.Log("topButtonMoveNum:" + topButtonMoveNum);
            }
            // Stagger step of 0.05 s between side buttons.
            float num = 0.05f;
            float num2;
            if (dispIn)
            {
                if (!isSkipOpenMenuButton)
                {
                    menuButtonGroup.OnMove(dispIn, 0f);
                    num2 = num * 2f;
                }
                else
                {
                    num2 = 0f;
                }
            }
            else
            {
                // When hiding, delays run backwards so the last visible button leaves first and
                // the menu group leaves last: with 4 buttons the delays are 0.15, 0.10, 0.05, 0.00
                // and the group 0.20.
                num2 = num * (sideButtonMoveNum - 1);
                menuButtonGroup.OnMove(dispIn, num2 + num);
            }
            if (!tut)
            {
                foreach (KeyValuePair<TweenPosButtonColor, UIWidget> kv2 in sideButtons)
                {
                    if (sidePanel.IsVisible(kv2.Value))
                    {
                        kv2.Key.OnMove(dispIn, num2);
                        if (dispIn)
                        {
                            // When showing, delays rise from 0.1 (or 0 with the skip flag): 0.10,
                            // 0.15, 0.20 and so on.
                            num2 += num;
                        }
                        else
                        {
                            num2 -= num;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // Arrows fade in only if the panel position calls for them; their backgrounds always
            // follow the move direction.
            if (dispIn)
            {
                if (IsViewSideMenuArrowTop)
                {
                    sideMenuArrowTopFade.Play(true);
                    sideMenuArrowTopDispIn = true;
                }
                if (IsViewSideMenuArrowBottom)
                {
                    sideMenuArrowBottomFade.Play(true);
                    sideMenuArrowBottomDispIn = true;
                }
                sideMenuArrowBGTopFade.Play(true);
                sideMenuArrowBGBottomFade.Play(true);
            }
            else
            {
                if (IsViewSideMenuArrowTop)
                {
                    sideMenuArrowTopFade.Play(false);
                    sideMenuArrowTopDispIn = false;
                }
                if (IsViewSideMenuArrowBottom)
                {
                    sideMenuArrowBottomFade.Play(false);
                    sideMenuArrowBottomDispIn = false;
                }
                sideMenuArrowBGTopFade.Play(false);
                sideMenuArrowBGBottomFade.Play(false);
            }
        }
        yield break;
    }

    /// <summary>
    /// Called with the object whose tween just finished; counts it, unlocks it and, once the move
    /// is complete, either finishes a show or carries out the pending destination after a hide.
    /// </summary>
    private void EndMove(object endTarget)
    {
        // Same conditions as OnMoveCoroutine, split up: tut for showing after the OTHER menu,
        // noAnimMove for hiding with OTHER pending; either one completes the move on the first
        // call.
        bool tut = false;
        bool noAnimMove = false;
        if (!dispIn)
        {
            if (menu)
            {
                noAnimMove = true;
            }
        }
        else if (mgr.menuPrev == HomeAdditionalContent.MENU.OTHER)
        {
            tut = true;
        }
        GameObject gameObject = endTarget as GameObject;
        tweenCount++;
        Debug.Log(string.Concat(new object[]
        {
            "tweenCount:",
            tweenCount,
            "/",
            moveObjList.Count + sideButtonMoveNum + downButtonMoveNum,
            "[",
            gameObject.name,
            "]"
        }));

        // サイドメニューボタン
        TweenPosButtonColor component = gameObject.GetComponent<TweenPosButtonColor>();
        // Side buttons are deactivated once they have slid out.
        if (component != null && sideButtons.ContainsKey(component) && !dispIn)
        {
            gameObject.SetActive(false);
        }

        if (tut)
        {
            downMenu.EndMove(dispIn, gameObject);
            topMenu.EndMove(dispIn, gameObject);
        }

        UnlockButton(gameObject);
        topMenu.UnlockIcon(gameObject);
        // Expected total: the move objects plus animated side and bottom buttons, e.g. 1 + 5 + 4 =
        // 10, or 9 with the skip flag set.
        int tweencountend = moveObjList.Count + sideButtonMoveNum + downButtonMoveNum;
        if (isSkipOpenMenuButton)
        {
            tweencountend--;
        }
        if (tut || noAnimMove || tweenCount >= tweencountend)
        {
            isSkipOpenMenuButton = false;
            // No animation ran in tut mode, so all icons and every visible side button are
            // unlocked here directly.
            if (tut)
            {
                downMenu.EnableIconAll();
                topMenu.UnlockIconAll();

                // サイドメニューボタン
                foreach (KeyValuePair<TweenPosButtonColor, UIWidget> keyValuePair in sideButtons)
                {
                    if (sidePanel.IsVisible(keyValuePair.Value))
                    {
                        if (keyValuePair.Key.gameObject)
                        {
                            UnlockButton(keyValuePair.Key.gameObject);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                mgr.menuPrev = HomeAdditionalContent.MENU.NONE;
            }
            mgr.mMaskCollider.enabled = false;
            isMoveFlag = false;
            if (dispIn)
            {
                mgr.isOverlay = false;
            }
            else
            {
                // The branches below run in priority order, so a pending menu or map change wins
                // over any web view or content change.
                NaviIconOff();
                if (menu)
                {
                    menu = false;
                    mgr.ChangeMenu(HomeAdditionalContent.MENU.OTHER);
                }
                else if (nextMenuMap)
                {
                    nextMenuMap = false;
                    mgr.ChangeMenu(HomeAdditionalContent.MENU.MAP);
                }
                else if (nextWebView == WEBVIEW_STATE.SCHEDULE)
                {
                    nextWebView = WEBVIEW_STATE.NONE;
                    // Records the first schedule entry not yet viewed and saves the updated flags;
                    // List.Find returns 0 when the id is absent.
                    List<int> ifl = new List<int>(SaveDataManager.Data.infomationViewFlag);
                    string url = string.Empty;
                    foreach (MaintenanceInfoData data in GameManager.HomeInfoData.Value.GetEnableScheduleInfoList())
                    {
                        url = data.url;
                        int num = ifl.Find((int r) => r == data.id);
                        if (num == 0)
                        {
                            SaveData saveData = SaveDataManager.Current;
                            ifl.Add(data.id);
                            saveData.infomationViewFlag = ifl.ToArray();
                         
							// Save
							SaveDataManager.Current = saveData;
							SaveDataManager.Save();
                            break;
                        }
                    }
                    // url keeps the first unseen entry's address, or the last entry's if all were
                    // seen; with no entries it falls back to "index.php".
                    if (string.IsNullOrEmpty(url))
                    {
                        url = "index.php";
                    }
                    webView = WebView.Create(WebViewType.Calendar);
                    webView.Url = NetworkDefinition.GetCalendarUrl(url);
                    
                    nextWebView = WEBVIEW_STATE.NONE;
                    ContentManager.AddContent(webView.gameObject);
                    StartCoroutine(WaitWebViewClose());
                }
                else if (nextWebView == WEBVIEW_STATE.IMPORTANT)
                {
                    nextWebView = WEBVIEW_STATE.NONE;
                    List<int> ifl2 = new List<int>(SaveDataManager.Data.infomationViewFlag);
                    string url2 = string.Empty;
                    foreach (MaintenanceInfoData data2 in GameManager.HomeInfoData.Value.GetEnableImportantInfoList())
                    {
                        url2 = data2.url;
                        int num2 = ifl2.Find((int r) => r == data2.id);
                        if (num2 == 0)
                        {
                            SaveData saveData2 = SaveDataManager.Current;
                            ifl2.Add(data2.id);
                            saveData2.infomationViewFlag = ifl2.ToArray();
                            SaveDataManager.Current = saveData2;
                            SaveDataManager.Save();
                            break;
                        }
                    }
                    // Same as the schedule branch but for important notices, falling back to
                    // "news.php" and a normal web view.
                    if (string.IsNullOrEmpty(url2))
                    {
                        url2 = "news.php";
                    }
                    webView = WebView.Create(WebViewType.Normal);
                    webView.Url = NetworkDefinition.GetWebUrl(url2);
                    ContentManager.AddContent(webView.gameObject);
                    StartCoroutine(WaitWebViewClose());
                }
                else if (nextWebView == WEBVIEW_STATE.ABSSOLUTE)
                {
                    nextWebView = WEBVIEW_STATE.NONE;
                    webView = WebView.Create(WebViewType.Normal);
                    webView.Url = nextWebViewTagetName;
                    nextWebViewTagetName = null;
                    ContentManager.AddContent(webView.gameObject);
                    StartCoroutine(WaitWebViewClose());
                }
                else if (nextWebView == WEBVIEW_STATE.RELATIVE)
                {
                    nextWebView = WEBVIEW_STATE.NONE;
                    webView = WebView.Create(WebViewType.Normal);
                    // Relative targets are already stripped of "urlrel:" and get the web base
                    // address here.
                    webView.Url = NetworkDefinition.GetWebUrl(nextWebViewTagetName);
                    nextWebViewTagetName = null;
                    ContentManager.AddContent(webView.gameObject);
                    StartCoroutine(WaitWebViewClose());
                }
                else if (nextContent != null)
                {
                    if (!isChangeContent)
                    {
                        isChangeContent = true;
                        StartCoroutine(ChangeContentAfterFadeOut());
                    }
                }
                else
                {
                    Debug.Log("HomeContentHomeMenu this.OnMove(true) is deleted");
                }
            }
        }
    }

    /// <summary>
    /// Fades out, waits for any tutorial save, builds the delivery that picks the sub-scene for the
    /// target content and requests the change; content types without a matching case get a null
    /// delivery.
    /// </summary>
    private IEnumerator ChangeContentAfterFadeOut()
    {
        yield return StartCoroutine(mgr.fadeOut());
        while (isSaveTutorial)
        {
            yield return null;
        }
        object delivery = null;
        if (nextContent == typeof(FriendListContent) && nextFriendScenes == FRIEND_STATE.FRIEND_INVITE)
        {
            delivery = new FriendListContentDelivery(FriendListContent.SubScene.Receive);
        }
        else if (nextContent == typeof(FriendListContent) && nextFriendScenes == FRIEND_STATE.FRIEND_HISTORY)
        {
            delivery = new FriendListContentDelivery(FriendListContent.SubScene.HistoryIn);
        }
        else if (nextContent == typeof(RaidContent) && nextRaid == RAID_STATE.RAID_MEETING)
        {
            delivery = new RaidContentDelivery(RaidContentDelivery.Mode.MeetingRoom);
        }
        else if (nextContent == typeof(SerialIdInputContent) && nextSerialId == SERIALID_STATE.COLLABO)
        {
            delivery = new SerialIdInputContentDelivery(SerialIdInputContent.SubScene.QuestOpen, true, null, null);
        }
        else if (nextContent == typeof(SerialIdInputContent) && nextSerialId == SERIALID_STATE.INPUT)
        {
            delivery = new SerialIdInputContentDelivery(SerialIdInputContent.SubScene.SelectItem, true, null, null);
        }
        else if (nextContent == typeof(MissionSelectContent) && nextLimitedMission == LIMITEDMISSION_STATE.EXSIST)
        {
            // Picks the lowest id among event-category areas open now in any of their three
            // windows (start inclusive, end exclusive); if none match, 99999999 is passed
            // unchanged.
            int areaId = 99999999;
            DateTime nowDateTime = GameManager.ServerTime;
            foreach (MissionAreaData areaData in Database<MissionAreaDatabase, MissionAreaData>.AllDataToArray)
            {
                if (areaData.category_id == MissionAreaCategory.Event && areaId > areaData.id && ((areaData.startAt1 != null && areaData.endAt1 != null && areaData.startAt1 <= nowDateTime && nowDateTime < areaData.endAt1) || (areaData.startAt2 != null && areaData.endAt2 != null && areaData.startAt2 <= nowDateTime && nowDateTime < areaData.endAt2) || (areaData.startAt3 != null && areaData.endAt3 != null && areaData.startAt3 <= nowDateTime && nowDateTime < areaData.endAt3)))
                {
                    areaId = areaData.id;
                }
            }
            delivery = new MissionSelectContentDelivery(MissionSelectContent.SubScene.EventStage, areaId, GlobalDefinition.INVALID_ID, GlobalDefinition.INVALID_ID);
        }
        else if (nextContent == typeof(ShopContent))
        {
            delivery = new ShopContentDelivery(nextShopContentSubScene, PurchasePathType.Shop, true, RightMenu.BackType.Home, null, null);
        }
        ContentManager.ReqChangeContentFromClass(nextContent, delivery, null);
        yield break;
    }

    /// <summary>
    /// Once the web view closes it is removed and destroyed, then the menu slides back in.
    /// </summary>
    private IEnumerator WaitWebViewClose()
    {
        yield return StartCoroutine(webView.WaitClose());
        ContentManager.RemoveContent(webView.gameObject);
        UnityEngine.Object.Destroy(webView.gameObject);
        webView = null;
        OnMove(true);
        yield break;
    }

    internal bool IsMoveEnd()
    {
        return !isMoveFlag;
    }

    internal bool IsViewSideMenuArrowTop
    {
        get
        {
            // Top arrow shows once the panel has scrolled more than 30 units upward.
            return sideDraggablePanel.transform.localPosition.y > 30f;
        }
    }

    internal bool IsViewSideMenuArrowBottom
    {
        get
        {
            // Bottom arrow shows while y is below column height minus clip height minus 50: with
            // offset -100, 6 buttons and a 400 clip height, while y < 150.
            return sideDraggablePanel.transform.localPosition.y < -(float)rightSideGroupOffsetY * (float)list.Count - clipPanel.clipRange.w - 50f;
        }
    }
    

    /// <summary>
    /// Hides the bottom and top menus and zeroes downButtonMoveNum, so EndMove stops waiting for
    /// bottom-menu tweens until the next non-tut move sets the count again.
    /// </summary>
    internal void DownMenuHide()
    {
        downMenu.gameObject.SetActive(false);
        topMenu.gameObject.SetActive(false);
        topMenu.SetHideFromHomeMenu();
        statusWindow.GetComponentInChildren<MenuStatusUserDataGauge>().SetHideInfoWothTimeFromHomeMenu();
        downButtonMoveNum = 0;
    }

    internal void DownMenuRedraw()
    {
        downMenu.Redraw(true);
        topMenu.Redraw(true);
    }

    internal HomeContentHomeDownMenu GetDownMenu()
    {
        return downMenu;
    }

    /// <summary>
    /// Tutorial basic states up to 1000 go to the open-space tutorial after saving 2000, and state
    /// 9000 goes to the classroom after saving 10000; otherwise the map menu is prepared.
    /// </summary>
    private void OnMap()
    {
        if (OnMapCallBack != null && !OnMapCallBack())
        {
            return;
        }
        if (GameManager.InTutorial && GameManager.GetTutorialState(TutorialType.Basic) <= 1000)
        {
            isSaveTutorial = true;
            GameManager.SaveTutorialState(TutorialType.Basic, 2000, delegate
            {
                isSaveTutorial = false;
            });
            NaviIconOff();
            nextContent = typeof(TutorialOpenSpaceContent);
        }
        else if (GameManager.InTutorial && GameManager.GetTutorialState(TutorialType.Basic) == 9000)
        {
            isSaveTutorial = true;
            GameManager.SaveTutorialState(TutorialType.Basic, 10000, delegate
            {
                isSaveTutorial = false;
            });
            NaviIconOff();
            nextContent = typeof(ClassroomContent);
        }
        else
        {
            nextMenuMap = true;
            mgr.PreChangeMenu(HomeAdditionalContent.MENU.MAP);
        }
        OnMove(false);
    }

    private void OnMissionSelect()
    {
        // Any active tutorial saves basic state 5000 before moving on.
        if (GameManager.InTutorial)
        {
            isSaveTutorial = true;
            GameManager.SaveTutorialState(TutorialType.Basic, 5000, delegate
            {
                isSaveTutorial = false;
            });
            NaviIconOff();
        }
        nextContent = typeof(MissionSelectContent);
        OnMove(false);
    }

    private void OnLimitedMissionSelect()
    {
        nextContent = typeof(MissionSelectContent);
        // EXSIST makes ChangeContentAfterFadeOut open the event stage for the current event area.
        nextLimitedMission = LIMITEDMISSION_STATE.EXSIST;
        OnMove(false);
    }

    private void OnNpc()
    {
        nextContent = typeof(NPCListContent);
        OnMove(false);
    }

    private void OnItem()
    {
        nextContent = typeof(ItemBoxContent);
        OnMove(false);
    }

    private void OnGacha()
    {
        nextContent = typeof(GachaContent);
        OnMove(false);
    }

    private void OnComposition()
    {
        nextContent = typeof(ItemSynthContent);
        OnMove(false);
    }

    private void OnShop()
    {
        nextContent = typeof(ShopContent);
        // Max is passed to the shop delivery as the sub-scene; OnSaleShop uses ShopConsume
        // instead.
        nextShopContentSubScene = ShopContent.SubScene.Max;
        OnMove(false);
    }

    private void OnSaleShop()
    {
        HomeContent homeContent = ContentManager.NowContent as HomeContent;
        // Records the sale icon touch on the home content before leaving.
        homeContent.setSaveDataSaleIconTouch();
        nextContent = typeof(ShopContent);
        nextShopContentSubScene = ShopContent.SubScene.ShopConsume;
        OnMove(false);
    }

    private void OnRanking()
    {
        nextContent = typeof(RankingContent);
        OnMove(false);
    }

    private void OnRaidParty()
    {
        nextContent = typeof(RaidContent);
        OnMove(false);
    }

    private void OnRescueParty()
    {
    }

    private void OnAbility()
    {
        int num = GameManager.GetTutorialState(TutorialType.Dodge);
        EventStatusData listItemAtType = GameManager.EventStatuses.GetListItemAtType(EventDefinition.AbilityOpen);
        // When the ability event is cleared and the dodge tutorial is not yet -1, it is saved as
        // -1.
        if (listItemAtType.IsCleared && num != -1)
        {
            isSaveTutorial = true;
            GameManager.SaveTutorialState(TutorialType.Dodge, -1, delegate
            {
                isSaveTutorial = false;
            });
            NaviIconOff();
        }
        nextContent = typeof(DeckMakeContent);
        OnMove(false);
    }

    private void OnItemBox()
    {
        nextContent = typeof(ItemBoxContent);
        OnMove(false);
    }

    private void OnQuestList()
    {
        nextContent = typeof(QuestJournalContent);
        OnMove(false);
    }

    private void OnGuild()
    {
        nextContent = typeof(GuildContent);
        OnMove(false);
    }

    private void OnMenu()
    {
        // No content is set; EndMove sees this flag and switches to the OTHER menu.
        menu = true;
        OnMove(false);
    }

    private void OnRaid()
    {
        nextContent = typeof(RaidContent);
        OnMove(false);
    }

    private void OnRescue()
    {
    }

    private void OnGift()
    {
        if (GameManager.InTutorial)
        {
            NaviIconOff();
            isSaveTutorial = true;
            // Saving state 9000 here is what sends the next OnMap press to the classroom.
            GameManager.SaveTutorialState(TutorialType.Basic, 9000, delegate
            {
                isSaveTutorial = false;
            });
        }
        nextContent = typeof(ReceiptBoxContent);
        OnMove(false);
    }

    private void OnFriend()
    {
        nextFriendScenes = FRIEND_STATE.FRIEND_INVITE;
        nextContent = typeof(FriendListContent);
        OnMove(false);
    }

    private void OnFriendHistory()
    {
        nextFriendScenes = FRIEND_STATE.FRIEND_HISTORY;
        nextContent = typeof(FriendListContent);
        OnMove(false);
    }

    private void OnFriendComing()
    {
        // Starts a friend visit on the home content without hiding the menu; does nothing if the
        // current content is not the home.
        HomeContent homeContent = ContentManager.NowContent as HomeContent;
        if (homeContent == null)
        {
            return;
        }
        homeContent.StartCoroutine(homeContent.VisitFriend());
    }

    private void OnMail()
    {
        nextContent = typeof(MailContent);
        OnMove(false);
    }

    private void OnLimitedQuest()
    {
        // Goes to the classroom when no field map matches the limited quest's content; otherwise
        // the content type is resolved by name, and a name Type.GetType cannot find leaves
        // nextContent null, so EndMove takes its final branch.
        string contentName = HomeIconDatabase.IsInTimeLimitedContent(HomeIconCategory.Quest);
        if (FieldMapDatabase.GetFromContentId(contentName) == null)
        {
            nextContent = typeof(ClassroomContent);
        }
        else
        {
            nextContent = ((contentName != null) ? Type.GetType(contentName) : null);
        }
        HomeIconData inTimeLimited = HomeIconDatabase.GetInTimeLimited(HomeIconCategory.Quest, false);
        int requirementNpcId = inTimeLimited.RequirementNpcId;
        // Quests tied to the quest-list NPC open the quest journal instead; others store the icon
        // data as the priority home icon.
        if (requirementNpcId == QuestJournalContentSubList.LIST_QUEST_NPC_ID)
        {
            nextContent = typeof(QuestJournalContent);
        }
        else
        {
            GameManager.PriorityHomeIconData = inTimeLimited;
        }
        OnMove(false);
    }

    private void OnLimitedEvent()
    {
        string contentName = HomeIconDatabase.IsInTimeLimitedContent(HomeIconCategory.Event);
        if (FieldMapDatabase.GetFromContentId(contentName) == null)
        {
            nextContent = typeof(ClassroomContent);
        }
        else
        {
            nextContent = ((contentName != null) ? Type.GetType(contentName) : null);
        }
        // Unlike the quest version, there is no NPC check: the icon data is always stored.
        GameManager.PriorityHomeIconData = HomeIconDatabase.GetInTimeLimited(HomeIconCategory.Event, false);
        OnMove(false);
    }

    private void OnImportantQuest()
    {
        string contentName = HomeIconDatabase.IsInTimeLimitedContent(HomeIconCategory.ImportantQuest);
        if (FieldMapDatabase.GetFromContentId(contentName) == null)
        {
            nextContent = typeof(ClassroomContent);
        }
        else
        {
            nextContent = ((contentName != null) ? Type.GetType(contentName) : null);
        }
        HomeIconData inTimeLimited = HomeIconDatabase.GetInTimeLimited(HomeIconCategory.ImportantQuest, false);
        int requirementNpcId = inTimeLimited.RequirementNpcId;
        if (requirementNpcId == QuestJournalContentSubList.LIST_QUEST_NPC_ID)
        {
            nextContent = typeof(QuestJournalContent);
        }
        else
        {
            GameManager.PriorityHomeIconData = inTimeLimited;
        }
        OnMove(false);
    }

    private void OnImportantEvent()
    {
        string contentName = HomeIconDatabase.IsInTimeLimitedContent(HomeIconCategory.ImportantEvent);
        if (FieldMapDatabase.GetFromContentId(contentName) == null)
        {
            nextContent = typeof(ClassroomContent);
        }
        else
        {
            nextContent = ((contentName != null) ? Type.GetType(contentName) : null);
        }
        GameManager.PriorityHomeIconData = HomeIconDatabase.GetInTimeLimited(HomeIconCategory.ImportantEvent, false);
        OnMove(false);
    }

    private void OnInfo()
    {
        nextWebView = WEBVIEW_STATE.IMPORTANT;
        OnMove(false);
    }

    private void OnCollaboration()
    {
        nextSerialId = SERIALID_STATE.COLLABO;
        nextContent = typeof(SerialIdInputContent);
        OnMove(false);
    }

    private void OnSerialInput()
    {
        nextSerialId = SERIALID_STATE.INPUT;
        nextContent = typeof(SerialIdInputContent);
        OnMove(false);
    }

    private void OnSchedule()
    {
        nextWebView = WEBVIEW_STATE.SCHEDULE;
        OnMove(false);
    }

    private void OnRaidMeeting()
    {
        nextRaid = RAID_STATE.RAID_MEETING;
        nextContent = typeof(RaidContent);
        OnMove(false);
    }

    /// <summary>
    /// Routes a banner target by prefix: "http:"/"https:" opens the full address, "urlrel:" opens
    /// the rest under the web base address, and "menu:" calls the private handler named by the
    /// rest, e.g. "menu:OnGacha" runs OnGacha.
    /// </summary>
    public void OnButtonBanner(string jumpTaget)
    {

        int indexAbs = jumpTaget.IndexOf(JUMP_TRGET_URL_ABSOLUTE);
        int indexAbsS = jumpTaget.IndexOf(JUMP_TRGET_URL_ABSOLUTE_S);
        int indexRel = jumpTaget.IndexOf(JUMP_TRGET_URL_RELATIVE);
        int indexMenu = jumpTaget.IndexOf(JUMP_TRGET_MENU);

        if (indexAbs == 0 || indexAbsS == 0)
        {
            Debug.Log("OnButtonBanner url abs : " + jumpTaget);
            nextWebView = HomeContentHomeMenu.WEBVIEW_STATE.ABSSOLUTE;
            this.nextWebViewTagetName = jumpTaget;
            OnMove(false);
        }
        else if (indexRel == 0)
        {
            string jumpTagetUrlRelative = jumpTaget.Substring(JUMP_TRGET_URL_RELATIVE.Length);
            Debug.Log("OnButtonBanner url rel : " + jumpTagetUrlRelative);
            nextWebView = HomeContentHomeMenu.WEBVIEW_STATE.RELATIVE;
            this.nextWebViewTagetName = jumpTagetUrlRelative;
            OnMove(false);
        }
        else if (indexMenu == 0)
        {
            string jumpTagetUrlMenu = jumpTaget.Substring(JUMP_TRGET_MENU.Length);
            Debug.Log("OnButtonBanner menu : " + jumpTagetUrlMenu);

            Type type = this.GetType();
            // The name is matched case-sensitively against private instance methods and invoked
            // with no arguments, so it must name a parameterless handler.
            MethodInfo methodinfo = type.GetMethod(jumpTagetUrlMenu, BindingFlags.NonPublic | BindingFlags.Instance);

            if (methodinfo == null)
            {
                Debug.LogError("HomeContentHomeMenu.OnButtonBanner() jumpTaget error " + jumpTaget);
                return;
            }
            methodinfo.Invoke(this, null);
        }
        else
        {
            Debug.LogError("HomeContentHomeMenu.OnButtonBanner() jumpTaget error " + jumpTaget);
        }
    }

    internal delegate bool ButtonCallBack();

    internal enum FRIEND_STATE
    {
        NONE = 0,
        FRIEND_INVITE = 1,
        FRIEND_HISTORY = 2
    }

    internal enum LIMITEDMISSION_STATE
    {
        NONE = 0,
        EXSIST = 1
    }

    /// <summary>
    /// Combines two independent flags per side button: locked (collider off, set by LockAllButton
    /// and cleared by UnlockButton) and disabled (greyed, set by DisableRightMenuAll and cleared by
    /// EnableRightMenuAll).
    /// </summary>
    internal enum LOCK_STATE
    {
        NON = 0,
        LOCK = 1,
        LOCK_AND_DISABLE = 2,
        DISABLE = 3
    }

    internal enum RAID_STATE
    {
        NONE = 0,
        RAID_DEFAULT = 1,
        RAID_MEETING = 2
    }

    /// <summary>
    /// Positions in the sorted side button list as used by LightRightMenu and NaviRightMenuOn;
    /// values above GACHA also trigger a scroll.
    /// </summary>
    internal enum RIGHT_MENU_BUTTON
    {
        MISSION_SELECT = 0,
        MAP = 1,
        GACHA = 2,
        SHOP = 3,
        COMPOSITION = 4,
        ABILITY = 5,
        ITEM_BOX = 6,
        RAID_PARTY = 7,
        QUEST = 8
    }

    internal enum SERIALID_STATE
    {
        NONE = 0,
        INPUT = 1,
        COLLABO = 2
    }

    /// <summary>
    /// Pending web page kind for EndMove: SCHEDULE and IMPORTANT read the info lists, ABSSOLUTE and
    /// RELATIVE use nextWebViewTagetName.
    /// </summary>
    internal enum WEBVIEW_STATE
    {
        NONE = 0,
        SCHEDULE = 1,
        IMPORTANT = 2,
        ABSSOLUTE = 3,
        RELATIVE = 4
    }
}
