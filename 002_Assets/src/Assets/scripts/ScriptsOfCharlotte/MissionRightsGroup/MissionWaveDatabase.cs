/*
 * Registers the mission_waves table, builds wave rows from binary input, and after loading checks
 * that every wave chain stays inside one mission.
 */
using System;
using System.IO;

internal sealed class MissionWaveDatabase : Database<MissionWaveDatabase, MissionWaveData>
{
	internal MissionWaveDatabase() : base("mission_waves", 1)
	{
	}

	/// <summary>
	/// For each wave with a next_wave_id, fetches the next wave and throws if its mission_id
	/// differs, naming the next id, both mission ids and the wave id. Example: wave 10 in mission 3
	/// that points to wave 11 passes only if wave 11 is also in mission 3.
	/// </summary>
	public override void AfterSetup()
	{
		foreach (MissionWaveData missionWaveData in Database<MissionWaveDatabase, MissionWaveData>.AllData)
		{
			if (missionWaveData.next_wave_id != GlobalDefinition.INVALID_ID)
			{
				MissionWaveData missionWaveData2 = Database<MissionWaveDatabase, MissionWaveData>.Get(missionWaveData.next_wave_id);
				if (missionWaveData2.mission_id != missionWaveData.mission_id)
				{
					throw new Exception(string.Concat(new object[]
					{
						"next_wave_id(",
						missionWaveData.next_wave_id,
						") で指定されたWaveデータの mission_id(",
						missionWaveData.mission_id,
						"!=",
						missionWaveData2.mission_id,
						") が一致しない. id=",
						missionWaveData.id
					}));
				}
			}
		}
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		MissionWaveData missionWaveData = new MissionWaveData();
		missionWaveData.Deserialize(reader, false, null);
		return missionWaveData;
	}
}
