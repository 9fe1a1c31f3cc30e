/*
 * Sends one reinforcement of an owned item; the caller fills in the base, material, catalyst and
 * consumable ids. ReflectedGame stores the returned equippable items, abilities and consumable
 * stacks, replaces the user data and, when one is present, a single NPC status. The reply's
 * success, log id, class point and job level are kept but not applied here.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

[Serializable]
sealed class MessageReinforceReinforceItem : MessageReinforce
{
	internal MessageReinforceReinforceItem(MessageSendData sendData, FinishedCallback onFinished) : base(onFinished)
	{
		this.sendData = sendData;
	}

	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/reinforce/reinforce_item";
	
	internal override void ReflectedGame()
	{
		MessageRecieveData recieveData = this.recieveData as MessageRecieveData;

		GameManager.UpdateOwnedDatas(recieveData.user_equippable_items);
		GameManager.UpdateOwnedDatas(recieveData.user_abilities);
		GameManager.UpdateOwnedDatas(recieveData.user_consumable_item_stacks);
		GameManager.UserData.Value = recieveData.user;
		// npc_bond is optional in the reply. When it is null, NPC statuses are left as they are.
		if (recieveData.npc_bond != null) {
			GameManager.NpcStatuses.ReplaceListItem(recieveData.npc_bond);
		}
	}
    
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int base_user_item_category_id;
		internal int base_user_item_id;
		internal int material_user_item_id;
		internal int user_catalyst_item_id;
		internal int user_consumable_item_stack_id;
	}
	
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal Bool success;
		internal UserData user;
		internal ItemCategory base_user_item_category_id;
		internal int base_user_item_id;
		internal List<OwnedEquippableItemData> user_equippable_items;
		internal List<OwnedAbilityData> user_abilities;
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;
		internal int reinforce_log_id;
		internal NpcStatusData npc_bond;
		internal int class_point;
		internal int job_lv;
	}
}
