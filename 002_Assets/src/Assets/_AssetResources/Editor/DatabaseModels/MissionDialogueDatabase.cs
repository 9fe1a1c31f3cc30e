/*
 * Loads the mission_dialogues table and picks, for a given wave, the single dialogue row that fits
 * the current game state. GetEnableMissionDialogueData gathers the rows whose mission_wave_id
 * matches. Among those whose condition_show passes its GameManager check, it keeps the highest id,
 * and it returns null when none pass.
 */
using System.Collections.Generic;

//
// クエスト会話 テーブル
//
// mission_dialogues
internal sealed class MissionDialogueDatabase : Database<MissionDialogueDatabase, MissionDialogueData>
{
	internal MissionDialogueDatabase() : base("mission_dialogues", 1)
	{
	}

	internal static MissionDialogueData GetEnableMissionDialogueData( int waveId )
	{
		List<MissionDialogueData> list = new List<MissionDialogueData>();
		foreach (var data in AllData) {
			if (data.mission_wave_id == waveId) {
				list.Add( data );
			}
		}

		MissionDialogueData ret = null;
		foreach (var data in list) {
			switch ((MissionDialogueConditionType)data.condition_show) {
			case MissionDialogueConditionType.DEFAULT:
				if (ret == null || ret.id < data.id) {
					ret = data;
				}
				break;
			case MissionDialogueConditionType.UNLOCK:
				// UNLOCK passes only when both checks are false; condition values outside the four
				// cases are ignored. For example, DEFAULT id 5 and FINIS_FIRST id 8 give 8 when
				// CheckFinis is true, otherwise 5.
				if (!GameManager.CheckFinis() && !GameManager.CheckFinisTerraceBlockade()) {
					if (ret == null || ret.id < data.id) {
						ret = data;
					}
				}
				break;
			case MissionDialogueConditionType.FINIS_FIRST:
				if (GameManager.CheckFinis()) {
					if (ret == null || ret.id < data.id) {
						ret = data;
					}
				}
				break;
			case MissionDialogueConditionType.FINIS_TERRACE_BLOCKADE:
				if (GameManager.CheckFinisTerraceBlockade()) {
					if (ret == null || ret.id < data.id) {
						ret = data;
					}
				}
				break;
			}
		}

		return ret;
	}

	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var data = new MissionDialogueData();
		data.Deserialize(reader);
		return data;
	}
}
