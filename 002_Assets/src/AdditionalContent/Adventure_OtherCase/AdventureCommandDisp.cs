/*
 * Handles the disp command. in and out call the panel's DispIn and DispOut, and in_bg only sets
 * the background texture's alpha to 1. Each case returns false, and any other or missing argument
 * is logged as unsupported.
 */
using RAIN.Utility;
using UnityEngine;

/// <summary>
/// ディスプレイコマンド
/// </summary>
sealed class AdventureCommandDisp : AdventureCommandBase
{
	/// <summary>
	/// コマンド名
	/// </summary>
	internal static readonly string COMMAND = "disp";
	/// <summary>
	/// このクラスのコマンド名
	/// </summary>
	public override string command
	{
		get
		{
			return COMMAND;
		}
	}

	/// <summary>
	/// コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel">AdventurePanelのインスタンス</param>
	/// <param name="script">実行中のスクリプト</param>
	/// <returns>コマンドが次フレーム以降も継続するか</returns>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		if (0 < script.GetArgmentCount())
		{
			switch (script.GetArgment(0))
			{
			case "in":
			{
				adventurePanel.DispIn();
				return false;
			}

			case "in_bg":
			{
				adventurePanel.bg.uiTexture.alpha = 1;
				return false;
			}

			case "out":
			{
				adventurePanel.DispOut();
				return false;
			}
			}
		}


		// ERROR
		DebugLogNotSupportedCommand(script);
		return false;
	}
}
