//
// クエスト敵編成 テーブル
//
// mission_enemy_popups
internal sealed class MissionEnemyPopupDatabase : Database<MissionEnemyPopupDatabase, MissionEnemyPopupData>
{
	internal MissionEnemyPopupDatabase() : base("mission_enemy_popups", 1)
	{
	}

	/// <summary>
	/// Builds one row per call: a new MissionEnemyPopupData filled from the reader's current
	/// position by its binary Deserialize.
	/// </summary>
	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var data = new MissionEnemyPopupData();
		data.Deserialize(reader);
		return data;
	}
}
