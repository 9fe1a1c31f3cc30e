/*
 * Handles the bgm command. vol=V fades the music volume, id=N or key=K plays a cue, stop fades out
 * all music while holding the script, and nochange sets bgmContinue. StartRunCommand returns
 * false, so everything happens in RunCommand, whose return value reports whether the command is
 * still running.
 */
using UnityEngine;

internal sealed class AdventureCommandBGM : AdventureCommandBase
{
	/// <summary>
	/// 終了フラグ
	/// </summary>
	bool isEnd;

	internal static readonly string COMMAND = "bgm";
	/// <summary>
	/// コマンド名を取得する
	/// </summary>
	public override string command { get { return COMMAND; } }

	/// <summary>
	/// 終了フラグ
	/// </summary>
	public override bool endFlag { get { return isEnd; } }

	public override bool StartRunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		return false;
	}
	
	/// <summary>
	/// コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel"></param>
	/// <param name="script"></param>
	/// <returns>処理中か</returns>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		bool iswait = false;
		Debug.Log(script.nowData);
		if (script.GetArgmentCount() > 0)
		{
			if (script.GetFirstArgment().Contains("="))
			{
				string[] str = script.GetFirstArgment().Split('=');
				switch (str[0])
				{
					case "vol":
					{
						// The volume is halved before fading. For example, vol=1 time=2 fades to
						// 0.5 over 2 seconds.
						float vol = GetArgSubFloat(script.GetFirstArgment());

						float time = 0;
						
						if (script.GetArgmentCount() >= 2)
						{
							if (script.GetArgment(1).IndexOf("time") >= 0)
							{
								time = GetArgSubFloat(script.GetArgment(1));
							}
						}
						
						System.Action action = null;
						// With a third argument containing wait, the fade's completion callback
						// sends OnCompleteMessage to the AdventureManager object and stops all
						// BGM, and RunCommand returns true.
						if (script.GetArgmentCount() >= 3)
						{
							if (script.GetArgment(2).IndexOf("wait") >= 0)
							{
								//バトル終了時にエラーが出て止まることがあったので対策
								action = delegate() {
									//バトル終了か
									AdventureManager.instance.gameObject.SendMessage("OnCompleteMessage");
									//バトルBGM削除
									SoundUtility.StopAllBGM();
								};
								//処理が終了するまで先に進めさせない
								iswait = true;
							}
						}
						//valueが1だと音が大きいのでそれぞれ調整
						SoundManager.FadeValueBGMVolume(vol * 0.5f, time, action);
						return iswait;
					}
					case "id":
					case "key":
					{
						// A successful play returns false and ends the command. On Error the
						// switch breaks and the command is logged as unsupported.
						AdventureManager.CommandState ret = RunCommandBGM(script);
						if (ret == AdventureManager.CommandState.False)
						{
							return iswait;
						}
						break;
					}
				}
			}
			else
			{
				switch(script.GetFirstArgment())
				{
					//音を止める
					case "stop":
						// isEnd is cleared first, so the StopAllBGM callback that sets it marks
						// the end of the fade-out.
						this.isEnd = false;
						SoundUtility.StopAllBGM(()=>{this.isEnd = true;});
						adventurePanel.StartContinueCommand(this);
						return true;
					//何もせず次へ
					case "nochange":
						AdventureManager.instance.bgmContinue = true;
						return false;
				}
			}
		}
		
		AdventureCommandBase.DebugLogNotSupportedCommand(script);
		return iswait;
	}
	
	/// <summary>
	/// 変数設定文字列から変数設定部分を取得する
	/// </summary>
	/// <param name="target">A.B.C=Dの形</param>
	/// <returns> "D"</returns>
	private float GetArgSubFloat(string target)
	{
		// Parses the text after the first '='; for example, "vol=0.8" gives 0.8. float.Parse
		// throws if there is no '=' or the value is not a number.
		string[] befor = target.Split('=');
		
		return float.Parse(befor[1]);
	}

	/// <summary>
	/// BGM再生処理
	/// </summary>
	/// <param name="script"></param>
	private AdventureManager.CommandState RunCommandBGM(AdventureManager.Script script)
	{
		// Requires exactly one '='. id values are looked up in BgmDatabase for key_name, and key
		// values are upper-cased, so key=battle plays BATTLE.
		string[] str = script.GetArgment(0).Split('=');
		
		if (str.Length != 2)
		{
			return AdventureManager.CommandState.Error;
		}
		
		string cueName = string.Empty;

		switch (str[0])
		{
			case "id":
			{
				BgmData bgmData;
				int key = 0;

				if (int.TryParse(str[1], out key))
				{
					if (Database<BgmDatabase, BgmData>.TryGet(key, out bgmData))
					{
						cueName = bgmData.key_name;
					}
					else
					{
						return AdventureManager.CommandState.Error;
					}
				}
				else
				{
					return AdventureManager.CommandState.Error;
				}
				break;
			}
			case "key":
				cueName = str[1].ToUpper();
				break;
			default:
				return AdventureManager.CommandState.Error;
		}

		Debug.Log(cueName);
		
		SoundUtility.PlayBGM(cueName);
		
		return AdventureManager.CommandState.False;
	}
}
