/*
 * Handles the camerashake command. It shakes the background, and the character sprite when
 * displayed, with iTween for a set time, and can hold the script until that time has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal sealed class AdventureCommandCameraShake : AdventureCommandBase
{
	/// <summary>
	/// 終了フラグ
	/// </summary>
	bool isEnd;

	internal static readonly string COMMAND = "camerashake";
	/// <summary>
	/// コマンド名を取得する
	/// </summary>
	public override string command { get { return COMMAND; } }

	/// <summary>
	/// 終了フラグ
	/// </summary>
	public override bool endFlag { get { return isEnd; } }

	/// <summary>
	/// コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel"></param>
	/// <param name="script"></param>
	/// <returns>処理中か</returns>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		int argCount = script.GetArgmentCount();

		//デフォルト値
		float x = 0.01f;
		float y = 0.01f;
		float time = 3.0f;

		bool wait = false;
		bool error = false;

		for (int i = 0; i < argCount && error == false; ++i)
		{
			// Each argument is split on '=' with empty pieces dropped, and unknown names are
			// ignored. A value that fails to parse ends the loop and rejects the command. For
			// example, x=0.05 time=1 wait shakes 0.05 by 0.01 for one second and waits.
			string[] arg = script.GetArgment(i).Split(new char[] { '=' }, System.StringSplitOptions.RemoveEmptyEntries);
			switch (arg[0])
			{
			case "x":
				error = (float.TryParse(arg[1], out x) == false);
				break;
			case "y":
				error = (float.TryParse(arg[1], out y) == false);
				break;
			case "time":
				error = (float.TryParse(arg[1], out time) == false);
				break;
			case "wait":
				wait = true;
				break;
			}
		}

		//エラー
		if (error)
		{
			AdventureCommandBase.DebugLogNotSupportedCommand(script);
			return false;
		}
		
		iTween.ShakePosition(
			adventurePanel.bg.gameObject, 
			iTween.Hash("amount", new Vector3(x, y, 0), "isloacl", true, "time", time));
			
		if (adventurePanel.characterSprite.isDispFlag)
		{
			iTween.ShakePosition(
				adventurePanel.characterSprite.gameObject, 
				iTween.Hash("amount", new Vector3(x, y, 0), "isloacl", true, "time", time));
		}
			
		// With wait, WaitCommand sets isEnd after the same time in seconds; otherwise the shake
		// runs on while the script continues.
		if (wait)
		{
			this.isEnd = false;	
			adventurePanel.StartCoroutine(this.WaitCommand(adventurePanel, time));						
			adventurePanel.StartContinueCommand(this);
			return true;
		}
			
		return false;
	}
	
	private System.Collections.IEnumerator WaitCommand(AdventurePanel adventurePanel, float sec)
	{
		yield return new WaitForSeconds(sec);
		
		this.isEnd = true;
	}
}
