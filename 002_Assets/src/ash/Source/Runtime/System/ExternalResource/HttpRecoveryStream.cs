using System.IO;

/// <summary>
/// 途中まで落としたファイル (レジューム用) の状態を調べる.
/// </summary>
internal static class HttpRecoveryStream
{
	/// <summary>
	/// レジュームファイルの完了量を調べる.
	/// </summary>
	/// <param name="path">レジュームファイルのパス</param>
	/// <param name="totalSize">ファイル全体のサイズ</param>
	/// <param name="completeSize">ディスク上にある量 (全体を超えるファイルは壊れているとみなし消して 0)</param>
	/// <returns>全体が揃っていれば true</returns>
	internal static bool CheckComplete(string path, uint totalSize, ref uint completeSize)
	{
		completeSize = 0;
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			return false;
		}
		long length = new FileInfo(path).Length;
		if (length > totalSize)
		{
			File.Delete(path);
			return false;
		}
		completeSize = (uint)length;
		return completeSize == totalSize;
	}
}
