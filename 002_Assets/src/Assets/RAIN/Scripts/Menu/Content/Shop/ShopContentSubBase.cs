/*
 * Builds and updates one shop tab's item list and its item dialog. A subclass calls RunInit with a
 * SortedList of data, and RunInit picks a layout, checks shop items against the shared discount
 * list and adds normal or sale records. Clicking a record opens a dialog that is created on first
 * use. The dialog then calls back on use, buy, failed buy and end, which refresh counts, swap
 * sold-out sale records for their originals and request a new discount list. Each coroutine
 * handler locks input with SetControl(false) and returns it with RetControl once its tweens
 * finish.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
internal class ShopContentSubBase : MenuContentSubBase
{
#region インスタンス変数

	/// <summary>
	/// Created on the first record click and reused until OnMenuDialogItemEnd sets it back to null,
	/// so the next click builds a fresh dialog.
	/// </summary>
	internal MenuDialogItem dialogItem;
	
	internal ShopContent shopContent;
	
	/// <summary>
	/// Set by OnMenuDialogItemBuyFailedBySaleScheduleChanged; OnMenuDialogItemEnd sends the
	/// discount list update only when it is set, then clears it.
	/// </summary>
	internal bool isShopUpdatedRequiredByDiscountSchedule;

	protected bool hasDiscountShopItems;
	
#endregion

#region コンストラクタ
	
	public ShopContentSubBase()
	{
	}
	
#endregion

#region privateメソッド
#endregion
	
#region テスト用メソッド
#endregion
	
#region アクセサ
	internal bool HasSaleItems
	{
		get
		{
			return this.hasDiscountShopItems;
		}
	}
#endregion

#region publicメソッド
#endregion

#region privateメソッド

	/// <summary>
	/// The subclass supplies the sorted data, and records are added in the list's key order once
	/// the layout is chosen. When isStandardShop is true, only shop items paid with Crystal or Gill
	/// are kept.
	/// </summary>
	internal virtual IEnumerator RunInit(SortedList sortList, bool isStandardShop)
	{
		_Log.W("ShopContentSubBase.RunInit() S");
        
        this.shopContent = this.content as ShopContent;
        var discountList = this.shopContent.ListDiscountShopData;

		yield return StartCoroutine(base.RunInit());
		
		// The sale layout is used when there is at least one entry and the shop is neither the
		// crystal nor the Exp shop; an empty list or the Exp shop falls through to the standard
		// layout.
		bool hasSaleItem = sortList.Count >= 1 && this as ShopContentSubShopCrystal == null && this as ShopContentSubShopByExp == null;
		
		float poxX = MenuUtility.AvaterGetPosX(-1.1f);
		MenuTween tween = content.menuTweenAvatar;
		tween.DispPos = new UnityEngine.Vector3(poxX, tween.DispPos.y, tween.DispPos.z);
        if(hasSaleItem)
		{
			yield return StartCoroutine(RunRecordListIrregularIntervalInit(this.gameObject));
		}
		else
		{
			// crystalショップの場合は詳細の非表示が必要なので、Sale用レイアウトで初期化しているが実質通常ショップと同じレイアウトになる
			if(this as ShopContentSubShopCrystal == null)
			{
				yield return StartCoroutine(RunRecordListInit(this.gameObject));
			}
			else
			{
				UnityEngine.Rect rectClip = new UnityEngine.Rect(0f, 120f, 768f, 520f);
				UnityEngine.Rect rectScrollBar = new UnityEngine.Rect(300f, -124f, 11f, 366f);
				yield return StartCoroutine(RunRecordListIrregularIntervalInit(this.gameObject, this.content.atlas, rectClip, rectScrollBar, 0));
			}
        }

		for(int i = 0; i < sortList.Count; i++)
		{
			// Entries that are not ShopItemData skip every filter below and always become normal
			// records.
			DataBasis data = sortList.GetByIndex(i) as DataBasis;
            var shopItemData = data as ShopItemData;

            bool isOnSaleShop = false;
            DiscountShopData discountShopData = null;
            DiscountShopItemData discountData = null;
            if(shopItemData != null)
            {
                // OffSale items are never listed.
                if (shopItemData.sale_status == ShopSaleStatus.OffSale)
                    continue;

                // Discount shops are searched in order. A DiscountSale item matches an entry with
                // its own id, a Sale item matches an entry whose discount_original_id is its id,
                // and other statuses match nothing. The first match still within its daily limit
                // is taken.
                for (int j = 0; j < discountList.Count; ++j )
                {
                    int itemIdx = -1;

                    if (shopItemData.sale_status == ShopSaleStatus.DiscountSale )
                    {
                        itemIdx = discountList[j].items.FindIndex(item => item.ShopItemData.id == shopItemData.id);
                    }
                    else if (shopItemData.sale_status == ShopSaleStatus.Sale)
                    {
                        itemIdx = discountList[j].items.FindIndex(item => item.ShopItemData.discount_original_id == shopItemData.id);
                    }

                    if ( itemIdx >= 0 )
                    {
                        var discountShopItemData = discountList[j].items[itemIdx];
                        if(discountShopItemData.IsPossibleToPurchaseAccordingToDailyLimit)
                        {
                            discountShopData = discountList[j];
                            discountData = discountShopItemData;
                            break;
                        }
                    }
                }
                isOnSaleShop = discountData != null;

                // With no usable discount, the item needs CanPurchase. With one, only a
                // DiscountSale item whose id equals the matched entry's id is kept, so a Sale
                // original that found its discounted copy is always skipped and only the
                // discounted record shows.
                if (!isOnSaleShop)
                {                
                    if (!shopItemData.CanPurchase)
                        continue;
                }
                else
                {
                    if (!(shopItemData.sale_status == ShopSaleStatus.DiscountSale && shopItemData.id == discountData.id))
                        continue;
                }

				if(isStandardShop)
				{
					PaymentMethodType paymentMethodType = shopItemData.GetPaymentMethodType();
					if(	paymentMethodType != PaymentMethodType.Crystal && paymentMethodType != PaymentMethodType.Gill )
						continue;
				}
            }

			MenuRecordItemBase record = null;
            if(!isOnSaleShop)
            {
                record = MenuRecordItem.Create(data, 0, this.gameObject);
            }
            else
            {
                // The second argument is true when sortList held exactly one entry, counted before
                // any filtering.
                record = MenuRecordSaleItem.Create(data, sortList.Count == 1, this.gameObject, discountShopData, discountData);
            }
			this.recordListOutside.AddRecord(record, false);
		}
		
		// Records were added with false and are aligned once here.
		this.recordListOutside.ReAlignment();
		yield return 0;

		_Log.W("ShopContentSubBase.RunInit() E");
	}
	
	internal override IEnumerator RunEnd()
	{
		_Log.W("ShopContentSubBase.RunEnd() S");
		yield return StartCoroutine(base.RunEnd());
		_Log.W("ShopContentSubBase.RunEnd() E");
	}

    /// <summary>
    /// Returns false here, so RenewHasSaleItems reports no sale items unless a subclass decides
    /// which discount items belong to it.
    /// </summary>
    protected virtual bool IsDiscountShopItemOnThisShop(DiscountShopItemData data)
	{
		return false;
	}

	/// <summary>
	/// Resets the flag, then sets it if any discount shop holds an item this shop claims that is
	/// still within its daily limit. If the ShopContent or the discount list is missing, the flag
	/// stays false.
	/// </summary>
	internal void RenewHasSaleItems()
	{
		this.hasDiscountShopItems = false;

        var _shopContent = this.content as ShopContent;
        if(_shopContent == null)
            return;
            
        var discountList = _shopContent.ListDiscountShopData;
        if (discountList == null )
            return;

        for (int i = 0; i < discountList.Count; ++i)
        {
            var itemIdx = discountList[i].items.FindIndex(item => this.IsDiscountShopItemOnThisShop(item) && item.IsPossibleToPurchaseAccordingToDailyLimit );
            if (itemIdx >= 0)
            {
                this.hasDiscountShopItems = true;
            }
        }
    }

	
	internal virtual IEnumerator OnClickMenuRecordItem(MenuRecordItem record)
	{
		_Log.W("ShopContentSubBase.OnClickMenuRecordItem() S name:" + record.gameObject.name);
		yield return StartCoroutine(this.OnClickMenuRecordItemOrMenuRecordSaleItem(record, false));
		_Log.W("ShopContentSubBase.OnClickMenuRecordItem() E");
	}

	internal virtual IEnumerator OnClickMenuRecordSaleItem(MenuRecordSaleItem record)
	{
		_Log.W("ShopContentSubBase.OnClickMenuRecordSaleItem() S name:" + record.gameObject.name);
		yield return StartCoroutine(this.OnClickMenuRecordItemOrMenuRecordSaleItem(record, true));
		_Log.W("ShopContentSubBase.OnClickMenuRecordSaleItem() E");
	}

	/// <summary>
	/// For equippable items the list slides out before the dialog is initialised. After pauses of
	/// 0.1 s and 0.2 s the avatar and the dialog tween in together, and input returns only when
	/// both have finished.
	/// </summary>
	private IEnumerator OnClickMenuRecordItemOrMenuRecordSaleItem(MenuRecordItemBase record, bool isSaleShop)
	{
		this.content.SetControl(false);
		if(record.IsEquippable)
		{
			this.recordListOutside.ReqDispOut();
			while(this.recordListOutside.IsDispOutEnd() == false)
			{
				yield return 0;
			}
		}
		yield return new UnityEngine.WaitForSeconds(0.1f);
		
		if(this.dialogItem == null)
		{
			this.dialogItem = MenuDialogItem.Create(this.gameObject);
		}
		yield return StartCoroutine(this.dialogItem.RunInit(record, this.content, this.gameObject, isSaleShop));
		yield return new UnityEngine.WaitForSeconds(0.2f);
		if(record.IsEquippable)
		{
			this.content.menuTweenAvatar.ReqDispIn();
		}
		this.dialogItem.ReqDispIn();
		if(record.IsEquippable)
		{
			while(this.content.menuTweenAvatar.IsDispInEnd() == false)
			{
				yield return 0;
			}
		}
		while(this.dialogItem.IsDispInEnd() == false)
		{
			yield return 0;
		}
		this.content.RetControl();
	}
	
	internal IEnumerator OnMenuDialogItemUse()
	{
		_Log.W("ShopContentSubBase.OnMenuDialogItemUse() S");
		this.content.SetControl(false);
		
		// MenuRecordItem is tried first, then MenuRecordSaleItem; objects with neither are left
		// alone.
		foreach(UnityEngine.GameObject obj in this.recordListOutside.GetList())
		{
			MenuRecordItem record = obj.GetComponent<MenuRecordItem>();
			if(record != null)
			{
				record.RenewItemNum();
				record.RenewDescription();
			}
			else
			{
				MenuRecordSaleItem saleRecord = obj.GetComponent<MenuRecordSaleItem>();
				if(saleRecord != null)
				{
					saleRecord.RenewItemNum();
					saleRecord.RenewDescription();
				}				
			}
		}
		
		_Log.W("ShopContentSubBase.OnMenuDialogItemUse() E");
		
		this.content.RetControl();
		yield break;
	}
	
	internal IEnumerator OnMenuDialogItemBuy()
	{
		_Log.W("ShopContentSubBase.OnMenuDialogItemBuy() S");
		this.content.SetControl(false);
		
		foreach(UnityEngine.GameObject obj in this.recordListOutside.GetList())
		{
            // Fetched through the shared base type, so normal and sale records both refresh their
            // count and remaining purchasable number.
            var record = obj.GetComponent<MenuRecordItemBase>();
            if(record != null)
			{
				record.RenewItemNum();
                record.RenewPossiblePurchaseNum();
			}
		}
		
		_Log.W("ShopContentSubBase.OnMenuDialogItemBuy() E");
		
		this.content.RetControl();
		yield break;
	}
	
	internal IEnumerator OnMenuDialogItemBuyFailedBySaleScheduleChanged()
	{
		_Log.W("ShopContentSubBase.OnMenuDialogItemBuyFailedBySaleScheduleChanged() S");
		this.content.SetControl(false);
		
        // Only flags the update; the request waits until the dialog closes in OnMenuDialogItemEnd.
        this.isShopUpdatedRequiredByDiscountSchedule = true;

		_Log.W("ShopContentSubBase.OnMenuDialogItemBuyFailedBySaleScheduleChanged() E");
		
		this.content.RetControl();
		yield break;
	}


	internal void OnMenuDialogItemTweenEndOutStartAll()
	{
		this.content.menuTweenAvatar.ReqDispOut();
	}
	
	internal IEnumerator OnMenuDialogItemEnd()
	{
		_Log.W("ShopContentSubBase.OnMenuDialogItemEnd() S");
		this.content.SetControl(false);
		
		this.dialogItem = null;
		
		this.recordListOutside.ReqDispIn();
		while(this.recordListOutside.IsDispInEnd() == false)
		{
			yield return 0;
		}
        
        var insertList = new List<ShopItemData>();

        foreach (UnityEngine.GameObject obj in this.recordListOutside.GetList())
		{
			MenuRecordSaleItem record = obj.GetComponent<MenuRecordSaleItem>();
			if(record != null)
			{
                // A sale record past its daily limit is removed, and its original item is queued
                // for a normal record if it can still be bought.
                if (!record.IsPossibleToPurchaseAccordingToDailyLimit)
                {
                    this.recordListOutside.ReqRemoveRecord(obj);

                    var discountItemData		= record.DiscountShopItemData;
                    var originalItemData		= discountItemData.OriginalShopItemData;

                    if (originalItemData != null && originalItemData.CanPurchase)
                    {
                        insertList.Add(originalItemData);
                    }
                }
			}
		}

        this.shopContent.RenewRightMenuSaleIcon(this);

		while(this.recordListOutside.IsRemoveEnd() == false)
		{
			yield return 0;
		}

        // Each queued item goes before the first normal record with a larger sortKey, or else at
        // the end; with keys 10 and 20, a new 15 takes 20's index. Sale records are passed over,
        // and the plain sortKey, without any discount offset, is compared.
        foreach (var item in insertList)
        {
            MenuRecordItem newRecord = MenuRecordItem.Create(item, 0, this.gameObject);

            var inserted = false;
            for (int i = 0; i < this.recordListOutside.Count; ++i)
            {
                UnityEngine.GameObject obj = this.recordListOutside.GetList()[i];
                MenuRecordItem record = obj.GetComponent<MenuRecordItem>();
                if (record != null )
                {
                    if (record.shopItemData != null)
                    {
                        if (record.shopItemData.sortKey > item.sortKey)
                        {
                            inserted = true;
                            this.recordListOutside.ReqInsertRecord(i, newRecord);
                            break;
                        }
                    }
                }
            }

            if(!inserted)
            {
                this.recordListOutside.ReqAddRecord(newRecord);
            }
        }
        
        while (this.recordListOutside.IsInsertEnd() == false)
		{
			yield return 0;
		}

		while(this.recordListOutside.IsRemoveEnd() == false)
		{
			yield return 0;
		}

        // Runs after all inserts and removals have ended, so the list is settled before the
        // discount list update is requested.
        if(this.isShopUpdatedRequiredByDiscountSchedule)
        {
            this.shopContent.SendRequestToUpdateDiscountItemList();

            this.isShopUpdatedRequiredByDiscountSchedule = false;
        }

        this.content.RetControl();
		_Log.W("ShopContentSubBase.OnMenuDialogItemEnd() E");
	}
#endregion
}
