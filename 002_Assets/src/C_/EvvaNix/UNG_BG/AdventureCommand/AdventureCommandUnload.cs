using UnityEngine;
using UniLinq;

/// <summary>
/// <!-- 日本語で -->
/// 未使用画像をメモリ開放する命令
/// </summary>
sealed class AdventureCommandUnload : AdventureCommandBase
{
	/// <summary>
	/// <!-- 日本語で -->
	/// 未使用画像をメモリ開放に使うコマンド文字列
	/// </summary>
	static readonly internal string COMMAND = "unload";
	public override string command { get { return COMMAND; } }

	void Start ()
	{
	
	}
	
	/// <summary>
	/// <!-- 日本語で -->
	/// コマンドの実行
	/// </summary>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		// This frees every asset with no remaining reference, not only images. The returned
		// AsyncOperation is not awaited, so the unload may still be running when the next command
		// runs.
		Resources.UnloadUnusedAssets();
		return false;
	}

	void Update ()
	{	
	}
}
