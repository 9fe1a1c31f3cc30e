/*
 * Holds one row of the credits table: an id, a category from 1 to 5 and a localized description.
 * It is read either from a binary stream or from parsed table columns. AfterSetup rejects
 * categories outside the range that Type defines. Serialize and Deserialize write and read the
 * same field order, after any base-class fields, so the two must change together.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// データ：販促用媒体テキストデータ
/// </summary>
[Serializable]
internal sealed class CreditData : DatabaseData {
	/// <summary>カテゴリ番号の種類 (1～5)</summary>
	internal static class Type { internal const int TitleAndPostAndName = 1, Title = 2, PostAndName = 3, Name = 4, LineFeed = 5; }
	/*-------------------------------------------------------------------
	 * パラメータ
	 *-----------------------------------------------------------------*/
	/// <summary>ID</summary>
	internal int id;
	/// <summary>カテゴリ番号</summary>
	internal int category;
	/// <summary>宣伝の文章</summary>
	[LocalizationField]
	internal string description;


	/*-------------------------------------------------------------------
	 * 初期化
	 *-----------------------------------------------------------------*/
	/// <summary>コンストラクタ</summary>
	internal CreditData() {
	}
	/// <summary>デシリアライズ用コンストラクタ</summary>
	private CreditData(SerializationInfo info, StreamingContext context) {
		// Fills the fields from serialization info through SerializeUtility, not by reading the
		// binary layout.
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// データベースが作られた
	/// </summary>
	public override void AfterSetup() {

		/* 設定範囲外ならば例外 */
		if (category < 1 || 5 < category) {
			// Bounds match the Type constants: 0 or 6 fails here, while 1 (TitleAndPostAndName)
			// through 5 (LineFeed) pass.
			throw new Exception("categoryが範囲外です. id=" + id
				+ " category=[" + category + "]");
		}
	}

	#region serialize/deserialize

	/// <summary>
	/// 構造化データをシリアライズします
	/// </summary>
	/// <param name="writer"></param>
	/// <param name="isDeclaredOnly">定義元のデータのみ対象とする。継承元のデータを出力するかどうか</param>
	/// <param name="baseClassType">継承元のclass</param>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		// Must run before the base call so that passing this class's own type behaves like passing
		// null.
		checkBaseClassType(ref baseClassType);

		// 基底クラスの内容を含めるかどうか
		if (!isDeclaredOnly) {
			// Base-class fields come first in the stream, so readers must consume them before id.
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// 継承したclass上で呼ばれていないことを確認
		if (baseClassType != null) {
			// A type other than this one is still set, so only base data is written and this
			// class's fields are skipped.
			return;
		}

		// The layout is id, category, then description as a nullable string. Deserialize reads in
		// exactly this order.
		writer.Write(id);
		writer.Write(category);
		writeStringWithNull(writer, description);
	}

	/// <summary>baseClassTypeのチェック・修正処理</summary>
	/// <param name="baseClassType"></param>
	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		// Only this exact type is cleared. Any other type passes through unchanged and makes the
		// callers stop after the base data.
		if(baseClassType != null && typeof(CreditData) == baseClassType)
		{ // 自身と同じクラスが渡された場合は（直に）継承子が実装されていないということなのでnullにして通常処理。
			baseClassType = null;
		}
	}

	/// <summary>
	/// バイナリからのデシリアライズ
	/// </summary>
	/// <param name="reader"></param>
	/// <param name="isDeclaredOnly">定義元のデータのみ対象とする。継承元のデータを出力するかどうか</param>
	/// <param name="baseClassType">継承元のclass</param>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null) {

		// Mirrors Serialize step for step, so the stream position stays aligned with what was
		// written.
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
		id = reader.ReadInt32();
		category = reader.ReadInt32();
		description = readStringWithNull(reader);
	}

	/// <summary>
	/// テーブルの負荷より読み込み
	/// </summary>
	/// <param name="columns"></param>
	internal override void Deserialize(List<string> columns) {
		// Table columns 1 and 2 hold id and category.
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref category, "category", 2);
		// The localized description takes column -1 plus a column array, unlike the single-index
		// fields. The other localized fields in these tables use the same form.
		tryParse(columns, ref description, "description", -1, new int[] {-1, 3, 4});
	}

	#endregion // serialize/deserialize
}
