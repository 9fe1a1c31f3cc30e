/*
 * Commits a finished rescue mission with its cleared quests, received items and companions. On a
 * TRANSACTION_ALREADY_COMMITED or MISSION_GAME_OVER failure, OnNetworkFinishedContent clears and
 * saves the locally saved mission. After success, ReflectedGame writes the returned owned-item
 * lists and user into GameManager. It then raises the local succeeded_count of the sent mission_id
 * by one and stores that mission status back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ミッション完了時に、もろもろ反映する.
/// </summary>
[Serializable]
internal sealed class MessageRescueSaveTransaction : Message
{
	internal MessageRescueSaveTransaction( MessageRescueSaveTransaction.MessageSendData sendData, Message.FinishedCallback onFinished ) : base( onFinished )
	{
		this.SendData = sendData;
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/rescue/save_transaction";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal string transaction_id;
		internal int mission_id;
		internal List<int> clear_quest_ids = new List<int>();
		internal Dictionary<int, int> received_items = new Dictionary<int, int>();
		internal List<int> company_user_ids = new List<int>();
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;
		internal List<OwnedEquippableItemData> user_equippable_items;
		internal List<OwnedFigureItemData> user_figure_items;
		internal List<OwnedAbilityData> user_abilities;
		internal List<OwnedMaterialItemData> user_material_item_stacks;
		internal List<OwnedItemSynthRecipeData> user_item_synth_recipes;
		internal MissionResultPointDetailData point_detail;
	}
	#endregion SERVER RESPONSE

	/// <summary>
	/// Handles failures here without calling the base implementation.
	/// </summary>
	protected override bool OnNetworkFinishedContent( ref bool success, ref MessageResultCode resultCode, IDictionary data )
	{
		if ( success == false )
		{
			// トランザクションが消えているので削除
			switch ( resultCode )
			{
				// Both codes mean the server no longer holds the transaction, so the saved mission
				// is set to null and saved. Any other failure code keeps the saved mission.
				case MessageResultCode.TRANSACTION_ALREADY_COMMITED :
				case MessageResultCode.MISSION_GAME_OVER :
				{
					SaveData saveData	= SaveDataManager.SaveData;
					saveData.mission	= null;
					SaveDataManager.SaveData = saveData;
					SaveDataManager.Save();
				}
				break;
			}
		}

		// Returns true for every outcome, whether or not the transaction was cleared.
		return true;
	}

	internal override void ReflectedGame()
	{
		MessageRescueSaveTransaction.MessageRecieveData recieveData = this.RecieveData as MessageRecieveData;

		GameManager.UpdateOwnedDatas( recieveData.user_consumable_item_stacks );
		GameManager.UpdateOwnedDatas( recieveData.user_equippable_items );
		GameManager.UpdateOwnedDatas( recieveData.user_figure_items );
		GameManager.UpdateOwnedDatas( recieveData.user_abilities );
		GameManager.UpdateOwnedDatas( recieveData.user_material_item_stacks );
		GameManager.UpdateOwnedDatas( recieveData.user_item_synth_recipes );
		GameManager.UserData.Value = recieveData.user;

		// The mission id comes from the sent payload, because the response does not carry one.
		MessageRescueSaveTransaction.MessageSendData sendData = this.SendData as MessageRescueSaveTransaction.MessageSendData;

		// ローカルフラグを立てる
		int missionId = sendData.mission_id;
		// The status is looked up by mission id. The lines below read it without a null check.
		MissionStatusData missionStatusData = GameManager.MissionStatuses.GetListItemAtType( missionId );

		// Counts the clear on the client side as well. For example, a succeeded_count of 2 becomes
		// 3 before the status is stored back.
		missionStatusData.succeeded_count++;
		Debug.WriteLine( "MISSION CLEAR id=" + missionStatusData.missionData.id + " name=[" + missionStatusData.missionData.name + "] count=" + missionStatusData.succeeded_count + "/" + missionStatusData.missionData.clear_time );

		GameManager.MissionStatuses.ReplaceListItem( missionStatusData );
		GameManager.ClearLastUpdateHomeInfoTime();
	}
}
