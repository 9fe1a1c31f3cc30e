/*
 * Base for adventure commands. By default a command reports itself finished and StartRunCommand
 * does nothing, while subclasses supply the name and RunCommand. NextScript advances the script
 * and, at a message command, loads that message's first argument into the scenario for page
 * breaks.
 */
using UnityEngine;

internal abstract class AdventureCommandBase : IAdventureCommand
{
	/// <summary>
	/// 終了フラグ
	/// </summary>
	public virtual bool endFlag { get { return true; } }

	/// <summary>
	/// コマンド名を取得する
	/// </summary>
	public abstract string command { get; }

	public virtual bool StartRunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		return false;
	}
	
	/// <summary>
	/// アニメーション継続処理
	/// </summary>
	/// <param name="script"></param>
	/// <returns></returns>
	public virtual bool NextScript(AdventureManager.Script script)
	{
		// A true result from UpdateData is passed straight back; otherwise a message entry sets
		// the scenario before false is returned.
		if (script.UpdateData())
		{
			return true;
		}

		//改ページ対応
		if (script.nowData.command == AdventureCommandMessage.COMMAND)
		{
			script.scenario.Set(script.nowData.argment[0]);
		}

		return false;
	}
	
	/// <summary>
	/// AdventurePanel.OnEndEventの中から呼び出される
	/// </summary> 
	public virtual void OnEndEvent() {}

	/// <summary>
	/// コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel"></param>
	/// <param name="script"></param>
	/// <returns>処理中か</returns>
	public abstract bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script);
	
	/// <summary>
	/// 複製
	/// </summary>
	protected static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		return Object.Instantiate(original, position, rotation);
	}

	internal static void DebugLogNotSupportedCommand(AdventureManager.Script script)
	{
		string stb = script.GetCommand() + "：未対応コマンドです\n";
		
		// Arguments are numbered from 1 in the log, e.g. arg1:vol=1.
		for (int i = 0, max = script.GetArgmentCount(); i < max; i++)
		{
			stb += "  arg" + (i + 1) + ":" + script.GetArgment(i) + "\n";
		}

		Debug.LogWarning("<color=red> " + stb + " </color>");
	}
}
