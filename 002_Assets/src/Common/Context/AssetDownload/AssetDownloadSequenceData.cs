/*
 * Holds one row of the asset-download display table: an id, a localized dialog line and an image
 * name. GetImagePath turns the image name into a resource path under the root that
 * AssetDownloadSequenceDatabase defines. The binary layout is base fields, then id, dialog and
 * image, and Serialize and Deserialize must keep that order in step.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// データ：アセットダウンロード中の表示情報データ
/// 注意！：パラメータ変数変更時はExcel-ClientDatabaseDefinitionテーブルも更新してください！
/// </summary>
[Serializable]
internal sealed class AssetDownloadSequenceData : DatabaseData {
	#region パラメータ
	/// <summary>ID</summary>
	internal int id;

	/// <summary>会話文</summary>
	[LocalizationField]
	internal string dialog;

	/// <summary>イメージ画像</summary>
	internal string image;

	#endregion	// パラメータ

	#region 初期化
	/// <summary>コンストラクタ</summary>
	internal AssetDownloadSequenceData() {
	}

	/// <summary>デシリアライズ用コンストラクタ</summary>
	private AssetDownloadSequenceData(SerializationInfo info, StreamingContext context) {
		// Fills fields from serialization info through SerializeUtility, not by reading the binary
		// layout.
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// データベースが作られた
	/// </summary>
	public override void AfterSetup() {
	}

	/// <summary>
	/// イメージ画像のパスを取得する
	/// </summary>
	internal string GetImagePath() {
		// Joins the shared image root with the row's image name. For example, an image "x" becomes
		// a path under "Menu/Common/AssetDownload/".
		return Utility.PathCombine(AssetDownloadSequenceDatabase.RESOURCE_IMAGE_ROOT, image);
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
		// Clearing this class's own type first means only a different type stops the write after
		// the base fields.
		checkBaseClassType(ref baseClassType);
		// 基底クラスの内容を含めるかどうか
		if (!isDeclaredOnly) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// 継承したclass上で呼ばれていないことを確認
		if (baseClassType != null) {
			return;
		}

		// The order id, dialog, image must match the reads in Deserialize.
		writer.Write(id);
		writeStringWithNull(writer, dialog);
		writeStringWithNull(writer, image);
	}

	/// <summary>baseClassTypeのチェック・修正処理</summary>
	/// <param name="baseClassType"></param>
	private static void checkBaseClassType(ref Type baseClassType)
	{
		// Only this exact type is normalised to null. Other types make the callers return after
		// the base data.
		if(baseClassType != null && typeof(AssetDownloadSequenceData) == baseClassType)
		{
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

		// Same normalisation and early return as Serialize, so the reads line up with the written
		// bytes.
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
		dialog = readStringWithNull(reader);
		image = readStringWithNull(reader);
	}

	/// <summary>
	/// テーブルの負荷より読み込み
	/// </summary>
	/// <param name="columns"></param>
	internal override void Deserialize(List<string> columns) {
		tryParse(columns, ref id, "id", 1);
		// dialog is localized and uses the column -1 plus array form, so it takes two table
		// columns. image follows at column 4.
		tryParse(columns, ref dialog, "dialog", -1, new int[] {-1, 2, 3});
		tryParse(columns, ref image, "image", 4);
	}

	#endregion // serialize/deserialize
}
