/*
 * Drives the premium crystal shop page: RunInit builds the item list from the premium database,
 * filtered by platform, and places the legal-notice tween beneath it, while ReqDisp and the IsDisp
 * checks keep that tween in step with the base page. Store plugin callbacks record their outcome
 * in evt, and on purchase or restore success they also keep the transaction code and receipt.
 * restoreiOSTransaction closes the store transaction, stores the receipt in save data and sends it
 * to the server. On success it clears the stored receipt again, and it returns to the mission
 * screen when the shop was opened from one. Control and touch are locked around each dialog and
 * restored afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
internal sealed partial class ShopContentSubShopCrystal : ShopContentSubBase
{
    /// <summary>
    /// Tween for the legal-notice block, which is shown, hidden and positioned together with the
    /// list.
    /// </summary>
    [SerializeField]
    MenuTween menuTweenLaw;

    internal bool isBuyCrystal;//If you buy crystal, returns to item purchase screen.

    /// <summary>
    /// Set true by productListReceivedEvent once the store reports its product list.
    /// </summary>
    internal bool isProductListReceived;

    /// <summary>
    /// Cleared on each RunInit.
    /// </summary>
    internal bool isClickMenuRecord;

    /// <summary>
    /// Last store event code, one of the EVT_ values below; zero until a callback sets it.
    /// </summary>
    int evt;
    string receipt;
    string transaction_code;

    /// <summary>
    /// Each code is written into evt by exactly one store callback of the same name.
    /// </summary>
    readonly int EVT_purchaseSuccessful = 1;
    readonly int EVT_purchaseCancelled = 2;
    readonly int EVT_purchaseFailed = 3;
    readonly int EVT_restoreSuccessful = 4;
    readonly int EVT_restoreFailed = 5;
    readonly int EVT_purchaseDeferred = 6;

	//-------------------------------------------------------------------------
    internal override IEnumerator RunInit()
    {
        // Both flags start false on every entry, because isBuyCrystal decides whether
        // restoreiOSTransaction sends the player back to a mission.
        isBuyCrystal = false;
        isClickMenuRecord = false;

        if(evt == 0 && receipt == string.Empty && transaction_code == string.Empty)
        {

        }
        // Waits for restoreAndroidConsumeItem, called with no record, before the list is built.
        yield return StartCoroutine(restoreAndroidConsumeItem((MenuRecordItem)null));

        SortedList sortList = new SortedList();
        // When platformType is the default ClientType, every premium item is listed; otherwise
        // only items for the current platform are. SortedList.Add throws ArgumentException if two
        // listed items share a sortKey.
        foreach (PremiumItemData data in PremiumItemDatabase.AllDataToArray)
        if(NetworkDefinition.platformType == default(ClientType) || data.platform_type == NetworkDefinition.platformType)
        {
            sortList.Add(data.sortKey, data);
        }
        // The base class builds the record list in sortKey order.
        yield return StartCoroutine(base.RunInit(sortList, false));

        // Places the law tween below the list at 220 plus half the list's AdjustH, so an AdjustH
        // of 300 puts it at local Y 370.
        float posY = 220.0f + this.recordListOutside.AdjustH / 2.0f;
		MenuUtility.SetLocalPositionY(menuTweenLaw.gameObject, posY);
    }

	//-------------------------------------------------------------------------
    internal override IEnumerator RunEnd()
    {
		yield return StartCoroutine(base.RunEnd());
    }

	//-------------------------------------------------------------------------
	public override void ReqDisp(bool blIn, float addDelay)
	{
		// The law tween gets the same direction and delay as the base page.
		base.ReqDisp(blIn, addDelay);
		menuTweenLaw.ReqDisp(blIn, addDelay);
	}
	
	//-------------------------------------------------------------------------
	public override bool IsDispInEnd()
	{
		// Display-in is finished only when both the page and the law tween are done; IsDispOutEnd
		// combines them the same way.
		bool blRet = 
			base.IsDispInEnd() &&
			menuTweenLaw.IsDispInEnd();
		
		return blRet;
	}

	//-------------------------------------------------------------------------
	public override bool IsDispOutEnd()
	{
		bool blRet = 
			base.IsDispOutEnd() &&
			menuTweenLaw.IsDispOutEnd();
		
		return blRet;
	}

    //-------------------------------------------------------------------------
    internal IEnumerator OnClickButtonTrading()
    {
        ShopContent content = this.content as ShopContent;

        // Input is blocked while the dialog is up and released in reverse order at the end.
        content.SetControl(false);
        content.SetCanTouchSubScene(false);

        // The trading notice always uses the Android body text key.
        string strLawBodyKey = "C_MENU_LAW_TRADING_BODY_ANDROID";

        MenuDialogLaw dialog = MenuDialogLaw.Create(content.panelRoot.gameObject, 50, 55,
                                                    MenuUtility.GetText("C_MENU_LAW_TRADING_TITLE"), 32, 40,
                                                    MenuUtility.GetText(strLawBodyKey));
        // Waits one frame after creating the dialog before running its display.
        yield return 0;
        yield return StartCoroutine(MenuDialogLaw.RunDisp(dialog));

        // The dialog is destroyed here once RunDisp finishes.
        MenuUtility.Destroy(dialog.gameObject);

        content.ResetCanTouchSubScene();
        content.RetControl();
    }

    //-------------------------------------------------------------------------
    internal IEnumerator OnClickButtonFunds()
    {
        // Same flow as OnClickButtonTrading, using the funds title and body texts.
        ShopContent content = this.content as ShopContent;

        content.SetControl(false);
        content.SetCanTouchSubScene(false);

        MenuDialogLaw dialog = MenuDialogLaw.Create(content.panelRoot.gameObject, 50, 55,
                                                    MenuUtility.GetText("C_MENU_LAW_FUNDS_TITLE"), 32, 40,
                                                    MenuUtility.GetText("C_MENU_LAW_FUNDS_BODY"));
        yield return 0;
        yield return StartCoroutine(MenuDialogLaw.RunDisp(dialog));

        MenuUtility.Destroy(dialog.gameObject);

        content.ResetCanTouchSubScene();
        content.RetControl();
    }

    internal void receiptValidationSuccessful()
    {
        Debug.Log("***receipt validation successful");
    }

    internal void productListReceivedEvent()
    {
        Debug.Log("***productList Received successful");

        this.isProductListReceived = true;
    }

    internal void receiptValidationFailed(string error)
    {
        Debug.Log("***receipt validation failed with error: " + error);
    }

    internal void receiptValidationRawResponseReceived(string response)
    {
        // A null response is replaced by an empty string before logging; the other callbacks do
        // the same with their text.
        if (response == null) response = string.Empty;
        Debug.Log("***receipt validation raw response: " + response);
    }

    internal void purchaseFailed(string error)
    {
        if (error == null) error = string.Empty;
        Debug.Log("***purchase failed with error: " + error);

        // Only records the outcome; no other state changes here.
        evt = this.EVT_purchaseFailed;
    }

    internal void purchaseCancelled(string error)
    {
        if (error == null) error = string.Empty;
        Debug.Log("***purchase cancelled with error: " + error);

        evt = this.EVT_purchaseCancelled;
    }

    internal void purchaseDeferred(string productid)
    {
        if (productid == null) productid = string.Empty;
        Debug.Log("***purchase deferred: " + productid);

        evt = this.EVT_purchaseDeferred;
    }

    internal void productPurchaseAwaitingConfirmationEvent(string productid)
    {
        if (productid == null) productid = string.Empty;
        Debug.Log("***productPurchaseAwaitingConfirmationEvent: " + productid);
    }

    // iOS
    internal void purchaseSuccessful(string _transaction_code, string _receipt)
    {
        // Keeps the code and receipt together with EVT_purchaseSuccessful.
        Debug.Log("***purchased product: " + _transaction_code);
        Debug.Log("***receipt: " + _receipt);

        this.transaction_code = _transaction_code;
        this.receipt = _receipt;
        this.evt = this.EVT_purchaseSuccessful;
    }

    /// <summary>
    /// Same as purchaseSuccessful except the event is EVT_restoreSuccessful; _product_id is only
    /// logged.
    /// </summary>
    internal void restoreSuccessful(string _product_id, string _transaction_code, string _receipt)
    {
        Debug.Log("***restore successful: " + _product_id + ","+_transaction_code);
        Debug.Log("***receipt: " + _receipt);

        this.transaction_code = _transaction_code;
        this.receipt = _receipt;
        this.evt = this.EVT_restoreSuccessful;
    }

    internal void restoreTransactionsFailed(string error)
    {
        if (error == null) error = string.Empty;
        Debug.Log("***restoreTransactionsFailed: " + error);

        this.evt = this.EVT_restoreFailed;
    }

    internal void restoreTransactionsFinished()
    {
        Debug.Log("***restoreTransactionsFinished");
    }

    /// <summary>
    /// Builds a comma-separated list of iOS product ids, each prefixed with the replaced bundle ID
    /// and a dot; for bundle B and products p1 and p2 it returns "B.p1,B.p2". With no iOS items it
    /// returns an empty string.
    /// </summary>
    internal string GetiOSProductItems()
    {
        string items = string.Empty;
        foreach (PremiumItemData data in PremiumItemDatabase.AllDataToArray)
        {
            if (data.platform_type == ClientType.iOS)
            {
                string item = GetReplacedBundleID() + "." + data.product_id;
                items += item;
                items += ',';
            }
        }
        // Drops the comma added after the last item.
        if (items.Length > 0)
        {
            items = items.Remove(items.Length - 1);
        }
        Debug.Log(items);
        return items;
    }

    /// <summary>
    /// Returns the name of the Android item with this product_id; if several match, the last in
    /// database order wins, and if none match it returns an empty string.
    /// </summary>
    internal string GetAndroidItemName(string product_id)
    {
        string name = string.Empty;
        foreach (PremiumItemData data in PremiumItemDatabase.AllDataToArray)
        {
            if (data.platform_type == ClientType.Android && data.product_id == product_id)
            {
                name = data.name;
            }
        }
        Debug.Log(name);
        return name;
    }

    string GetReplacedBundleID()
    {
        string bundleID = GetDeviceInfo.GetReplacedBundleID();
        Debug.Log("**GetReplacedBundleID()=" + bundleID);
        return bundleID;
    }

    /// <summary>
    /// Completes one iOS purchase: closes the store transaction, saves the receipt, sends it to the
    /// server, and on success refreshes the shown amount and clears the saved receipt.
    /// </summary>
    IEnumerator restoreiOSTransaction(string _transaction_code, string _receipt)
    {
        Debug.Log("ShopContentSubShopCrystal.restoreiOSTransaction() S");
        Debug.Log("***restoreiOSTransaction transaction_code:" + _transaction_code);
        Debug.Log("***restoreiOSTransaction receipt:" + _receipt);

        ShopContent content = this.content as ShopContent;
        content.SetControl(false);
        content.SetCanTouchSubScene(false);
        // The right menu is disabled too, so no screen change can start while the server call
        // runs.
        content.SetRightMenuDisable(true);

        //----------
        // Verification

        StoreBinding.finishPendingTransaction(_transaction_code);
        // Waits one frame after closing the store transaction.
        yield return 0;

        // The purchase path from the delivery context goes into both the save data and the server
        // message.
        PurchasePathType pathType = content.contentDelivery.GetPurchasePathType;

        // * Save Data storage to external
        SaveData saveData = SaveDataManager.Save;
        // The receipt is written to disk before the server call, so it stays stored if the call
        // does not succeed; it is cleared only on success.
        saveData.purchaseTransactionCode = _transaction_code;
        saveData.purchaseReceipt = _receipt;
        saveData.purchaseItemName = null;
        saveData.purchasePathId = pathType;
        SaveDataManager.Save = saveData;
        SaveDataManager.Serialize();

        MessageResultCodeUtility.AfterExpectAction afterAction = MessageResultCodeUtility.AfterExpectAction.Non;
        MessagePremiumShopPurchaseAtAppStore.MessageSendData sendData = new MessagePremiumShopPurchaseAtAppStore.MessageSendData();
        sendData.receipt = _receipt;
        sendData.path_id = pathType;
        MenuMessageBase message = new MessagePremiumShopPurchaseAtAppStore(false, sendData, null);
        // ErrorAction.Cont lets the coroutine continue after an error; the callback hands back the
        // result code checked below.
        yield return StartCoroutine(MenuMessage.Run(message, MenuMessage.ErrorAction.Cont,
            (_afterAction)=>{ afterAction = _afterAction; }));

        // * Connection is not very successful.
        if (afterAction != MessageResultCodeUtility.AfterExpectAction.Success)
        {
        }
        else
        {
            // On the test server the success steps are skipped, so isBuyCrystal stays false and
            // the saved receipt is kept.
            if (!NetworkDefinition.isWholeAPIOnTestServer)
            {
				// * Title Screen Crystal um display the amount of
				content.TitleAmountRenew();

                // Appended the controller, to determine whether or not the purchase item screen, to refer to after buying the crystal.
                isBuyCrystal = true;

				// # Resetting the display required to be carried out during the purchase full screen. (# 554)
                saveData = SaveDataManager.Save;
                // Clears the receipt saved before the server call and writes the save data again.
                saveData.ClearPurchaseReceipt();
                SaveDataManager.Save = saveData;
                SaveDataManager.Serialize();
            }
        }
        //----------

        content.SetRightMenuDisable(false);

		// 03 # 554. Purchase items, if after purchasing the crystal from the menu to pop up a dialog pressing return from there, it is possible to press the purchase full screen
		if ((content.contentDelivery.IsFromMission || content.contentDelivery.IsFromRaidMission) && this.isBuyCrystal == true)
		{
			// The right menu stays disabled while the notice dialog is shown.
			content.SetRightMenuDisable(true);

			// The raid-mission text replaces the mission text when the shop was opened from a raid
			// mission.
			string text = MenuUtility.GetText("C_MENU_SHOP_RETURN_BUY_CRYSTAL_MISSION");
			if(content.contentDelivery.IsFromRaidMission)
				text = MenuUtility.GetText("C_MENU_SHOP_RETURN_BUY_CRYSTAL_RAID_MISSION");
				
			var dialog = MenuSimpleDialog.Create(text, this.gameObject);
			yield return 0;
			yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
			MenuUtility.Destroy(dialog.gameObject);
			content.SetRightMenuDisable(false);
		}

        // After the notice, the same condition sends the player back through the right-menu back
        // action.
        if ( (content.contentDelivery.IsFromMission || content.contentDelivery.IsFromRaidMission ) && this.isBuyCrystal == true )
        {
            yield return StartCoroutine(content.OnRightMenuButtonBack());
        }

        // Releases input in reverse order of the locks taken at the start.
        content.SetRightMenuDisable(false);
        content.ResetCanTouchSubScene();
        content.RetControl();

        Debug.Log("ShopContentSubShopCrystal.restoreiOSTransaction() E");
    }

    void PutPartyTrack(MenuRecordItem record)
    {
        // Sends one payment event for the record's product at its price; num is always 1.
        string item = record.premiumItemData.product_id;
        int num = 1;
        string currency;
        double price = record.premiumItemData.price;
        // Only the ja region maps to a currency, JPY; any other region throws, so no payment is
        // sent.
        switch (DatabaseManager.Region)
        {
            case Region.ja:
                currency = "JPY";
                break;
            default:
                throw new Exception("wrong region=" + DatabaseManager.Region);
        }
        Debug.Log("Partytrack payment item=[" + item + "] price=[" + price + "] currency=[" + currency+ "] num=[" + num + "]");
        Partytrack.sendPayment(item, num, currency, price);
    }

}
