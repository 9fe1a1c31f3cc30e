/*
 * Lists the shop items bought with Agito symbols: only items whose payment method is AgitoSymbol
 * and whose Agito price is above zero go into a sortKey-ordered list for the base page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal sealed class ShopContentSubShopSymbolAgito : ShopContentSubBase
{
	//-------------------------------------------------------------------------
    internal override IEnumerator RunInit()
    {
        SortedList sortList = new SortedList();
        // Items priced zero or less are left out, and a duplicate sortKey makes SortedList.Add
        // throw.
        foreach (ShopItemData data in ShopItemDatabase.AllDataToArray)
            if (data.GetPaymentMethodType() == PaymentMethodType.AgitoSymbol &&
                data.GetBuyPrice(PaymentMethodType.AgitoSymbol) > 0)
            {
            sortList.Add(data.sortKey, data);
        }

        yield return StartCoroutine(base.RunInit(sortList, false));
    }

	//-------------------------------------------------------------------------
    internal override IEnumerator RunEnd()
    {
		yield return StartCoroutine(base.RunEnd());
    }
}
