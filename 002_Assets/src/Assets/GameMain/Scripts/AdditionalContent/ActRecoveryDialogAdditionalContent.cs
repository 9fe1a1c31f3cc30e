/*
 * Runs the modal flow for restoring the player's action points. On start it gathers the recovery
 * items the player holds, the crystal cost and the crystal balance. A small state machine then
 * picks which NGUI dialog to show. ChangeState starts one coroutine per dialog state; each waits
 * for a button, may call the recovery API, sets result and moves on by calling ChangeState again,
 * and simpleDialog holds the dialog that is open. After a successful recovery the flow compares
 * action points with needActionPoint and loops back while they are still short. Callers poll
 * isStart and IsEnd, then read result and useItemId.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal sealed class ActRecoveryDialogAdditionalContent : AdditionalContentAdapterForNGUI
{
	/// <summary>
	/// Outcome reported to the caller once IsEnd is true; the two Trans values ask the caller to
	/// open a shop.
	/// </summary>
	internal enum Result
	{
		None,
		RecoverAction,
		TransCrystalShop,
		TransItemShop
	}

	private enum State
	{
		None,
		UseConfirmDialog,
		SelectItem,
		CrystalNotEnoughDialog,
		DisableBuyCrystalDialog,
		ActRecoveryDialog,
		EnoughCheck,
		End
	}

	private enum UseConfirmDialogType
	{
		SelectUseItem,
		UseItem,
		UseCrystal,
		NotUse
	}

	/// <summary>
	/// Item ID looked up in ItemDatabase to show the crystal icon and name in the dialogs.
	/// </summary>
	private static readonly int CrystalItemId = 1;

	[SerializeField]
	internal UIAtlas atlas;

	[SerializeField]
	private GameObject panelRoot;

	[SerializeField]
	private ActRecoveryDialogItemSelect itemSelectDialog;

	[SerializeField]
	private ActRecoveryDialogBustShotAria aria;

	/// <summary>
	/// Read from the ENABLE_BUY_CRYSTAL constant in Start; when false, the flow shows the dialog
	/// without a buy button instead of the crystal purchase prompt.
	/// </summary>
	private bool isEnableBuyCrystal;

	private State state = State.None;

	/// <summary>
	/// Set by a dialog coroutine after the player answers, then passed to ChangeState, which clears
	/// it back to None.
	/// </summary>
	private State requestNextState = State.None;

	private UseConfirmDialogType useConfirmDialogType;

	private MenuSimpleDialog simpleDialog;

	internal bool isStart { get; private set; }

	/// <summary>
	/// Recovery item IDs offered to the player, which can include IDs with a count of zero;
	/// actRecoveryHaveItemIdList keeps only those with a count above zero.
	/// </summary>
	internal int[] actRecoveryItemIdArray;

	internal List<int> actRecoveryHaveItemIdList = new List<int>();

	private int needCrystalNum;

	private int haveCrystalNum;

	/// <summary>
	/// The next three fields record what the last successful recovery used, so ActRecoveryDialog
	/// can show the matching icon and amount.
	/// </summary>
	private RequestMethodType recoveryType = RequestMethodType.Item;

	private int recoveryItemId;

	private float recoveryEffectValue;

	internal int needActionPoint { get; set; }

	internal int useItemId { get; set; }

	internal Result result { get; private set; }

	/// <summary>
	/// Loads the prefab from Resources and adds it as an NGUI child of parent; the flow begins when
	/// Unity runs Start on the new object.
	/// </summary>
	public static ActRecoveryDialogAdditionalContent Create(GameObject parent)
	{
		GameObject original = Resources.Load("Menu/AdditionalContent/ActRecoveryDialogAdditionalContent/ActRecoveryDialogAdditionalContent") as GameObject;
		ActRecoveryDialogAdditionalContent component = NGUITools.AddChild(parent, original).GetComponent<ActRecoveryDialogAdditionalContent>();
		return component;
	}

	/// <summary>
	/// Waits for the base setup before reading data, then enters the first state; isStart is set
	/// last so callers know result and useItemId were reset.
	/// </summary>
	protected override IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());
		isEnableBuyCrystal = Database<GameConstantDatabase, GameConstantData>.Get("ENABLE_BUY_CRYSTAL").IntValue != 0;
		SetupHaveItemCrystalData();
		ChangeState(State.UseConfirmDialog);
		result = Result.None;
		useItemId = GlobalDefinition.INVALID_ID;
		isStart = true;
	}

	/// <summary>
	/// Destroys any dialog still open so it does not stay behind when this content is detached
	/// mid-flow.
	/// </summary>
	public override void OnDetach()
	{
		if (simpleDialog != null)
		{
			DestroyDialog(simpleDialog);
			simpleDialog = null;
		}
		base.OnDetach();
	}

	/// <summary>
	/// Rebuilds both item lists and the crystal figures from current game data; it runs again after
	/// each recovery because the counts change.
	/// </summary>
	private void SetupHaveItemCrystalData()
	{
		actRecoveryItemIdArray = null;
		int[] categoryItemIds = ConsumableItemDatabase.MakeCategoryList(ConsumableItemCategory.RecoverActionPoint);
		List<int> itemIdList = new List<int>();
		foreach (int itemId in categoryItemIds)
		{
			// The four listed IDs are always offered even when none are held; any other item in
			// the category is offered only when the player owns one.
			if (itemId == 1010 || itemId == 1011 || itemId == 2010 || itemId == 2011 || GameManager.GetItemCount(itemId) > 0)
			{
				itemIdList.Add(itemId);
			}
		}
		actRecoveryItemIdArray = itemIdList.ToArray();
		actRecoveryHaveItemIdList.Clear();
		for (int j = 0; j < actRecoveryItemIdArray.Length; j++)
		{
			int itemCount = GameManager.GetItemCount(actRecoveryItemIdArray[j]);
			if (itemCount > 0)
			{
				actRecoveryHaveItemIdList.Add(actRecoveryItemIdArray[j]);
			}
		}
		needCrystalNum = Database<GameConstantDatabase, GameConstantData>.Get("CRYSTAL_FOR_ACTION_POINT_RECOVERY").IntValue;
		haveCrystalNum = GameManager.UserData.ReferenceValue.TotalCrystal;
	}

	internal bool IsEnd()
	{
		return state == State.End;
	}

	/// <summary>
	/// Entering a state runs its action at once, and some states route straight to another, so one
	/// call can pass through several states, e.g. UseConfirmDialog with no items and too few
	/// crystals goes on to CrystalNotEnoughDialog or DisableBuyCrystalDialog.
	/// </summary>
	private void ChangeState(State nextState)
	{
		// Re-entering the current state is ignored, so a repeated request cannot start a second
		// coroutine for the same dialog.
		if (state == nextState)
		{
			return;
		}
		state = nextState;
		requestNextState = State.None;
		switch (nextState)
		{
		case State.UseConfirmDialog:
			useConfirmDialogType = GetUseConfirmDialogType();
			if (useConfirmDialogType == UseConfirmDialogType.NotUse)
			{
				if (isEnableBuyCrystal)
				{
					ChangeState(State.CrystalNotEnoughDialog);
				}
				else
				{
					ChangeState(State.DisableBuyCrystalDialog);
				}
			}
			else if (useConfirmDialogType == UseConfirmDialogType.SelectUseItem)
			{
				ChangeState(State.SelectItem);
			}
			else
			{
				StartCoroutine(UseConfirmDialog());
			}
			break;
		case State.SelectItem:
			StartCoroutine(ItemSelectDialog());
			break;
		case State.CrystalNotEnoughDialog:
			StartCoroutine(CrystalNotEnoughDialog());
			break;
		case State.DisableBuyCrystalDialog:
			StartCoroutine(DisableBuyCrystalDialog());
			break;
		case State.ActRecoveryDialog:
			StartCoroutine(ActRecoveryDialog());
			break;
		// Example: needActionPoint 20 and ActionPoint 10 reloads the item data and asks again;
		// ActionPoint 25 ends the flow.
		case State.EnoughCheck:
		{
			int actionPoint = GameManager.UserData.ReferenceValue.ActionPoint;
			if (actionPoint < needActionPoint)
			{
				SetupHaveItemCrystalData();
				ChangeState(State.UseConfirmDialog);
			}
			else
			{
				ChangeState(State.End);
			}
			break;
		}
		}
	}

	/// <summary>
	/// Picks the first prompt: one held item gives UseItem, two or more give SelectUseItem, none
	/// falls back to crystals. Example: no items, 50 crystals held and 50 needed gives UseCrystal,
	/// since the check is &gt;=.
	/// </summary>
	private UseConfirmDialogType GetUseConfirmDialogType()
	{
		UseConfirmDialogType result = UseConfirmDialogType.SelectUseItem;
		bool haveItem = actRecoveryHaveItemIdList.Count >= 1;
		bool haveMultipleItems = actRecoveryHaveItemIdList.Count >= 2;
		if (haveItem)
		{
			result = ((!haveMultipleItems) ? UseConfirmDialogType.UseItem : UseConfirmDialogType.SelectUseItem);
		}
		else if (IsEnoughCrystal())
		{
			result = UseConfirmDialogType.UseCrystal;
		}
		else
		{
			result = UseConfirmDialogType.NotUse;
		}
		return result;
	}

	private IEnumerator UseConfirmDialog()
	{
		// Copied into a local so the branch taken after the dialog matches the prompt that was
		// shown.
		UseConfirmDialogType useConfirmDialogType = this.useConfirmDialogType;
		string title = MenuUtility.GetText("C_MENU_ACTRECOVERYDIALOG_TITLE");
		MenuSimpleDialog.Type type = MenuSimpleDialog.Type.RecoveryGiveup;
		ItemData useItemData = null;
		string strUseNum = null;
		string strHaveNum = null;
		int recoveryNum = 0;
		switch (useConfirmDialogType)
		{
		case UseConfirmDialogType.UseItem:
			useItemData = Database<ItemDatabase, ItemData>.Get(actRecoveryHaveItemIdList[0]);
			// A single item is used per recovery, so the use count is always "1".
			strUseNum = string.Empty + 1;
			strHaveNum = string.Empty + GameManager.GetItemCount(actRecoveryHaveItemIdList[0]);
			recoveryNum = (int)useItemData.consumableItemData.effect_value;
			break;
		case UseConfirmDialogType.UseCrystal:
			useItemData = Database<ItemDatabase, ItemData>.Get(CrystalItemId);
			strUseNum = CrystalNum(needCrystalNum);
			strHaveNum = CrystalNum(haveCrystalNum);
			// A crystal recovery is treated as 100, which selects the full-recovery text below and
			// in ActRecoveryDialog.
			recoveryNum = 100;
			break;
		}
		string strRecoveryNum = string.Empty;
		// Example: an item with effect_value 30 shows the HALF text filled with 30; 100 or more
		// shows the FULL text.
		if (recoveryNum >= 100)
		{
			strRecoveryNum = MenuUtility.GetText("C_MENU_ACTRECOVERYDIALOG_USE_ITEM_OR_CRYSTAL_FULL");
		}
		else
		{
			strRecoveryNum = strRecoveryNum + MenuUtility.GetText("C_MENU_ACTRECOVERYDIALOG_USE_ITEM_OR_CRYSTAL_HALF", recoveryNum);
		}
		string strHaveItem = MenuUtility.GetText("C_MENU_ACTRECOVERYDIALOG_HAVE_ITEM_OR_CRYSTAL_NUM", useItemData.name, strHaveNum);
		simpleDialog = CreateDialog(type, string.Empty, 0f);
		simpleDialog.SetDisplayLine(true);
		simpleDialog.SetLinePosY(150f);
		simpleDialog.AddItemPopup(useItemData, strUseNum, 90f);
		simpleDialog.AddLabel(title, 0f, 180f, 52, 52);
		simpleDialog.AddLabel(strRecoveryNum, 0f, 10f, 48, 48);
		simpleDialog.AddLabel(strHaveItem, 0f, -50f, 42, 42);
		yield return StartCoroutine(RunDispDialog(simpleDialog, true));
		// Button2 gives up and ends with result left at None; Button1 accepts the offer.
		if (simpleDialog.result == MenuSimpleDialog.Result.Button2)
		{
			requestNextState = State.End;
		}
		else if (simpleDialog.result == MenuSimpleDialog.Result.Button1)
		{
			switch (useConfirmDialogType)
			{
			case UseConfirmDialogType.SelectUseItem:
				requestNextState = State.SelectItem;
				break;
			case UseConfirmDialogType.UseItem:
			{
				useItemId = actRecoveryHaveItemIdList[0];
				MessageResultCodeUtility.AfterExpectAction _afterAction = MessageResultCodeUtility.AfterExpectAction.Non;
				yield return StartCoroutine(ActionPointRecoveryApi(RequestMethodType.Item, useItemId, delegate(MessageResultCodeUtility.AfterExpectAction _)
				{
					_afterAction = _;
				}));
				if (_afterAction == MessageResultCodeUtility.AfterExpectAction.Success)
				{
					ItemData itemData2 = Database<ItemDatabase, ItemData>.Get(useItemId);
					recoveryType = RequestMethodType.Item;
					recoveryItemId = useItemId;
					recoveryEffectValue = itemData2.consumableItemData.effect_value;
					requestNextState = State.ActRecoveryDialog;
				}
				else
				{
					result = Result.None;
					requestNextState = State.End;
				}
				break;
			}
			case UseConfirmDialogType.UseCrystal:
				// The balance is checked again before the request, and the fallback dialog depends
				// on whether crystal purchase is enabled.
				if (!IsEnoughCrystal())
				{
					requestNextState = State.CrystalNotEnoughDialog;
					if (!isEnableBuyCrystal)
					{
						requestNextState = State.DisableBuyCrystalDialog;
					}
				}
				else
				{
					MessageResultCodeUtility.AfterExpectAction _afterAction2 = MessageResultCodeUtility.AfterExpectAction.Non;
					yield return StartCoroutine(ActionPointRecoveryApi(RequestMethodType.Crystal, 0, delegate(MessageResultCodeUtility.AfterExpectAction _)
					{
						_afterAction2 = _;
					}));
					if (_afterAction2 == MessageResultCodeUtility.AfterExpectAction.Success)
					{
						recoveryType = RequestMethodType.Crystal;
						recoveryEffectValue = 100f;
						requestNextState = State.ActRecoveryDialog;
					}
					else
					{
						result = Result.None;
						requestNextState = State.End;
					}
				}
				break;
			}
		}
		// The dialog is destroyed only after any API call has finished, and the next state is
		// entered after that.
		DestroyDialog(simpleDialog);
		simpleDialog = null;
		if (requestNextState != State.None)
		{
			ChangeState(requestNextState);
		}
	}

	/// <summary>
	/// Shows the item picker with the bust-shot overlay, blocking input until both have finished
	/// sliding in. Button2 means use an item: it sends the recovery request for useItemId, so that
	/// must already hold the chosen ID. Button1 cancels and ButtonBuyItem asks the caller to open
	/// the item shop.
	/// </summary>
	private IEnumerator ItemSelectDialog()
	{
		SetControl(false);
		yield return StartCoroutine(itemSelectDialog.Init());
		aria.Init(false, false);
		yield return 0;
		itemSelectDialog.ReqDispIn();
		aria.ReqDispIn();
		while (!itemSelectDialog.IsDispInEnd())
		{
			yield return 0;
		}
		while (!aria.IsDispInEnd())
		{
			yield return 0;
		}
		SetControl(true);
		// Polls once per frame until the picker reports a button.
		while (itemSelectDialog.result == ActRecoveryDialogItemSelect.Result.None)
		{
			yield return 0;
		}
		RetControl(false);
		itemSelectDialog.ReqDispOut();
		aria.ReqDispOut();
		while (!itemSelectDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		while (!aria.IsDispOutEnd())
		{
			yield return 0;
		}
		itemSelectDialog.End();
		aria.End();
		RetControl(true);
		if (itemSelectDialog.result == ActRecoveryDialogItemSelect.Result.Button1)
		{
			requestNextState = State.End;
		}
		else if (itemSelectDialog.result == ActRecoveryDialogItemSelect.Result.Button2)
		{
			MessageResultCodeUtility.AfterExpectAction _afterAction = MessageResultCodeUtility.AfterExpectAction.Non;
			yield return StartCoroutine(ActionPointRecoveryApi(RequestMethodType.Item, useItemId, delegate(MessageResultCodeUtility.AfterExpectAction _)
			{
				_afterAction = _;
			}));
			if (_afterAction == MessageResultCodeUtility.AfterExpectAction.Success)
			{
				ItemData itemData = Database<ItemDatabase, ItemData>.Get(useItemId);
				recoveryType = RequestMethodType.Item;
				recoveryItemId = useItemId;
				recoveryEffectValue = itemData.consumableItemData.effect_value;
				requestNextState = State.ActRecoveryDialog;
			}
			else
			{
				result = Result.None;
				requestNextState = State.End;
			}
		}
		else if (itemSelectDialog.result == ActRecoveryDialogItemSelect.Result.ButtonBuyItem)
		{
			result = Result.TransItemShop;
			requestNextState = State.End;
		}
		// Any other picker result leaves requestNextState at None, and the flow stays in
		// SelectItem.
		if (requestNextState != State.None)
		{
			ChangeState(requestNextState);
		}
	}

	/// <summary>
	/// Purchase prompt shown when no item is held and crystals are short; Button1 asks the caller
	/// to open the crystal shop, Button2 ends with no action, and both end the flow.
	/// </summary>
	private IEnumerator CrystalNotEnoughDialog()
	{
		simpleDialog = CreateDialog(MenuSimpleDialog.Type.BuyGiveup, string.Empty, 0f);
		simpleDialog.SetScaleWindow(1f, 1.1f);
		simpleDialog.SetButtonPosY(-170f);
		simpleDialog.SetDisplayLine(true);
		simpleDialog.SetLinePosY(180f);
		simpleDialog.AddItemPopup(Database<ItemDatabase, ItemData>.Get(CrystalItemId), CrystalNum(needCrystalNum), 120f);
		// The first offered item, if any, is also shown so the player sees the other way to
		// recover.
		if (actRecoveryItemIdArray.Length > 0)
		{
			simpleDialog.AddItemPopup(Database<ItemDatabase, ItemData>.Get(actRecoveryItemIdArray[0]), "1", 20f);
		}
		simpleDialog.AddLabel(MenuUtility.GetText("C_MENU_ACTRECOVERYDIALOG_TITLE"), 0f, 210f, 50, 50);
		simpleDialog.AddLabel(MenuUtility.GetText("C_MENU_ACTRECOVERYDIALOG_DISABLE_BUY_CRYSTAL_MESSAGE"), 0f, -50f, 50, 50);
		simpleDialog.AddLabel(MenuUtility.GetText("C_MENU_ACTRECOVERYDIALOG_BUY_CRYSTAL"), 0f, -90f, 50, 50);
		yield return StartCoroutine(RunDispDialog(simpleDialog, true));
		if (simpleDialog.result == MenuSimpleDialog.Result.Button2)
		{
			result = Result.None;
		}
		else if (simpleDialog.result == MenuSimpleDialog.Result.Button1)
		{
			result = Result.TransCrystalShop;
		}
		DestroyDialog(simpleDialog);
		simpleDialog = null;
		ChangeState(State.End);
	}

	/// <summary>
	/// Same layout as the purchase prompt but with a single button and no shop option, so it always
	/// ends with result None.
	/// </summary>
	private IEnumerator DisableBuyCrystalDialog()
	{
		simpleDialog = CreateDialog(MenuSimpleDialog.Type.Giveup, string.Empty, 0f);
		simpleDialog.SetScaleWindow(1f, 1.1f);
		simpleDialog.SetButtonPosY(-150f);
		simpleDialog.SetDisplayLine(true);
		simpleDialog.SetLinePosY(180f);
		simpleDialog.AddItemPopup(Database<ItemDatabase, ItemData>.Get(CrystalItemId), CrystalNum(needCrystalNum), 120f);
		if (actRecoveryItemIdArray.Length > 0)
		{
			simpleDialog.AddItemPopup(Database<ItemDatabase, ItemData>.Get(actRecoveryItemIdArray[0]), "1", 20f);
		}
		simpleDialog.AddLabel(MenuUtility.GetText("C_MENU_ACTRECOVERYDIALOG_TITLE"), 0f, 210f, 50, 50);
		simpleDialog.AddLabel(MenuUtility.GetText("C_MENU_ACTRECOVERYDIALOG_DISABLE_BUY_CRYSTAL_MESSAGE"), 0f, -65f, 50, 50);
		simpleDialog.AddLabel(MenuUtility.GetText("C_MENU_COMMON_DISABLE_BUY_CRYSTAL_MESSAGE"), 0f, -220f, 32, 32);
		yield return StartCoroutine(RunDispDialog(simpleDialog, true));
		DestroyDialog(simpleDialog);
		simpleDialog = null;
		result = Result.None;
		ChangeState(State.End);
	}

	/// <summary>
	/// Confirms a completed recovery, sets result to RecoverAction, and then checks whether enough
	/// action points are now available.
	/// </summary>
	private IEnumerator ActRecoveryDialog()
	{
		simpleDialog = CreateDialog(MenuSimpleDialog.Type.Ok, string.Empty, 0f);
		ItemData dialogItemData = null;
		string strUseNum = null;
		switch (recoveryType)
		{
		case RequestMethodType.Item:
			dialogItemData = Database<ItemDatabase, ItemData>.Get(recoveryItemId);
			break;
		case RequestMethodType.Crystal:
			dialogItemData = Database<ItemDatabase, ItemData>.Get(CrystalItemId);
			strUseNum = CrystalNum(needCrystalNum);
			break;
		}
		simpleDialog.AddItemPopup(dialogItemData, strUseNum, 140f);
		string addStr = MenuUtility.GetText("C_MENU_ACTRECOVERYDIALOG_RECOVERY_TITLE_FULL");
		// Example: effect_value 30 shows the NUM text with 30; a crystal recovery stores 100 and
		// gets the FULL text.
		if (recoveryEffectValue < 100f)
		{
			addStr = MenuUtility.GetText("C_MENU_ACTRECOVERYDIALOG_RECOVERY_TITLE_NUM", (int)recoveryEffectValue);
		}
		simpleDialog.AddLabel(addStr, 0f, 0f, 52, 52);
		yield return StartCoroutine(RunDispDialog(simpleDialog, false));
		DestroyDialog(simpleDialog);
		simpleDialog = null;
		result = Result.RecoverAction;
		ChangeState(State.EnoughCheck);
	}

	/// <summary>
	/// Each dialog is parented under panelRoot, and this object is passed to Init.
	/// </summary>
	private MenuSimpleDialog CreateDialog(MenuSimpleDialog.Type dialogType, string message, float posY)
	{
		MenuSimpleDialog menuSimpleDialog = MenuSimpleDialog.Create(panelRoot.gameObject);
		menuSimpleDialog.Init(dialogType, message, base.gameObject);
		MenuUtility.SetLocalPositionY(menuSimpleDialog.gameObject, posY);
		return menuSimpleDialog;
	}

	private void DestroyDialog(MenuSimpleDialog dialog)
	{
		MenuUtility.Destroy(dialog.gameObject);
	}

	/// <summary>
	/// Plays a dialog from show to answer to hide, optionally with the bust-shot overlay. Input is
	/// off while tweens play and on only while the player must answer, so a button cannot be
	/// pressed during the animation. Callers read dialog.result afterwards and must destroy the
	/// dialog themselves.
	/// </summary>
	private IEnumerator RunDispDialog(MenuSimpleDialog dialog, bool dispAria)
	{
		SetControl(false);
		dialog.menuTween.gameObject.SetActive(true);
		dialog.menuTween.gameObject.SetActive(false);
		if (dispAria)
		{
			aria.Init(false, false);
		}
		// Waits one frame before requesting display-in.
		yield return 0;
		dialog.ReqDispIn();
		if (dispAria)
		{
			aria.ReqDispIn();
		}
		while (!dialog.IsDispInEnd())
		{
			yield return 0;
		}
		if (dispAria)
		{
			while (!aria.IsDispInEnd())
			{
				yield return 0;
			}
		}
		SetControl(true);
		while (dialog.result == MenuSimpleDialog.Result.None)
		{
			yield return 0;
		}
		// RetControl(false) locks input again while the dialog slides out; RetControl(true) at the
		// end hands control back.
		RetControl(false);
		dialog.ReqDispOut();
		if (dispAria)
		{
			aria.ReqDispOut();
		}
		while (!dialog.IsDispOutEnd())
		{
			yield return 0;
		}
		if (dispAria)
		{
			while (!aria.IsDispOutEnd())
			{
				yield return 0;
			}
		}
		yield return 0;
		if (dispAria)
		{
			aria.End();
		}
		RetControl(true);
	}

	/// <summary>
	/// True when the held balance covers the cost; both values are refreshed only by
	/// SetupHaveItemCrystalData.
	/// </summary>
	private bool IsEnoughCrystal()
	{
		if (haveCrystalNum >= needCrystalNum)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Formats with digit grouping, e.g. 1234 becomes "1,234" with the separator of the current
	/// culture.
	/// </summary>
	private string CrystalNum(int crystalNum)
	{
		return crystalNum.ToString("#,0");
	}

	/// <summary>
	/// Sends the recovery request through MenuMessage with ErrorAction.Cont and reports the
	/// AfterExpectAction to the callback when the run finishes. The value is Non if MenuMessage
	/// never reports one, and callers treat anything but Success as failure.
	/// </summary>
	private IEnumerator ActionPointRecoveryApi(RequestMethodType methodId, int itemId, MenuMessage.DelegateRunMessage delegateRunMessage)
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		MessageRecoveryRecoverActionPoint msg = new MessageRecoveryRecoverActionPoint(methodId, itemId, null);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, panelRoot, null, null, null, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
		{
			msgAfterAction = _afterAction;
		}));
		if (delegateRunMessage != null)
		{
			delegateRunMessage(msgAfterAction);
		}
	}

	/// <summary>
	/// Toggles input on the current menu content when there is one, otherwise on the current
	/// content cast to StandardContentAdapter.
	/// </summary>
	private void SetControl(bool sw)
	{
		MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
		StandardContentAdapter standardContentAdapter = ContentManager.NowContent as StandardContentAdapter;
		if (nowMenuContent != null)
		{
			nowMenuContent.SetControl(sw);
		}
		else
		{
			standardContentAdapter.LocalControl = sw;
		}
	}

	/// <summary>
	/// With menu content present, sw is ignored and RetControl on that content is called instead.
	/// </summary>
	private void RetControl(bool sw)
	{
		MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
		StandardContentAdapter standardContentAdapter = ContentManager.NowContent as StandardContentAdapter;
		if (nowMenuContent != null)
		{
			nowMenuContent.RetControl();
		}
		else
		{
			standardContentAdapter.LocalControl = sw;
		}
	}
}
