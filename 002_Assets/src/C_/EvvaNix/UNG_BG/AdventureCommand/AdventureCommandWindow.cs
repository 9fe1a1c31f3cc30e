/*
 * Dispatches the window command on its first argument to change, shake or fade the adventure
 * panel's window. Each call passes the second argument through and is logged.
 */
using UnityEngine;
using UniLinq;
using System.Collections.Generic;

/// <summary>
/// <!-- 日本語で -->
/// ウィンドウの実行命令
/// </summary>
sealed class AdventureCommandWindow : AdventureCommandBase
{
	/// <summary>
	/// <!-- 日本語で -->
	/// コマンドの別名辞書
	/// </summary>
	static Dictionary<string, int> commandAliases;
	
	/// <summary>
	/// <!-- 日本語で -->
	/// ウィンドウの実行に使うコマンド文字列
	/// </summary>
	static readonly internal string COMMAND = "window";
	public override string command { get { return COMMAND; } }

	/// <summary>
	/// <!-- 日本語で -->
	/// コマンドの実行
	/// </summary>
	public override bool RunCommand (AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		Debug.Log(script.nowData);
		// Every handled case reads argument 1, so the script line needs a second argument. Only
		// disp returns true, and an unknown subcommand logs an error and returns false.
		switch (script.GetFirstArgment ()) 
		{
		case "change":
		{
			adventurePanel.ChangeWindow(script.GetArgment(1));
			Debug.Log("window change " + script.GetArgment(1));
			return false;
		}
		case "shake":
		{
			adventurePanel.ShakeWindow(script.GetArgment(1));
			Debug.Log("window shake " + script.GetArgment(1));
			return false;
		}
		case "disp":
		{
			adventurePanel.FadeWindow(script.GetArgment(1));
			Debug.Log("window disp " + script.GetArgment(1));
			return true;
		}
		default:
		{
			Debug.LogError(script.GetFirstArgment());
			return false;
		}
		}
	}
}
