/*
 * Requests the raid profiles of two companion users and begins a raid transaction, then applies
 * the reply's raid user status, user data and maintenance notices. Both reply classes post-process
 * in AfterSetup. The profile data links its item lists into the user profile, and the main reply
 * may swap in a debug raid id. ReflectedGame patches only user_raid in the stored raid status,
 * replaces the user data and merges maintenance notices into the home info.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageRaidGetCompaniesProfileBeginTransaction : MenuMessageBase
{
/*------------------------------------------------------------------------------*
	内部クラス
 *------------------------------------------------------------------------------*/
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		public MessageSendData() {}

		internal int act_type;
		internal int user_id1;
		internal int user_id2;
		/// <summary>
		/// Defaults to 1 when the caller leaves it unset.
		/// </summary>
		internal int difficulty = 1;
	}
	
	[Serializable]
	internal class MessageRecieveUserProfileData : DataBasis
	{
		public MessageRecieveUserProfileData() {}

		internal UserProfileData user = null;
		internal List<OwnedEquippableItemData> user_equippable_items = null;
		internal List<OwnedFigureItemData> user_figure_items = null;
		internal DeckDataForMissionGuest user_deck = null;

		/// <summary>
		/// Attaches the separately received equippable and figure lists to the profile before its
		/// own AfterSetup runs, so that setup sees them. Nothing happens when user is null.
		/// </summary>
		public override void AfterSetup()
		{
			if (this.user != null)
			{
				this.user.equippableItems = this.user_equippable_items;
				this.user.figureItems = this.user_figure_items;
				this.user.AfterSetup();
			}
		}
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		public MessageRecieveData() {}
		internal string transaction_id = string.Empty;

		internal UserData user;
		internal int raid_id;
		internal int raid_level;
		internal RaidUserStatusData user_raid;
		internal List<RaidJobAbilityStatusData> job_abilities;
		internal List<RaidTeamMemberData> team_members;
		internal bool in_cooltime;
		internal List<MaintenanceInfoData> maintenance_info;
		internal MessageRecieveUserProfileData user1;
		internal MessageRecieveUserProfileData user2;

		public override void AfterSetup()
		{
			// When GameManager.DebugRaidId holds a value, it replaces the raid_id from the reply.
			if (GameManager.DebugRaidId != null)
			{
				this.raid_id = GameManager.DebugRaidId.Value;
			}
		}
	}

/*------------------------------------------------------------------------------*
	外部変数
 *------------------------------------------------------------------------------*/
	[System.Reflection.Obfuscation(Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/raid/get_companies_profile_begin_transaction";

/*------------------------------------------------------------------------------*
	外部メソッド
 *------------------------------------------------------------------------------*/
	//=========================================================================
	//	外部メソッド
	//=========================================================================
	internal MessageRaidGetCompaniesProfileBeginTransaction(MessageSendData sendData, Message.FinishedCallback onFinished)
		: base(IsErrorSupport, onFinished)
	{
		this.messageSendData = sendData;
	}

	//=========================================================================
	//	内部メソッド
	//=========================================================================
	//========================================
	//	サーバーが返すエラー時の処理
	//========================================
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageRaidGetCompaniesProfileBeginTransaction.IsErrorSupport() S resultCode:" + resultCode);
		
		var ret = false;
		// True only for RAID_COMPLETED; every other code gives false.
		if (resultCode == MessageResultCode.RAID_COMPLETED)
		{
			// レイド情報がなかった(期限切れだったら)は、完了したデータが送られてくるのでスルー.
			ret = true;		// スルー.
		}

		Debug.Log("MessageRaidGetCompaniesProfileBeginTransaction.IsErrorSupport() E Ret:" + ret);

		return ret;
	}

	//========================================
	//	反映処理
	//========================================
	internal override void ReflectedGame()
	{
		var recieveData = this.messageRecieveData as MessageRecieveData;

		// Only user_raid is copied into the stored raid status; its other fields stay as they
		// were, and the status is written back through Value.
		var raidStatus = GameManager.RaidStatusData.Value;
		raidStatus.user_raid = recieveData.user_raid;
		GameManager.RaidStatusData.Value = raidStatus;

		GameManager.UserData.Value = recieveData.user;

		var homeInfo= GameManager.HomeInfoData.Value;
		// Ids to drop are the stored notices flagged as maintenance or announcement, plus every
		// notice id in the reply. Example: stored 5 (maintenance) and 7 (neither), reply 7 and 9.
		// The ids are 5, 7 and 9, so the stored 5 and 7 are removed and the reply's 7 and 9
		// appended.
		var deleteIDs = new List<int>();
		if (homeInfo.maintenance_info != null)
		{
			foreach (var item in homeInfo.maintenance_info)
			{
				if (item.IsMaintenanceInfo == false && item.IsAnnouncementInfo == false)
				{
					continue;
				}

				deleteIDs.Add(item.id);
			}
		}

		if (recieveData.maintenance_info != null)
		{
			foreach (var item in recieveData.maintenance_info)
			{
				deleteIDs.Add(item.id);
			}
		}

		foreach (var id in deleteIDs)
		{
			if (homeInfo.maintenance_info != null)
			{
				foreach (var info in homeInfo.maintenance_info)
				{
					// Removes the first match for each id. The break also ends the foreach before
					// it would continue over the modified list.
					if (info.id == id)
					{
						homeInfo.maintenance_info.Remove(info);
						break;
					}
				}
			}
		}

		if (recieveData.maintenance_info != null)
		{
			foreach (var item in recieveData.maintenance_info)
			{
				// The list is created only when the reply has notices to add.
				if (homeInfo.maintenance_info == null)
				{
					homeInfo.maintenance_info = new List<MaintenanceInfoData>();
				}

				homeInfo.maintenance_info.Add(item);
			}
		}

		GameManager.HomeInfoData.Value = homeInfo;
	}
}
