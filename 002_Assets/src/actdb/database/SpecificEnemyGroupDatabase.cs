using System.IO;
/// <summary>
/// 特攻エネミーグループデータベース
/// </summary>
sealed class SpecificEnemyGroupDatabase : Database<SpecificEnemyGroupDatabase, SpecificEnemyGroupData>
{
	/// <summary>
	/// 初期化します.
	/// </summary>
	internal SpecificEnemyGroupDatabase() : base("specific_enemy_groupes", 1) {}
	
	/// <summary>
	/// 初期化後の処理を行います.
	/// </summary>
	public override void AfterSetup() {}
	
	/// <summary>
	/// 特攻エネミーグループデータを作成します.
	/// </summary>
	/// <param name="reader">Reader.</param>
	internal override DatabaseData Create(BinaryReader reader)
	{
		// Default arguments make Deserialize read the base fields first and then every field of
		// this record from the reader.
		SpecificEnemyGroupData data = new SpecificEnemyGroupData();
		data.Deserialize(reader);
		
		return data;
	}
}
