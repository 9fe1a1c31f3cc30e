/*
 * Describes one animation entry tied to a character key, with an animation id and a file name.
 * AfterSetup requires the character key to exist in MPCharacterDatabase and throws otherwise. It
 * then sets the character's root directory under MPAnimeDatabase.STREAMING_ASSETS_ROOT. The Face
 * and Amb directories are derived from that root each time they are read, so they are meaningful
 * only after setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class MPAnimeData : DatabaseData
{
	#region フィールド
	internal int id;
	internal string character_key;
	internal int anime_id;
	#endregion

	#region コンストラクタ
	internal MPAnimeData() { }
	private MPAnimeData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}
	#endregion

	/// <summary>
	/// (両機種共通の)対象キャラ用データが置いてあるルートディレクトリ
	/// </summary>
	internal string rootDirectry { get; private set; }
	/// <summary>
	/// (両機種共通の)対象キャラ用表情データが置いてあるルートディレクトリ
	/// </summary>
	internal string faceDirectry { get { return Utility.PathCombine(rootDirectry, "Face"); } }
	/// <summary>
	/// (両機種共通の)対象キャラ用アンビ顔データが置いてあるルートディレクトリ 
	/// </summary>
	internal string ambDirectry  { get { return Utility.PathCombine(rootDirectry, "Amb" ); } }
	/// <summary>
	/// ファイル名
	/// </summary>
	internal string file_name    = string.Empty;

	public override void AfterSetup()
	{
		MPCharacterData characterData;
		// A missing character key stops setup with an exception that names the key, so every
		// animation must reference a registered character.
		if (!MPCharacterDatabase.TryGet(character_key, out characterData))
		{
			throw new System.Exception("mp_charactersに登録されていないcharacter_keyが設定されています。character_key=" + this.character_key);
		}
		// For example, key "c01" yields STREAMING_ASSETS_ROOT combined with "c01", and
		// faceDirectry then adds "Face" below that.
		this.rootDirectry = Utility.PathCombine(MPAnimeDatabase.STREAMING_ASSETS_ROOT, character_key);
	}

	// ==============================================================================================
	// 基本処理

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Serialize(writer, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		if (baseClassType != null) return;
		
		// The write order id, character_key, anime_id, file_name must mirror Deserialize; the
		// empty default of file_name is replaced by whatever is read.
		writer.Write((int)this.id);
		writeStringWithNull(writer, this.character_key);
		writer.Write((int)this.anime_id);
		writeStringWithNull(writer, this.file_name);
	}

	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		if ((baseClassType != null) && (typeof(MPAnimeData) == baseClassType)) { baseClassType = null; }
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Deserialize(reader, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		if (baseClassType != null) return;

		this.id = reader.ReadInt32();
		this.character_key = readStringWithNull(reader);
		this.anime_id = reader.ReadInt32();
		this.file_name = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		// Columns 1 to 4 map to the four stored fields; rootDirectry is not read here, because
		// AfterSetup sets it.
		tryParse(columns, ref id             , "id"             , 1);
		tryParse(columns, ref character_key  , "character_key"  , 2);
		tryParse(columns, ref anime_id       , "anime_id"       , 3);
		tryParse(columns, ref file_name      , "file_name"      , 4);
	}
}
