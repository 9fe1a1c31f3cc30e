/*
 * Holds one row of the external resource version table: a string identifier, a version string, a
 * hash type, an int named resident, a resource category and a file size. There is no integer id.
 * The binary layout is base fields, then identifier, version, hashtype, resident, category and
 * filesize, and Serialize and Deserialize must change together.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// データ：外部リソースデータ
/// </summary>
[Serializable]
internal sealed class ExternalResourceVersionData : DatabaseData {
	#region パラメータ
	/// <summary>リソース名称</summary>
	internal string identifier;
	/// <summary>バージョン</summary>
	internal string version;
	/// <summary>ハッシュの種類</summary>
	internal HashType hashtype;
	/// <summary>ダウンロードが必要か</summary>
	internal int resident;
	/// <summary>種類</summary>
	internal ResourceCategory category;
	/// <summary>ファイルサイズ</summary>
	internal uint filesize;
	#endregion	// パラメータ

	#region 初期化
	/// <summary>コンストラクタ</summary>
	internal ExternalResourceVersionData() {
	}

	/// <summary>デシリアライズ用コンストラクタ</summary>
	private ExternalResourceVersionData(SerializationInfo info, StreamingContext context) {
		// Fills fields from serialization info through SerializeUtility.
		SerializeUtility.Constructor( this, info, context );
	}

	/// <summary>
	/// データベースが作られた
	/// </summary>
	public override void AfterSetup() {
	}
	#endregion	// 初期化

	#region serialize/deserialize

	/// <summary>
	/// 構造化データをシリアライズします
	/// </summary>
	/// <param name="writer"></param>
	/// <param name="isDeclaredOnly">定義元のデータのみ対象とする。継承元のデータを出力するかどうか</param>
	/// <param name="baseClassType">継承元のclass</param>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// This class's own type is cleared, so only a different type stops the write after the
		// base fields.
		checkBaseClassType(ref baseClassType);
		// 基底クラスの内容を含めるかどうか
		if (!isDeclaredOnly) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// 継承したclass上で呼ばれていないことを確認
		if (baseClassType != null) {
			return;
		}

		// The record begins with the identifier string rather than an int id.
		writeStringWithNull(writer, identifier);
		writeStringWithNull(writer, version);
		// Both enums are written as plain 4-byte ints and cast back on read.
		writer.Write((int)System.Convert.ChangeType(hashtype, typeof(int)));
		writer.Write(resident);
		writer.Write((int)System.Convert.ChangeType(category, typeof(int)));
		// filesize is written as an unsigned 4-byte value and read back with ReadUInt32.
		writer.Write(filesize);
	}
	    
	/// <summary>baseClassTypeのチェック・修正処理</summary>
	/// <param name="baseClassType"></param>
	private static void checkBaseClassType(ref Type baseClassType)
	{
	 	if(baseClassType != null && typeof(ExternalResourceVersionData) == baseClassType) {
			// 自身と同じクラスが渡された場合は（直に）継承子が実装されていないということなのでnullにして通常処理。
			baseClassType = null;
		}
	}

    /// <summary>
    /// バイナリからのデシリアライズ
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="isDeclaredOnly">定義元のデータのみ対象とする。継承元のデータを出力するかどうか</param>
    /// <param name="baseClassType">継承元のclass</param>
    internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null) {
		// Mirrors Serialize so the reads line up with the written bytes.
		checkBaseClassType(ref baseClassType);

		// 基底クラスの内容を含めるかどうか
		if (!isDeclaredOnly) {
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		// 継承したclass上で呼ばれていないことを確認
		if (baseClassType != null) {
			return;
		}		
		// 型データ
		identifier = readStringWithNull(reader);
		version = readStringWithNull(reader);
		hashtype = (HashType)reader.ReadInt32();
		resident = reader.ReadInt32();
		category = (ResourceCategory)reader.ReadInt32();
		filesize = reader.ReadUInt32();
	}

	/// <summary>
	/// テーブルの負荷より読み込み
	/// </summary>
	/// <param name="columns"></param>
	internal override void Deserialize(List<string> columns) {
		// One temporary is reused for both enum columns, 3 for hashtype and 5 for category, and
		// each is cast before the next parse overwrites it.
		var tempInt32 = 0;
		tryParse(columns, ref identifier, "identifier", 1);
		tryParse(columns, ref version, "version", 2);
		tryParse(columns, ref tempInt32, "tempInt32", 3);
		hashtype = (HashType)tempInt32;
		tryParse(columns, ref resident, "resident", 4);
		tryParse(columns, ref tempInt32, "tempInt32", 5);
		category = (ResourceCategory)tempInt32;
		// filesize uses the uint overload of tryParse.
		tryParse(columns, ref filesize, "filesize", 6);
	}
	#endregion // serialize/deserialize
}
