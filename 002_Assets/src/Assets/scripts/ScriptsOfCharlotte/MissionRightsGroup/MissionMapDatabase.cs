/*
 * Registers the mission_maps table, builds MissionMapData rows from binary input and filters the
 * loaded maps by episode.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class MissionMapDatabase : Database<MissionMapDatabase, MissionMapData>
{
	internal MissionMapDatabase() : base("mission_maps", 1)
	{
	}

	/// <summary>
	/// Returns a new list, in AllData order, of the maps whose episode_id equals episodeId. Maps
	/// with INVALID_ID are excluded, so passing INVALID_ID gives an empty list. For episodeId 4,
	/// only maps with episode_id 4 are kept.
	/// </summary>
	internal static List<MissionMapData> GetEnableDataList(int episodeId)
	{
		List<MissionMapData> result = new List<MissionMapData>();
		foreach (MissionMapData item in Database<MissionMapDatabase, MissionMapData>.AllData)
		{
			bool flag = false;
			int num = item.episode_id;
			if (num != GlobalDefinition.INVALID_ID && episodeId == num)
			{
				flag = true;
			}
			if (flag)
			{
				result.Add(item);
			}
		}
		return result;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		MissionMapData missionMapData = new MissionMapData();
		missionMapData.Deserialize(reader, false, null);
		return missionMapData;
	}
}
