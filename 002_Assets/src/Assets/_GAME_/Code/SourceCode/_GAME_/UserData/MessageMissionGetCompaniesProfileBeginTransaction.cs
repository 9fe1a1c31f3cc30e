/*
 * Starts a mission transaction while fetching the profiles of two companion users. The constructor
 * sends the mission id and both user ids, and IsErrorSupport marks only
 * MISSION_ENTRY_ITEM_NOT_ENOUGH as supported. ReflectedGame stores the returned user data and
 * merges the returned maintenance notices into the home info. The transaction id and mission waves
 * are not consumed here.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageMissionGetCompaniesProfileBeginTransaction : MenuMessageBase 
{
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mission/get_companies_profile_begin_transaction";

	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int mission_id;
		internal int user_id1;
		internal int user_id2;
	}

	[System.Serializable]
	internal class MessageRecieveUserProfileData : DataBasis
	{
		internal UserProfileData user;

		internal List<OwnedEquippableItemData> user_equippable_items;

		internal List<OwnedFigureItemData> user_figure_items;

		internal DeckDataForMissionGuest user_deck;

		public override void AfterSetup()
		{
			// Copies the separately sent item lists into the profile before its own AfterSetup
			// runs, so that setup can see them. A missing user skips all of this.
			if(user != null)
			{
				user.equippableItems	= user_equippable_items;
				user.figureItems		= user_figure_items;
				user.AfterSetup();
			}
		}
	}

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal string transaction_id;

		internal List<BattleMissionWaveData> mission_waves;

		internal UserData user;
		
		internal List<MaintenanceInfoData> maintenance_info;

		internal MessageRecieveUserProfileData user1;
		internal MessageRecieveUserProfileData user2;
	}

	internal MessageMissionGetCompaniesProfileBeginTransaction(int missionId,
															   int userId1,
															   int userId2,
															   Message.FinishedCallback onFinished)
	: base(new MenuMessageBase.DelegateIsErrorSupport(IsErrorSupport),
		  onFinished)
	{
		MessageMissionGetCompaniesProfileBeginTransaction.MessageSendData sendData = new MessageMissionGetCompaniesProfileBeginTransaction.MessageSendData();
		sendData.mission_id = missionId;
		sendData.user_id1 = userId1;
		sendData.user_id2 = userId2;

		this.sendData = sendData;
	}

	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		bool result = false;

		Debug.Log("MessageMissionGetCompaniesProfileBeginTransaction.IsErrorSupport() S resultCode:" + resultCode);

		if (resultCode == MessageResultCode.MISSION_ENTRY_ITEM_NOT_ENOUGH)
		{
			result = true;
		}

		Debug.Log("MessageMissionGetCompaniesProfileBeginTransaction.IsErrorSupport() E Ret:" + result);

		return result;
	}

	internal override void ReflectedGame()
	{
		MessageMissionGetCompaniesProfileBeginTransaction.MessageRecieveData recieveData
		= this.recieveData as MessageMissionGetCompaniesProfileBeginTransaction.MessageRecieveData;

		GameManager.UserData.Value = recieveData.user;

		HomeInfoData homeInfoData = GameManager.HomeInfoData.Value;

		// Ids to drop are every existing maintenance or announcement entry, plus every id that
		// arrives in the response, so received notices replace older copies.
		List<int> bufferDeleteIdList = new List<int>();
		if (homeInfoData.maintenance_info != null)
		{
			foreach (MaintenanceInfoData data in homeInfoData.maintenance_info)
			{
				if ((data.IsMaintenanceInfo == false) && (data.IsAnnouncementInfo == false))
					continue;

				bufferDeleteIdList.Add(data.id);
			}
		}

		if (recieveData.maintenance_info != null)
		{
			foreach (MaintenanceInfoData data in recieveData.maintenance_info)
			{
				bufferDeleteIdList.Add(data.id);
			}
		}

		foreach (int deleteId in bufferDeleteIdList)
		{
			if (homeInfoData.maintenance_info != null)
			{
				// Only the first entry with a matching id is removed for each listed id. The break
				// leaves the loop straight after Remove, which a foreach over the same list
				// requires.
				foreach (MaintenanceInfoData data in homeInfoData.maintenance_info)
				{
					if (data.id != deleteId)
						continue;

					homeInfoData.maintenance_info.Remove(data);
					break;
				}
			}
		}

		//	置き換え
		if (recieveData.maintenance_info != null)
		{
			// Example: existing ids 1 (maintenance), 2 (other) and 3 (other), with received id 3.
			// This deletes ids 1 and 3, keeps 2 and appends the new 3, giving 2, 3.
			foreach (MaintenanceInfoData data in recieveData.maintenance_info)
			{
				if (homeInfoData.maintenance_info == null)
					homeInfoData.maintenance_info = new List<MaintenanceInfoData>();

				homeInfoData.maintenance_info.Add(data);
			}
		}
		GameManager.HomeInfoData.Value = homeInfoData;
	}
}
