/*
 * Asks the server to recover the material items from a logged reinforcement, with the recovery
 * method chosen by method_id. ReflectedGame then stores the returned abilities, equippable items
 * and consumable stacks, and replaces the user data.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

[Serializable]
sealed class MessageReinforceRecoverReinforceMaterialItems : MessageReinforce
{
	internal MessageReinforceRecoverReinforceMaterialItems(int reinforce_log_id, int method_id, FinishedCallback onFinished) : base(onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		sendData.reinforce_log_id = reinforce_log_id;
		sendData.method_id = method_id;

		// Only method 2 spends an item. Its id comes from GameManager.UseFeatureItemId for
		// RecoveryMaterialItem and goes into both the request and recoverUseItemId. For any other
		// method, item_id stays 0 in the request.
		if (method_id == 2) {
			this.recoverUseItemId = GameManager.UseFeatureItemId(ConsumableItemCategory.RecoveryMaterialItem);
			sendData.item_id = this.recoverUseItemId;
		}
		else {
			this.recoverUseItemId = 1;	// マイナスはエラーになるのでダミー
		}

		this.sendData = sendData;
	}

	/// <summary>
	/// Callers can read this after construction. It holds the chosen item id for method 2 and 1 for
	/// other methods.
	/// </summary>
	internal int recoverUseItemId;

	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/reinforce/recover_reinforce_material_items";
	
	internal override void ReflectedGame()
	{
		MessageRecieveData recieveData = this.recieveData as MessageRecieveData;

		GameManager.UpdateOwnedDatas(recieveData.user_abilities);
		GameManager.UpdateOwnedDatas(recieveData.user_equippable_items);
		GameManager.UpdateOwnedDatas(recieveData.user_consumable_item_stacks);
		GameManager.UserData.Value = recieveData.user;
	}
    
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int reinforce_log_id;
		internal int method_id;
		internal int item_id;
	}
	
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
		internal List<OwnedEquippableItemData> user_equippable_items;
		internal List<OwnedAbilityData> user_abilities;
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;
	}
}
