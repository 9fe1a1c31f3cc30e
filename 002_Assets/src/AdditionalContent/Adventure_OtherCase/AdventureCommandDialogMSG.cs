/*
 * Handles showdialog. The first argument goes to the panel's dialog as is, and each later argument
 * that names a known value adds one format argument. nextcour adds GameManager.GameCour + 1.
 * nextcourmonth and nextcourday add the month and day of startAt from the PhaseDatabase entry for
 * that same value. The command returns true once the dialog is opened, and false with no
 * arguments.
 */
using System.Collections.Generic;
using System.Linq;
using RAIN.Utility;
using UnityEngine;


sealed class AdventureCommandDialog : AdventureCommandBase
{
	/// <summary>
	/// コマンド名
	/// </summary>
	internal static readonly string COMMAND = "showdialog";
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
		string str = script.GetArgment(0);
		if (0 < script.GetArgmentCount())
		{
			List<object> args = new List<object>();
			for(int i = 1; i < script.GetArgmentCount(); i++)
			{
				// Unknown names are skipped rather than added, so later values move up: showdialog
				// X foo nextcourday yields one argument, the day.
				switch(script.GetArgment(i))
				{
				case "nextcour":
					args.Add(GameManager.GameCour + 1);
					break;
				case "nextcourmonth":
					PhaseData data = PhaseDatabase.GetData(GameManager.GameCour + 1);
					args.Add(data.startAt.Value.Month);
					break;
				case "nextcourday":
					PhaseData data2 = PhaseDatabase.GetData(GameManager.GameCour + 1);
					args.Add(data2.startAt.Value.Day);
					break;
				}
			}
			adventurePanel.dialog.open(str, args.ToArray());
			return true;
		}
		return false;
	}
}
