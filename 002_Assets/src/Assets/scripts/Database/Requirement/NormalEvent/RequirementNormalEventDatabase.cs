/*
 * Database of normal-event requirement rows, opened under the name "requirement_normal_events" at
 * version 1; Create builds each row from the binary reader.
 */
using System.IO;

//[UNTRANSLATED] 通常イベント用のデータベース

internal sealed class RequirementNormalEventDatabase
	: Database<RequirementNormalEventDatabase, RequirementNormalEventData>
{
	//[UNTRANSLATED] デシリアライズ対象のファイル名と相対パスとDBのバージョンを渡します.
	internal RequirementNormalEventDatabase() : base("requirement_normal_events", 1) {}
	
	//[UNTRANSLATED] Deserializeのベースです.
	internal override DatabaseData Create(BinaryReader reader)
	{
		RequirementNormalEventData data = new RequirementNormalEventData();
		data.Deserialize(reader);
		return data;
	}
}
