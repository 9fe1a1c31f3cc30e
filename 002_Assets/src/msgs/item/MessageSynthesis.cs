/*
 * Sends item-synthesis requests. MessageSynthesis holds the shared error check over the
 * ERROR_COMMON_SYNTHESIS range and passes it to the base class, and the two sealed subclasses add
 * their endpoint, send data and response handling. MessageSynthesisProduceItem sends send data
 * built by the caller, while MessageSynthesisRecoverMaterialItems builds its own request from a
 * synthesis log id and a method id. Both ReflectedGame overrides copy seven owned-item lists and
 * then the user record from responseData into GameManager. The production response also carries a
 * synthesis_log_id, which is the kind of value the recovery constructor takes.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;

/// <summary>
/// 通信メッセージクラス：アイテム/合成
/// </summary>
[Serializable]
internal class MessageSynthesis : MenuMessageBase
{
	/// <summary>
	/// This is an inclusive range test. A code equal to ERROR_COMMON_SYNTHESIS_MIN or
	/// ERROR_COMMON_SYNTHESIS_MAX returns true, and anything outside the range returns false. The
	/// result is only logged and returned.
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageSynthesis.IsErrorSupport() S resultCode:"+resultCode);
		bool ret = false;

		if((int)resultCode >= (int)MessageResultCode.ERROR_COMMON_SYNTHESIS_MIN &&
			(int)resultCode <= (int)MessageResultCode.ERROR_COMMON_SYNTHESIS_MAX)
		{
			ret = true;
		}
		
		Debug.Log("MessageSynthesis.IsErrorSupport() E Ret:"+ret);
		return ret;
	}


	/// <summary>
	/// Fixes the synthesis error check for every subclass, so each subclass passes only its
	/// callback up the chain.
	/// </summary>
	internal MessageSynthesis(FinishedCallback onFinished)
		: base(new DelegateIsErrorSupport(MessageSynthesis.IsErrorSupport), onFinished) {
	}
}

/// <summary>
/// 通信メッセージクラス：アイテム合成/アイテム作成
/// </summary>
[Serializable]
internal sealed class MessageSynthesisProduceItem : MessageSynthesis
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/synthesis/produce_item";
#pragma warning restore 414

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageSynthesisProduceItem(MessageSynthesisProduceItem.MessageSendData sendData, FinishedCallback onFinished)
		: base(onFinished)
	{
		// The caller's send data is stored as given; nothing here validates or copies the recipe
		// id, the catalyst id or the six material lists.
		base.sendData = sendData;
	}
	
	/// <summary>
	/// アイテム生成後処理
	/// </summary>
	internal override void ReflectedGame()
	{
		// Applies the seven owned-item lists in the same order as the purchase message and then
		// replaces the user record. Product details such as product_user_item_id,
		// product_item_count, class_point, job_lv and synthesis_log_id are not applied here and
		// remain only in responseData.
		var data = this.responseData as MessageRecieveData;
		
		// 各アイテム情報のアップデート
		GameManager.UpdateOwnedDatas(data.user_consumable_item_stacks);
		GameManager.UpdateOwnedDatas(data.user_equippable_items);
		GameManager.UpdateOwnedDatas(data.user_figure_items);
		GameManager.UpdateOwnedDatas(data.user_material_item_stacks);
		GameManager.UpdateOwnedDatas(data.user_item_synth_recipes);
		GameManager.UpdateOwnedDatas(data.user_abilities);
		GameManager.UpdateOwnedDatas(data.user_house_items);
		
		GameManager.UserData.Value = data.user;
    }

	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	internal class MessageSendData : DataBasis
	{
#pragma warning disable 414
		/// <summary>合成レシピID（製作品アイテムマスターテーブルのID、他にもあるので注意。core.user_item_synth_recipes.user_item_synth_recipe_id）</summary>
		internal int user_item_synth_recipe_id;
		/// <summary>使用する合成促進アイテムID（core.user_consumable_item_stacks.user_consumable_item_stack_id）</summary>
		internal int user_consumable_item_stack_id;
		// 素材を以下のキーに分けて1つのデータで送る
		// "material_user_item_ids1"
		// "material_user_item_ids2"
		// "material_user_item_ids3"
		// "material_user_item_ids4"
		// "material_user_item_ids5"
		// "material_user_item_ids6"
		/// <summary>合成素材アイテムID（core.user_material_item_stacks.user_material_item_stack_id）</summary>
		internal List<int> material_user_item_ids1 = new List<int>();
		/// <summary>合成素材アイテムID（core.user_material_item_stacks.user_material_item_stack_id）</summary>
		internal List<int> material_user_item_ids2 = new List<int>();
		/// <summary>合成素材アイテムID（core.user_material_item_stacks.user_material_item_stack_id）</summary>
		internal List<int> material_user_item_ids3 = new List<int>();
		/// <summary>合成素材アイテムID（core.user_material_item_stacks.user_material_item_stack_id）</summary>
		internal List<int> material_user_item_ids4 = new List<int>();
		/// <summary>合成素材アイテムID（core.user_material_item_stacks.user_material_item_stack_id）</summary>
		internal List<int> material_user_item_ids5 = new List<int>();
		/// <summary>合成素材アイテムID（core.user_material_item_stacks.user_material_item_stack_id）</summary>
		internal List<int> material_user_item_ids6 = new List<int>();
#pragma warning restore 414
	}
	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal Bool success;
		internal UserData user;
		internal ItemCategory product_item_category;
		/// <summary>製作したアイテムのユーザーインスタンスID</summary>
		internal int product_user_item_id;
		/// <summary>製作数（製作品アイテムマスターテーブルに入っている数の加算）</summary>
		internal int product_item_count;
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;
		internal List<OwnedEquippableItemData> user_equippable_items;
		internal List<OwnedFigureItemData> user_figure_items;
		internal List<OwnedMaterialItemData> user_material_item_stacks;
		internal List<OwnedItemSynthRecipeData> user_item_synth_recipes;
		internal List<OwnedAbilityData> user_abilities;
		internal List<OwnedHouseItemData> user_house_items;
		internal int synthesis_log_id;	// 素材回収に使用するログID
		internal int class_point; // ポイント制クラスで、作成によりプレイヤーの得たポイント
		internal int job_lv;	// 生産レベル
	}
}

/// <summary>
/// 通信メッセージクラス：アイテム合成/素材回収
/// </summary>
[Serializable]
internal sealed class MessageSynthesisRecoverMaterialItems : MessageSynthesis
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/synthesis/recover_material_items";
#pragma warning restore 414

	/// <summary>
	/// Holds the item id chosen for the recovery request. It is the looked-up feature item id when
	/// method_id is 2, and the fixed value 1 for any other method.
	/// </summary>
	internal int recoverUseItemId;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageSynthesisRecoverMaterialItems(int synthesis_log_id, int method_id, FinishedCallback onFinished)
		: base(onFinished)
	{
		// The request is assembled here rather than passed in, so callers supply only the log id,
		// the method and the callback.
		var sendData = new MessageSynthesisRecoverMaterialItems.MessageSendData();
		
		sendData.synthesis_log_id = synthesis_log_id;
		sendData.method_id = method_id;
		
		// Only method 2 fills item_id. For any other method item_id keeps its default of 0 while
		// recoverUseItemId is set to 1. Example: method_id 1 sends synthesis_log_id, method_id 1
		// and item_id 0.
		if(method_id == 2)
		{
			// The id is picked for the RecoveryMaterialItem consumable category when the message
			// is constructed, so the value is fixed at construction, not when the request is sent.
			this.recoverUseItemId = GameManager.UseFeatureItemId(ConsumableItemCategory.RecoveryMaterialItem);
			sendData.item_id = this.recoverUseItemId;
		}
		else
		{
			this.recoverUseItemId = 1;
		}
		
		base.sendData = sendData;
	}
	
	/// <summary>
	/// 素材回収後処理
	/// </summary>
	internal override void ReflectedGame()
	{
		// Uses the same update order as the production handler: the seven owned-item lists first,
		// then the user record.
		var data = this.responseData as MessageRecieveData;
		
		// 各アイテム情報のアップデート
		GameManager.UpdateOwnedDatas(data.user_consumable_item_stacks);
		GameManager.UpdateOwnedDatas(data.user_equippable_items);
		GameManager.UpdateOwnedDatas(data.user_figure_items);
		GameManager.UpdateOwnedDatas(data.user_material_item_stacks);
		GameManager.UpdateOwnedDatas(data.user_item_synth_recipes);
		GameManager.UpdateOwnedDatas(data.user_abilities);
		GameManager.UpdateOwnedDatas(data.user_house_items);
		
		GameManager.UserData.Value = data.user;
    }

	/// <summary>
	/// 送信データ
	/// </summary>
	[Serializable]
	internal class MessageSendData : DataBasis
	{
#pragma warning disable 414
		internal int synthesis_log_id;
		internal int method_id;
		internal int item_id;
#pragma warning restore 414
	}
	/// <summary>
	/// 受信データ
	/// </summary>
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;
		internal List<OwnedEquippableItemData> user_equippable_items;
		internal List<OwnedFigureItemData> user_figure_items;
		internal List<OwnedMaterialItemData> user_material_item_stacks;
		internal List<OwnedItemSynthRecipeData> user_item_synth_recipes;
		internal List<OwnedAbilityData> user_abilities;
		internal List<OwnedHouseItemData> user_house_items;
	}
}
