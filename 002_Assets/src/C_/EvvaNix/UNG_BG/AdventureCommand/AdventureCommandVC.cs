/*
 * Plays a voice line from the vc command, whose first argument names the voice either by database
 * id or by key. A failed parse or lookup is logged as an unsupported command instead of raising.
 */
using UnityEngine;
using UniLinq;
using System.Collections.Generic;

/// <summary>
/// <!-- 日本語で -->
/// ボイス再生命令
/// </summary>
sealed class AdventureCommandVC : AdventureCommandBase
{
	/// <summary>
	/// <!-- 日本語で -->
	/// コマンドの別名辞書
	/// </summary>
	static Dictionary<string, int> commandAliases;
	
	/// <summary>
	/// <!-- 日本語で -->
	/// ボイス再生に使うコマンド文字列
	/// </summary>
	static readonly internal string COMMAND = "vc";
	public override string command { get { return COMMAND; } }

	/// <summary>
	/// Froce run command.
	/// </summary>
	public override bool StartRunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		// Always declines, so this command does its work only in RunCommand.
		return false;
	}

	/// <summary>
	/// <!-- 日本語で -->
	/// コマンドの実行
	/// </summary>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		if(script.GetArgmentCount() > 0)
		{
			AdventureManager.CommandState retCommand = RunCommandVoice( script );
			if (retCommand == AdventureManager.CommandState.False) {
				return false;
			}
		}
		// Reached with no argument or when RunCommandVoice returned Error, since only a successful
		// play returns above.
		AdventureCommandBase.DebugLogNotSupportedCommand(script);
		return false;
	}

	/// <summary>
	/// <!-- 日本語で -->
	/// ボイス再生コマンドの実行
	/// </summary>
	AdventureManager.CommandState RunCommandVoice(AdventureManager.Script script)
	{
		// Example: "id=12" splits into ["id", "12"] and "key=abc" into ["key", "abc"]. Text
		// without exactly one '=' gives a length other than 2.
		string[] voice_info_Array = script.GetArgment(0).Split(new char[]{'='});
		if (voice_info_Array.Length != 2)
			return AdventureManager.CommandState.Error;
		
		string voice_key_name = string.Empty;
		switch (voice_info_Array [0]) {
			case "id":
				int voice_id;
				NpcVoiceData voice_data;
				if (int.TryParse (voice_info_Array [1], out voice_id) && Database<NpcVoiceDatabase, NpcVoiceData>.TryGet (voice_id, out voice_data)) {
					voice_key_name = voice_data.key_name;
				} else {
					return AdventureManager.CommandState.Error;
				}
				break;
			case "key":
				// Upper-casing means "key=abc" plays the voice keyed "ABC".
				voice_key_name = voice_info_Array [1].ToUpper();
				break;
			default:
				return AdventureManager.CommandState.Error;
		}

		Debug.Log (voice_key_name);
		SoundUtility.PlayVoice (voice_key_name);

		return AdventureManager.CommandState.False;
	}
}
