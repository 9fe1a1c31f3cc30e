using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
///  アイテムの売却
/// </summary>
[Serializable]
sealed class MessageItemSellItem : MenuMessageBase
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/item/sell_item";

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageItemSellItem(MessageSendData sendData,
									  FinishedCallback onFinished = null)
		: base(IsErrorSupport, onFinished)
	{
		// The caller builds the payload, adding to sell_items.
		this.messageSendData = sendData;
	}

	/// <summary>
	/// Determines whether is error support the specified resultCode.
	/// </summary>
	/// <returns><c>true</c> if is error support the specified resultCode; otherwise, <c>false</c>.</returns>
	/// <param name="resultCode">Result code.</param>
	private static bool IsErrorSupport (MessageResultCode resultCode) {
		Debug.Log ( "MessageItemSellItem.IsErrorSupport() S resultCode:" + resultCode );
		// This always returns false, so no result code is claimed here.
		bool ret = false;

		Debug.Log ( "MessageItemSellItem.IsErrorSupport() E Ret:" + ret );
		return ret;
	}

	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
		// Each returned list is merged into owned data, unlike GetUserItems, which replaces the
		// lists. The user record is replaced afterwards.
		var recieveData = this.recieveData as MessageRecieveData;
	    // 所有アイテム情報更新
		GameManager.UpdateOwnedDatas(recieveData.user_consumable_item_stacks);
		GameManager.UpdateOwnedDatas(recieveData.user_equippable_items);
		GameManager.UpdateOwnedDatas(recieveData.user_figure_items);
		GameManager.UpdateOwnedDatas(recieveData.user_material_item_stacks);
		GameManager.UpdateOwnedDatas(recieveData.user_item_synth_recipes);
		GameManager.UpdateOwnedDatas(recieveData.user_abilities);
		GameManager.UpdateOwnedDatas(recieveData.user_house_items);
		// ユーザー情報更新
		GameManager.UserData.Value = recieveData.user;
	}

	/// <summary>
	/// メッセージ 送信用データ
	/// </summary>
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		/// <summary>
		/// This starts as an empty list so callers can Add at once. An empty list is sent as is.
		/// </summary>
		internal List<ItemSellData> sell_items = new List<ItemSellData>();
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		// ユーザ情報
		internal UserData user;
		// 消費アイテム情報
		internal List<OwnedConsumableItemData>		user_consumable_item_stacks;
		// 装備アイテム情報
		internal List<OwnedEquippableItemData>		user_equippable_items;
		// フィギュア情報
		internal List<OwnedFigureItemData>			user_figure_items;
		// マテリアルアイテム情報
		internal List<OwnedMaterialItemData>		user_material_item_stacks;
		// アイテム錬成レシピ情報
		internal List<OwnedItemSynthRecipeData>		user_item_synth_recipes;
		// スキル情報
		internal List<OwnedAbilityData>				user_abilities;
     	// 家具アイテム情報
		internal List<OwnedHouseItemData>			user_house_items;
	}
}
