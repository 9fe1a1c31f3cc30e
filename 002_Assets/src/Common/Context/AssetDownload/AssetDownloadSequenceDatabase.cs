/*
 * Builds AssetDownloadSequenceData records from the asset_download_sequences table and owns the
 * image root that those records prepend to their image names.
 */
using System.IO;

/// <summary>
/// データベース：アセットダウンロード中の表示情報データ
/// </summary>
internal sealed class AssetDownloadSequenceDatabase : Database<AssetDownloadSequenceDatabase, AssetDownloadSequenceData> {
	internal AssetDownloadSequenceDatabase() : base("asset_download_sequences", 1) {
	}

	/// <summary>
	/// Ends with a slash and is combined with each record's image name in GetImagePath.
	/// </summary>
	internal static readonly string RESOURCE_IMAGE_ROOT = "Menu/Common/AssetDownload/";

	/// <summary>
	/// データ生成
	/// </summary>
	/// <param name="reader">対象インスタンスを保持しているバイナリ</param>
	/// <returns>生成データ</returns>
	internal override DatabaseData Create(BinaryReader reader) {
		// Each record reads its own fields from the reader's current position.
		var data = new AssetDownloadSequenceData();
		data.Deserialize(reader);
		return data;
	}
}
