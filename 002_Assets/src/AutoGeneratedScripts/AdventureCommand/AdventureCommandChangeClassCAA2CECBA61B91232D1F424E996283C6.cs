using UnityEngine;

internal sealed class AdventureCommandChangeClass : AdventureCommandBase
{
	internal static readonly string COMMAND = "changeclass";
	/// <summary>
	/// コマンド名を取得する
	/// </summary>
	public override string command { get { return COMMAND; } }

	/// <summary>
	/// コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel"></param>
	/// <param name="script"></param>
	/// <returns>処理中か</returns>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		// Returns true without StartContinueCommand. The class change itself is handled by
		// StartApiChangeClass.
		adventurePanel.StartApiChangeClass();
		return true;
	}
}
