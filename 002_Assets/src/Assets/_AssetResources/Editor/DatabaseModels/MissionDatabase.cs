// mission テーブル
internal sealed class MissionDatabase : Database<MissionDatabase, MissionData>
{
	internal MissionDatabase() : base("missions", 1)
	{
	}

	/// <summary>
	/// 初期化処理が全て終わった後に呼ばれる関数です
	/// <para>ここに書いた処理は必ずデータベースの初期化が全て終わった後に実行されることを保証されています</para>
	/// </summary>
	public override void AfterSetup()
	{
		// ついでにunlock_mission_idのクエストが無いことも保障しとく
		foreach (MissionData data in AllData)
		{
			// Rows whose unlock_mission_id is NON_ID have no prerequisite and are skipped;
			// otherwise the id is looked up in this same table and the returned row is discarded.
			if (data.unlock_mission_id != GlobalDefinition.NON_ID)
				Get(data.unlock_mission_id);
		}
	}

	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var data = new MissionData();
		data.Deserialize(reader);
		return data;
	}
}
