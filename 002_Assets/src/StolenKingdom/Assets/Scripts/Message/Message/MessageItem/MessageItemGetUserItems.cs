using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// ユーザアイテム情報 取得
/// </summary>
[Serializable]
sealed class MessageItemGetUserItems : Message
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/item/get_user_items";
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageItemGetUserItems(FinishedCallback onFinished)
		: base(onFinished)
	{
		// 型変換用のため、特に処理はない
	}


	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
		// Every owned-item collection is replaced wholesale, not merged. Whatever the response
		// omits is dropped locally.
		var recieveData	= this.recieveData as MessageRecieveData;
		GameManager.ConsumableItems.Value	= recieveData.user_consumable_item_stacks;
		GameManager.EquippableItems.Value	= recieveData.user_equippable_items;
		GameManager.FigureItems.Value		= recieveData.user_figure_items;
		GameManager.Abilities.Value			= recieveData.user_abilities;
		GameManager.MaterialItems.Value		= recieveData.user_material_item_stacks;
		GameManager.ItemSynthRecipes.Value	= recieveData.user_item_synth_recipes;
		GameManager.HouseItems.Value		= recieveData.user_house_items;
		GameManager.DeliveryItems.Value		= recieveData.user_delivery_items;
		// This runs after the item lists are set and resets the home-info timestamp.
		GameManager.ClearLastUpdateHomeInfoTime();
	}

	/// <summary>
	/// メッセージ 応答用データ
	/// </summary>
	[Serializable]
	internal class MessageRecieveData: DataBasis
	{
		// 消費アイテム
		internal	List<OwnedConsumableItemData>	user_consumable_item_stacks;
		// 装備アイテム
		internal	List<OwnedEquippableItemData>	user_equippable_items;
		// フィギュアアイテム
		internal	List<OwnedFigureItemData>		user_figure_items;
		// アビリティ
		internal	List<OwnedAbilityData>			user_abilities;
		// マテリアルアイテム
		internal	List<OwnedMaterialItemData>		user_material_item_stacks;
		// アイテム錬成レシピ
		internal	List<OwnedItemSynthRecipeData>	user_item_synth_recipes;
     	// 家具アイテム
		internal	List<OwnedHouseItemData>		user_house_items;
     	// 受取アイテム
		internal	List<DeliveryItemData>			user_delivery_items;
	}
}
