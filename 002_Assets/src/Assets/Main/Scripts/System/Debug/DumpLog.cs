using System.Text;

/// <summary>
/// ダンプ用のログバッファ
/// Append で行を溜め、Flush でまとめて出力する
/// </summary>
internal sealed class DumpLog
{
	/// <summary>溜めている行</summary>
	private readonly StringBuilder buffer = new StringBuilder();

	/// <summary>
	/// 1行追加
	/// </summary>
	internal void Append(object line)
	{
		buffer.Append(line).Append('\n');
	}

	/// <summary>
	/// 溜めた行を出力して空にする
	/// </summary>
	internal void Flush()
	{
		if (buffer.Length > 0)
		{
			Debug.Log(buffer.ToString());
			buffer.Length = 0;
		}
	}

	public override string ToString()
	{
		return buffer.ToString();
	}
}
