/*
 * Sends an item experience reinforcement request. The caller builds a MessageSendData naming the
 * base item and the material and consumable item ids, and the inherited reinforce predicate judges
 * the result codes. Once the response arrives, ReflectedGame copies the returned equippable,
 * ability and consumable lists and the user record into GameManager. It replaces a stored NPC
 * status only when the response carries a bond NPC.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// アイテム経験メッセージ.
/// </summary>
[Serializable]
internal sealed class MessageReinforceReinforceItemExp : MessageReinforce
{
	/// <summary>
	/// sendData is kept by reference, so any later change the caller makes to that object is seen
	/// by this message.
	/// </summary>
	internal MessageReinforceReinforceItemExp( MessageReinforceReinforceItemExp.MessageSendData sendData, Message.FinishedCallback onFinished = null ) : base( onFinished )
	{
		this.SendData = sendData;
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/reinforce/reinforce_item_exp";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int                base_user_item_category_id;						// 合成対象のアイテムカテゴリ
		internal int                base_user_item_id;								// 合成対象のアイテムID
		internal List<int>          material_user_item_ids = new List<int>();		// 素材アイテムのリスト
		internal List<int>          consumable_item_ids = new List<int>();			// 素材消費アイテムのリスト
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal ReinforceSuccessType succeeded_level;									// アイテム強化成功レベル
		internal UserData user;															// ユーザー情報
		/// <summary>
		/// Starts at 1.0 and keeps that value unless the response data sets it.
		/// </summary>
		internal float            succeeded_factor = 1.0f;								// 成功倍率
		internal List<OwnedEquippableItemData> user_equippable_items;					// ユーザー装備アイテムリスト
		internal List<OwnedAbilityData> user_abilities;									// 特性アイテムリスト
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;				// 消費アイテム
		internal List<int>                  exps;												// 素材アイテムの経験値
		internal List<int>                  consumable_exps;									// 素材消費アイテムの経験値
		internal NpcStatusData              npc_bond;											// 対象のボンドNPC情報
		internal int                        class_point;										// 変更された職業ポイント
		internal int                        job_lv;										// 変更されたクラスレベル
	}
	#endregion SERVER RESPONSE

	internal override void ReflectedGame()
	{
		// The as-cast yields null if RecieveData holds another type, and the next line then
		// throws. This method expects a response of this message's own shape.
		MessageReinforceReinforceItemExp.MessageRecieveData recieveData = this.RecieveData as MessageRecieveData;

		GameManager.UpdateOwnedDatas( recieveData.user_equippable_items );
		GameManager.UpdateOwnedDatas( recieveData.user_abilities );
		GameManager.UpdateOwnedDatas( recieveData.user_consumable_item_stacks );
		GameManager.UserData.Value = recieveData.user;

		// npc_bond may be absent. A null value leaves GameManager.NpcStatuses untouched.
		if ( recieveData.npc_bond != null )
		{
			GameManager.NpcStatuses.ReplaceListItem( recieveData.npc_bond );
		}
	}
}
