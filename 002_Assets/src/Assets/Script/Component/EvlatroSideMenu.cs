/*
 * Drives the Evlatro side menu. Init builds a RightMenu with four buttons plus a back button, and
 * adds move tweens for the user data gauge. MoveIn and MoveOut slide the gauge and the right menu
 * on or off screen. A button handler sets state to a ButtonID, locks input and calls MoveOut. When
 * the right menu reports the move finished, WaitRightMenuComplete calls OnComplete, which opens
 * the map or requests a content change for that state and resets state to None. SetTutorialState
 * limits which buttons are enabled and places a finger tap marker.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public sealed class EvlatroSideMenu : MonoBehaviour
{
    [SerializeField]
	private EvlatroMenu menu;
	
    [SerializeField]
    private Transform userDataGauge;

    [SerializeField]
    private UIPanelAlphaFade clockPanel;
	
	[SerializeField]
	private float sideButtonMoveTime;
	
	[SerializeField]
    private float sideButtonMoveDeleyOffset;
	
    [SerializeField]
	private UIAtlas atlas;

    /// <summary>
    /// Counts finished move tweens since the last MoveIn or MoveOut; each of those resets it to 0
    /// before starting tweens.
    /// </summary>
    private int moveCount;

    /// <summary>
    /// Incremented each time a WaitRightMenuComplete is started; a waiting coroutine whose captured
    /// index no longer matches skips OnComplete, so only the newest move acts.
    /// </summary>
    private int stackIndex;

    private List<Transform> buttonList = new List<Transform>();

    /// <summary>
    /// Tween settings keyed by the transform they move. Init registers the gauge in both
    /// dictionaries; MoveIn starts this set and stops the other, and MoveOut does the reverse.
    /// </summary>
    private Dictionary<Transform, iTweenSettingBase> moveInList = new Dictionary<Transform, iTweenSettingBase>();
    
    private Dictionary<Transform, iTweenSettingBase> moveOutList = new Dictionary<Transform, iTweenSettingBase>();

    private RightMenu.ButtonData[] buttonData;

    private RightMenu rightMenu;

    private GameObject tutorialTapObj;

    /// <summary>
    /// Return stands for the back button, Disable switches every button off, and None means no
    /// restriction and no pending action.
    /// </summary>
    internal enum ButtonID
	{
		None = -2,
		Disable = -1,
		Map = 0,
		Mission ,
		NPCList ,
		QuestJournal ,
		Return ,
	}

    /// <summary>
    /// Action waiting for the current move-out to finish; OnComplete consumes it and sets it back
    /// to None.
    /// </summary>
    private ButtonID state = ButtonID.None;

    /// <summary>
    /// Kept so Init can reapply a tutorial state that was set while rightMenu did not exist yet.
    /// </summary>
    private ButtonID tutorialState = ButtonID.None;

    internal bool Visible { get; private set; }

    internal bool DispMap { get; private set; }

    /// <summary>
    /// Set only by Init. It is cleared by the handlers that leave the content, after which MoveIn
    /// and MoveOut return at once.
    /// </summary>
    internal bool isControll { get; private set; }

    public EvlatroMenu __menu
    {
        get { return menu; }
        set { menu = value; }
    }

    public bool isStart
    {
        get;
        private set;
    }
    /// <summary>
    /// May be called repeatedly. Every call removes the tutorial tap marker, but the setup after
    /// the isStart check runs once, so Dictionary.Add never meets a duplicate key.
    /// </summary>
    public void Init()
    {
        EvlatroContent.Log("EvlatroSideMenu Init S");

        if (tutorialTapObj != null)
        {
            UnityEngine.Object.Destroy(tutorialTapObj);
            tutorialTapObj = null;
        }
        if (isStart)
        {
            return;
        }
                
        moveInList.Clear();
        moveOutList.Clear();
        buttonList.Clear();

        clockPanel.AddCallbackDelegate(OnComplete);

        // Target one and a half screen widths to the left, for example x = -1620 when Screen.width
        // is 1080. MoveOut moves the gauge there, and MoveIn moves it back to the position
        // captured here.
        var screenOut = new Vector3(-Screen.width * 1.5f, 0, 0);

        AddITweenMoveIn(userDataGauge, sideButtonMoveTime, 0);
        AddITweenMoveOut(userDataGauge, sideButtonMoveTime, 0, screenOut);

        DispMap = false;
        isStart = true;
        isControll = true;

		rightMenu = RightMenu.Create (gameObject);

		// Entries are in ButtonID order (Map 0, Mission 1, NPCList 2, QuestJournal 3), because the
		// tutorial methods compare against buttonData[(int)state].
		this.buttonData = new RightMenu.ButtonData[]{
				new RightMenu.ButtonData( "EvlatroMap",
                    0, 0.1f, 0.4f, -RightMenu.CellH * 0),
				new RightMenu.ButtonData( "HomeMission",
                    0, 0.2f, 0.3f, -RightMenu.CellH * 1),
				new RightMenu.ButtonData( "EvlatroNoteBook",
                    0, 0.3f, 0.2f, -RightMenu.CellH * 2),
				new RightMenu.ButtonData( "EvlatroQuestList",
                    0, 0.4f, 0.1f, -RightMenu.CellH * 3),
		};
		rightMenu.Init (gameObject, buttonData, atlas, true);
		rightMenu.ButtonBackEnable ();
		rightMenu.ChangeBackType (RightMenu.BackType.Home_NoDialog);
		StartCoroutine (HomeContentLimitedIcon.CheckQuestAndCreate(this, rightMenu.FindButton("EvlatroQuestList").rightMenuButton.gameObject, null));
		// Reapplies a tutorial state requested before Init, since SetTutorialState only stores it
		// while rightMenu is null.
		SetTutorialState (tutorialState);

        EvlatroContent.Log("EvlatroSideMenu Init E");
    }

    /// <summary>
    /// Adds a tween that returns the target to its current local position. On completion it calls
    /// OnCompleteMoveIn on this object, which is named by string, so renaming the method breaks the
    /// callback.
    /// </summary>
    private void AddITweenMoveIn(Transform target, float time, float delay)
    {
        var iTween = target.gameObject.AddComponent<iTweenSettingMove>();

        iTween.tweenTarget = target.gameObject;
        iTween.key = "MoveIn";
        iTween.pos = target.localPosition;
        iTween.isLocal = true;
        iTween.time = time;
        iTween.delay = delay;
        iTween.useCallback = iTweenSettingBase_Callback.CALLBACK_TYPE_COMPLATE;
        iTween.completeTarget = gameObject;
        iTween.completeTargetFunc = "OnCompleteMoveIn";
        moveInList.Add(target, iTween as iTweenSettingBase);
    }

    /// <summary>
    /// Same as AddITweenMoveIn, but the tween goes to outPos and reports to OnCompleteMoveOut.
    /// </summary>
    private void AddITweenMoveOut(Transform target, float time, float delay, Vector3 outPos)
    {
        var iTween = target.gameObject.AddComponent<iTweenSettingMove>();

        iTween.tweenTarget = target.gameObject;
        iTween.key = "MoveOut";
        iTween.pos = outPos;
        iTween.isLocal = true;
        iTween.time = time;
        iTween.delay = delay;
        iTween.useCallback = iTweenSettingBase_Callback.CALLBACK_TYPE_COMPLATE;
        iTween.completeTarget = gameObject;
        iTween.completeTargetFunc = "OnCompleteMoveOut";
        moveOutList.Add(target, iTween as iTweenSettingBase);
    }
	
    /// <summary>
    /// With None, all four buttons and back are enabled. With Map to QuestJournal, only that button
    /// is enabled and back is disabled. With Return, the four are disabled and back is enabled.
    /// With Disable, everything is disabled.
    /// </summary>
    internal void SetTutorialState(ButtonID state)
    {
		tutorialState = state;
		if (rightMenu == null) {
			return;
		}
		SetTutorialStateLight (state);
		int num = (int)state;
        foreach (var data in buttonData)
        {
			if(state == ButtonID.None || ((0 <= num && num < 4) && data == this.buttonData[num]))
            {
                data.rightMenuButton.Enable();
            }
            else
            {
                data.rightMenuButton.Disable();
            }
        }
		if (state == ButtonID.None || state == ButtonID.Return) {
			rightMenu.ButtonBackEnable();
		} else {
			rightMenu.ButtonBackDisable();
		}
    }

    /// <summary>
    /// For states 0 to 3, attaches a finger tap marker to the matching button if none exists yet.
    /// For Return, the marker goes on the back button. None and Disable add nothing.
    /// </summary>
    internal void SetTutorialStateLight(ButtonID state)
    {
		if (rightMenu == null) {
			return;
		}
		int num = (int)state;
		foreach(var data in buttonData)
		{
			if ((0 <= num && num < 4) && data == this.buttonData[num]) {
				if( tutorialTapObj == null )
				{
					tutorialTapObj = MenuUtility.FingerTapToButtonCreate(data.rightMenuButton.gameObject);
					tutorialTapObj.transform.parent = data.rightMenuButton.gameObject.transform;
				}
			}
		}
		if (state == ButtonID.Return) {
			tutorialTapObj = MenuUtility.FingerTapToButtonCreate(rightMenu.spriteButtonBack.gameObject, 15);
		}
	}

    /// <summary>
    /// Snaps the gauge to its off-screen position without tweening and asks the right menu to move
    /// out; Visible is left unchanged and any pending state is dropped.
    /// </summary>
    public void SetAllOutPos()
    {
		EvlatroContent.Log ("SideMenu SetAllOutPos");
		rightMenu.ReqDispOut ();

        foreach (var item in moveOutList)
        {
            var posTween = item.Value as iTweenSettingMove;
            if (posTween != null)
            {
                item.Key.localPosition = posTween.pos;
            }
            else
            {
            }
        }

        state = ButtonID.None;
    }

    public void SetAllInPos()
    {
		EvlatroContent.Log ("SideMenu SetAllInPos");
		rightMenu.ReqDispIn ();

        foreach (var item in moveInList)
        {
            var posTween = item.Value as iTweenSettingMove;
            if (posTween != null)
            {
                item.Key.localPosition = posTween.pos;
            }
            else
            {
            }
        }

        state = ButtonID.None;
    }

    public void MoveIn()
    {
        // Ignored while control is off, the object is inactive or the component disabled, and also
        // when the menu is already shown.
        if (!isControll || !gameObject.activeSelf || !enabled)
        {
            return;
        }
		if (Visible) {
			return;
		}

        rightMenu.ReqDispIn();
		LockButton ();

        moveCount = 0;

        // Stopping the opposite tweens first keeps an interrupted move-out from running against
        // this move-in.
        foreach (var item in moveOutList)
        {
            item.Value.Stop();
        }

        foreach (var item in moveInList)
        {
            item.Value.StartITween();
        }

        Visible = true;
        DispMap = false;

		stackIndex++;
		StartCoroutine(WaitRightMenuComplete(true, stackIndex));
    }

    /// <summary>
    /// Calls OnComplete once every move-in tween has reported; with only the gauge registered, the
    /// first callback suffices (moveCount 1 &gt;= Count 1).
    /// </summary>
    private void OnCompleteMoveIn()
    {
        ++moveCount;

        if (moveCount >= moveInList.Count)
        {
            OnComplete();
        }
    }

    public void MoveOut()
    {
		if (!isControll || !gameObject.activeSelf || !enabled) {
			return;
		}
		// Even when already hidden, a wait is started so OnComplete still runs and a pending state
		// such as Map is acted on.
		if (!Visible) {
			stackIndex++;
			StartCoroutine(WaitRightMenuComplete(false, stackIndex));
			return;
		}
		rightMenu.ReqDispOut ();


		LockButton ();

        moveCount = 0;

        foreach (var item in moveInList)
        {
            item.Value.Stop();
        }

        foreach (var item in moveOutList)
        {
            item.Value.StartITween();
        }

        Visible = false;
		// Hidden during the move; WaitRightMenuComplete reactivates it only if the menu is visible
		// when the wait ends.
		if (tutorialTapObj != null) {
			tutorialTapObj.SetActive(false);
		}

		stackIndex++;
		StartCoroutine(WaitRightMenuComplete(false, stackIndex));
    }

    /// <summary>
    /// Only counts; completion of a move-out reaches OnComplete through WaitRightMenuComplete.
    /// </summary>
    private void OnCompleteMoveOut()
    {
        ++moveCount;

        if (moveCount >= moveOutList.Count)
        {
        }
    }

    /// <summary>
    /// Yields each frame until rightMenu.IsDispInEndAll (or IsDispOutEndAll) returns true. It then
    /// runs OnComplete only if the captured index still equals the field, meaning no later move
    /// started.
    /// </summary>
    private IEnumerator WaitRightMenuComplete(bool isDispIn, int stackIndex)
    {
    	while(isDispIn && !rightMenu.IsDispInEndAll())
    	{
    		yield return null;
    	}
    	while(!isDispIn && !rightMenu.IsDispOutEndAll())
    	{
    		yield return null;
    	}
		if (stackIndex == this.stackIndex) {
			OnComplete ();
			if ((tutorialTapObj != null) && Visible) {
				tutorialTapObj.SetActive (true);
			}
		}
    }
    
    /// <summary>
    /// Can be reached from the gauge tween, the clock panel callback and the right menu wait. After
    /// the first run state is None, so later runs only unlock the buttons and the MENU_IO channel.
    /// </summary>
    private void OnComplete()
    {
        if (GlobalDefinition.IsDebug)
        {
            var obj = GameObject.Find("DebugScreen");
            if (obj != null && obj.GetComponent<EvlatroDebugScreen>() != null)
            {
                obj.GetComponent<EvlatroDebugScreen>().AddLog("SideMenu OnComplete:\n");
            }
        }
        UnlockButton();

        // While a quest or adventure is running, a pending action is dropped and MoveIn is tried
        // instead of leaving the content.
        if (QuestManager.IsInProgress || AdventureManager.IsPlaying)
        {
            if (state != ButtonID.None)
            {
                Debug.WriteLine("safe Menu And Adventure");
                state = ButtonID.None;
                MoveIn();

                return;
            }
        }

        // Null when the current content is not EvlatroContent; the content change is still
        // requested, but NextContentId is not set.
        var content = ContentManager.NowContent as EvlatroContent;

        switch (state)
        {
            // Map keeps the current content and locks the camera before EvlatroMenu shows the map.
            case ButtonID.Map:
                if (content != null)
                {
                    content.cameraController.Lock();
                }
                menu.OnMap();
                break;
            case ButtonID.Mission:
                {
                    if (content != null) content.NextContentId = typeof(MissionSelectContent).Name;
                    ContentManager.ReqChangeContentFromClass(typeof(MissionSelectContent), null, null);
                    break;
                }
            case ButtonID.NPCList:
                {
                    if (content != null) content.NextContentId = typeof(NPCListContent).Name;
                    ContentManager.ReqChangeContentFromClass(typeof(NPCListContent), null, null);
                    break;
                }
            case ButtonID.QuestJournal:
                {
                    if (content != null) content.NextContentId = typeof(QuestJournalContent).Name;
                    ContentManager.ReqChangeContentFromClass(typeof(QuestJournalContent), null, null);
                    break;
                }
            case ButtonID.Return:
                {
                    if (content != null) content.NextContentId = typeof(HomeContent).Name;
                    ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
                    break;
                }
            default:
                break;
        }
        state = ButtonID.None;

        menu.UnlockButton(EvlatroMenu.LockChannel.MENU_IO);
    }

	/// <summary>
	/// Unlike the other handlers, this keeps isControll true and does not fade the screen. It also
	/// turns off character control in any EvlatroMenuAdditionalContent found on the content stack.
	/// </summary>
	internal void OnRightMenuButtonEvlatroMap ()
	{
		menu.LockButton (EvlatroMenu.LockChannel.MENU_IO);
		DispMap = true;
		state = ButtonID.Map;
		MoveOut ();
		menu.maskColliderEnable = true;
		menu.joystic.FadeOut ();

		var content = ContentManager.SearchFromClass (typeof(EvlatroMenuAdditionalContent), useStackCheck: true) as EvlatroMenuAdditionalContent;
		if (content != null) {
			content.SetEnableCharactorControll (false);
		}
	}

	private IEnumerator OnRightMenuButtonHomeMission () {
		yield return StartCoroutine(CheckAndChangeState(ButtonID.Mission, 
			MenuSimpleDialog.Type.GoMissionSelectCancel, 
			"C_MENU_COMMON_GO_MISSION_SELECT")
		);
	}
	
	/// <summary>
	/// Leaves for the NPC list through a pending NPCList state; clearing isControll blocks any
	/// later MoveIn before the change.
	/// </summary>
	private void OnRightMenuButtonEvlatroNoteBook ()
	{
		menu.LockButton (EvlatroMenu.LockChannel.MENU_IO);
		state = ButtonID.NPCList;
		MoveOut ();
		menu.joystic.FadeOut ();
		menu.fadeScreen.FadeOut ();
		isControll = false;
	}
	
	private void OnRightMenuButtonEvlatroQuestList ()
	{
		menu.LockButton (EvlatroMenu.LockChannel.MENU_IO);
		state = ButtonID.QuestJournal;
		MoveOut ();
		menu.joystic.FadeOut ();
		menu.fadeScreen.FadeOut ();
		isControll = false;
	}
	
	private IEnumerator OnRightMenuButtonBack ()
	{
		yield return StartCoroutine(CheckAndChangeState(ButtonID.Return, 
			MenuSimpleDialog.Type.BackHomeCancel, 
			"C_MENU_COMMON_RETURN_HOME?")
		);
	}

    /// <summary>
    /// Sets nextState, moves out and fades, so OnComplete performs the change once the right menu
    /// has moved out; it also turns off camera control on the player's joystick.
    /// </summary>
    private IEnumerator CheckAndChangeState(ButtonID nextState, MenuSimpleDialog.Type dialogType, string textKey)
    {
		menu.LockButton (EvlatroMenu.LockChannel.MENU_IO);
		var content = ContentManager.NowContent as EvlatroContent;
		bool blBackHome = true;

        if (content != null)
        {
            content.cameraController.Lock();
        }

        if (content != null)
        {
            content.cameraController.UnLock();
        }

        if (blBackHome)
        {
			if (content != null) content.player.joystic.isCameraControll = false;
            state = nextState;
            MoveOut();
            menu.joystic.FadeOut();
            menu.fadeScreen.FadeOut();
            isControll = false;
        }
        else
        {
            menu.UnlockButton(EvlatroMenu.LockChannel.MENU_IO);
        }
        yield break;
    }
	
	/// <summary>
	/// Disables every BoxCollider under the right menu so taps are ignored while a move runs;
	/// OnComplete calls UnlockButton to re-enable them.
	/// </summary>
	internal void LockButton()
	{
		BoxCollider[] list = rightMenu.GetComponentsInChildren<BoxCollider>();
		foreach(var collider in list)
		{
			collider.enabled = false;
		}
	}
	
	internal void UnlockButton()
	{
		BoxCollider[] list = rightMenu.GetComponentsInChildren<BoxCollider>();
		foreach(var collider in list)
		{
			collider.enabled = true;
		}
	}

}
