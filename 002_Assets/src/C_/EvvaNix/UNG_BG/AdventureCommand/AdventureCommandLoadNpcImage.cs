/*
 * Handles the loadnpc script command. It parses its first argument as an NPC id and, if that
 * works, checks for a current HomeContent but loads nothing. RunCommand returns false on every
 * path.
 */
using UnityEngine;
using System;

/// <summary>
/// <!-- 日本語で -->
/// npc画像読み込み命令
/// </summary>
[System.Obsolete("loadnpcは何もしません。shownpcを使ってください。")]
sealed class AdventureCommandLoadNpcImage : AdventureCommandBase
{
	/// <summary>
	/// <!-- 日本語で -->
	/// npc画像読み込みに使うコマンド文字列
	/// </summary>
	static readonly public string COMMAND = "loadnpc";
	public override string command { get { return COMMAND; } }

	/// <summary>
	/// <!-- 日本語で -->
	/// コマンドの実行
	/// </summary>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		int npcId = GlobalDefinition.INVALID_ID;
		if(script.GetArgmentCount() > 0 && int.TryParse(script.GetArgment(0), out npcId))
		{
			//画像登録
			HomeContent content = ContentManager.NowContent as HomeContent;
			if(content != null)
			{
				//とりあえず何もやらない。
			}
		}
		else
		{
			// Reached when there is no argument or when it is not an integer.
			AdventureCommandBase.DebugLogNotSupportedCommand(script);
		}
		return false;
	}
}
