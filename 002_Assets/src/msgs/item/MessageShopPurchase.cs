/*
 * Sends a shop purchase request and, on success, writes the returned inventory and user state into
 * GameManager. The constructor gives the base class a static result-code check and stores the
 * caller's send data. After the network round trip, OnNetworkFinishedContent runs the base
 * handling first and then records whether the final code is one of the two discount-shop codes.
 * ReflectedGame then copies each owned-item list, the per-item purchase count and the user record
 * from responseData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

/// <summary>
/// 通信メッセージクラス：アイテム/ショップ/購入
/// </summary>
[Serializable]
internal sealed class MessageShopPurchase : MenuMessageBase
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/shop/purchase";
#pragma warning restore 414

	
	/// <summary>
	/// Set on every finished response. It is true only when the result code left by the base
	/// handling is INVALID_BUY_DISCOUNT_ITEM_ON_NORMAL_SHOP or INVALID_BUY_ON_WRONG_DISCOUNT_SHOP,
	/// so callers can tell these two apart from other failures.
	/// </summary>
	internal bool isErrorPossiblySaleScheduleChanged;

	/// <summary>
	/// エラーコード検査委譲
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageShopPurchase.IsErrorSupport() S resultCode:"+resultCode);
		bool ret = false;

		// && binds tighter than ||, so this reads as (code within the shop-purchase range) or
		// either discount code. Both bounds are inclusive, so a code equal to
		// ERROR_COMMON_SHOP_PURCHASE_MIN or ERROR_COMMON_SHOP_PURCHASE_MAX returns true.
		if(((int)resultCode >= (int)MessageResultCode.ERROR_COMMON_SHOP_PURCHASE_MIN) &&
			((int)resultCode <= (int)MessageResultCode.ERROR_COMMON_SHOP_PURCHASE_MAX) ||
			(resultCode == MessageResultCode.INVALID_BUY_DISCOUNT_ITEM_ON_NORMAL_SHOP) ||
			(resultCode == MessageResultCode.INVALID_BUY_ON_WRONG_DISCOUNT_SHOP))
		{
			ret = true;
		}
		
		Debug.Log("MessageShopPurchase.IsErrorSupport() E Ret:"+ret);
		return ret;
	}

	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageShopPurchase(MessageShopPurchase.MessageSendData sendData, FinishedCallback onFinished = null)
		: base(new DelegateIsErrorSupport(MessageShopPurchase.IsErrorSupport), onFinished)
	{
		base.sendData = sendData;
	}
	
	/// <summary>
	/// 通信成功時の処理委譲
	/// </summary>
	/// <param name='success'>
	/// トリエラー：trueだったら通信成功
	/// </param>
	/// <param name='resultCode'>
	/// 受信結果コード
	/// </param>
	/// <param name='data'>
	/// 受信したJSONデシリアライズ後データ
	/// </param>
	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data)
	{
		// The base runs first and may rewrite resultCode through the ref parameter, so the flag
		// set below follows the code as it stands after that handling.
		var ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);
		
		if(resultCode == MessageResultCode.INVALID_BUY_DISCOUNT_ITEM_ON_NORMAL_SHOP
			|| resultCode == MessageResultCode.INVALID_BUY_ON_WRONG_DISCOUNT_SHOP)
		{
			// 購入期限切れ
			this.isErrorPossiblySaleScheduleChanged = true;
		}
		else
		{
			// The flag is cleared explicitly on every other code, so an instance that finishes
			// again does not keep a true from an earlier response.
			this.isErrorPossiblySaleScheduleChanged = false;
		}
		
		return ret;
	}
	
	/// <summary>
	/// 購入しました
	/// </summary>
	internal override void ReflectedGame()
	{
		// Expects responseData to hold this class's MessageRecieveData. Each owned-item list goes
		// to GameManager.UpdateOwnedDatas as received, with no null check, unlike
		// shop_limit_item_count below.
		var data = this.responseData as MessageRecieveData;
		
		// 各アイテム情報のアップデート
		GameManager.UpdateOwnedDatas(data.user_consumable_item_stacks);
		GameManager.UpdateOwnedDatas(data.user_equippable_items);
		GameManager.UpdateOwnedDatas(data.user_figure_items);
		GameManager.UpdateOwnedDatas(data.user_material_item_stacks);
		GameManager.UpdateOwnedDatas(data.user_item_synth_recipes);
		GameManager.UpdateOwnedDatas(data.user_abilities);
		GameManager.UpdateOwnedDatas(data.user_house_items);

		// 今回の購入分アイテムの最新状態を反映
		if(data.shop_limit_item_count != null){ GameManager.ItemPurchases.ReplaceListItem(data.shop_limit_item_count); }		
		GameManager.UserData.Value = data.user;
	}

	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	internal class MessageSendData : DataBasis
	{
#pragma warning disable 414
		internal int shop_item_id;
		internal PaymentMethodType payment_method;
		/// <summary>
		/// The request defaults to one unit when the caller leaves count unset.
		/// </summary>
		internal int count = 1;
#pragma warning restore 414
	}

	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
		internal ItemPurchaseData shop_limit_item_count;
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;
		internal List<OwnedEquippableItemData> user_equippable_items;
		internal List<OwnedFigureItemData> user_figure_items;
		internal List<OwnedMaterialItemData> user_material_item_stacks;
		internal List<OwnedItemSynthRecipeData> user_item_synth_recipes;
		internal List<OwnedAbilityData> user_abilities;
		internal List<OwnedHouseItemData> user_house_items;	// 家具
		internal ShopItemDayLimitPurchaseData shop_day_limit_item_count;
	}
}
