/*
 * Loads mission statuses from the server into GameManager.MissionStatuses. Both instance entry
 * points call the static ReflectedGame, which also accepts lists from elsewhere. Only the normal
 * path runs GameManager.CorrectMissionStatuses(true) first; the dynamic-data path skips it.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageMissionGetStatuses : Message
{
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mission/get_statuses";

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<MissionStatusDataForServer> mission_statuses;
	}

	internal MessageMissionGetStatuses(Message.FinishedCallback onFinished)
	: base(onFinished)
	{
	}

	internal override void ReflectedGame()
	{
		MessageMissionGetStatuses.MessageRecieveData recieveData
		= this.recieveData as MessageMissionGetStatuses.MessageRecieveData;

		ReflectedGame(recieveData.mission_statuses, false);
	}

	internal override void ReflectedGameWhenReadingDynamicData()
	{
		MessageMissionGetStatuses.MessageRecieveData recieveData
		= this.recieveData as MessageMissionGetStatuses.MessageRecieveData;

		ReflectedGame(recieveData.mission_statuses, true);
	}

	internal static void ReflectedGame(List<MissionStatusDataForServer> missionStatuses, bool isReadingDynamicData)
	{
		if (isReadingDynamicData==false)
		{
			GameManager.CorrectMissionStatuses(true);
		}

		List<MissionStatusData> newMissionStatuses = new List<MissionStatusData>();
		// Each server entry contributes its clientData, and the whole list replaces the current
		// one in a single ReplaceListItems call.
		foreach (MissionStatusDataForServer mission in missionStatuses)
		{
			newMissionStatuses.Add(mission.clientData);
		}

		GameManager.MissionStatuses.ReplaceListItems(newMissionStatuses, true);
	}
}
