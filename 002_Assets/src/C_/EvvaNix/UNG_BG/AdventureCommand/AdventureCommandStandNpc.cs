/*
 * Runs the standnpc command. It parses an NPC id and starts a coroutine that loads that NPC's
 * avatar through the current HomeContent. It also registers itself with the panel as a continuing
 * command, whose endFlag turns true once loading finishes or when no HomeContent exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

/// <summary>
/// <!-- 日本語で -->
/// NPCのスタンダートポーズの命令
/// </summary>
sealed class AdventureCommandStandNpc : AdventureCommandBase
{
	/// <summary>
	/// <!-- 日本語で -->
	/// NPCのスタンダートポーズに使うコマンド文字列
	/// </summary>
	static readonly internal string COMMAND = "standnpc";
	public override string command { get { return COMMAND; } }
	public override bool endFlag { get { return isEnd; } }
	bool isEnd = false;

	/// <summary>
	/// <!-- 日本語で -->
	/// コマンドの実行
	/// </summary>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		int npcId = GlobalDefinition.INVALID_ID;
		if(script.GetArgmentCount() > 0 && int.TryParse(script.GetArgment(0), out npcId))
		{
			// This must be reset before StartCoroutine. The coroutine runs up to its first yield
			// at once, and with no HomeContent it has already set isEnd to true.
			isEnd = false;

			adventurePanel.StartCoroutine(RunCoroutineCommand(adventurePanel,npcId));

			adventurePanel.StartContinueCommand(this);
			return true;
		}
		else
		{
			AdventureCommandBase.DebugLogNotSupportedCommand(script);
		}
		return false;
	}

	/// <summary>
	/// <!-- 日本語で -->
	/// コルーチン命令版
	/// </summary>
	IEnumerator RunCoroutineCommand(AdventurePanel adventurePanel,int npcId)
	{
		//画像登録
		HomeContent content = ContentManager.NowContent as HomeContent;
		if (content == null)
		{
			isEnd = true;
			yield break;
		}

		yield return adventurePanel.StartCoroutine(content.LoadNPCAvatar(npcId));
		isEnd = true;
	}
}
