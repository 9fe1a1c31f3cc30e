/*
 * Handles the char script command, which takes key=value arguments and applies them in order to a
 * chosen character and to the character sprite's fade-in settings. A target argument picks the
 * character from the scenario's character list. The blood, face_disp, face_fade and name keys act
 * on that pick, so target must come before them. StartRunCommand applies the arguments, calls
 * script.UpdateData(), hands the script's character state to the panel, then starts the command
 * that script.GetCommand() names and returns that command's result. The face coroutines clear
 * isEnd when they start and set it when the sprite coroutine finishes, and endFlag exposes that
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.Utility;
using UnityEngine;

/// <summary>
/// キャラクターコマンド
/// </summary>
sealed class AdventureCommandCharacter : AdventureCommandBase
{
	/// <summary>
	/// コマンド名
	/// </summary>
	internal static readonly string COMMAND = "char";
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
	/// Cleared at the start of DispFace or FadeFace and set again when the sprite's show or hide
	/// coroutine has finished; it is read through endFlag.
	/// </summary>
	private bool isEnd = false;
	/// <summary>
	/// フラグが立つまで停止するかどうか
	/// </summary>
	public override bool endFlag
	{
		get
		{
			return isEnd;
		}
	}
	/// <summary>
	/// ただしい引数がそろっているか調べ、コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel">AventurePanelのインスタンス</param>
	/// <param name="script">実行中のスクリプト</param>
	/// <returns>コマンドが次フレーム以降も継続するか</returns>
	public override bool StartRunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		// The value RunCommand returns is not used here; the result of this method comes from the
		// command started on the last line.
		RunCommand(adventurePanel, script);
		script.UpdateData();
		adventurePanel.SetStartCharacter(script.GetCharacterState());
		return AdventureManager.instance.commandList[script.GetCommand()].StartRunCommand(adventurePanel, script);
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
			AdventureManager.CharacterState character = null;
			// Every key except wait reads arr[1], so each argument must have a value after '='. A
			// case ending in continue moves on to the next argument. A case ending in break drops
			// to the unsupported-command log below and stops, so later arguments are not applied.
			for (int i = 0, l = script.GetArgmentCount(); i < l; ++i)
			{
				string val = script.GetArgment(i);
				string[] arr = val.Split('=');
				AdventurePanelCharacterSprite.FadeInBeforeSetting dicData = adventurePanel.characterSprite.fadeInBeforeSetting;
				switch (arr[0])
				{
				case "anm":
					{
                        // A slash marks a looping animation: anm=3/7 gives animNo 3 and isLoop
                        // true, while anm=3 gives animNo 3 and leaves isLoop as it was.
                        int index = arr[1].IndexOf('/');
                        if (-1 != index)
                        {
                            // 表情ディレイ付きのスチルでは、表示順にならべた各ディレイの先頭の番号を記載。
                            dicData.animNo = int.Parse(arr[1].Substring(0, index));
                            dicData.isLoop = true;
                        }
                        else
                        {
                            dicData.animNo = int.Parse(arr[1]);
                        }
						continue;
					}

				case "glass":
					{
						dicData.isLayerGlass = true;
						dicData.onGlass = arr[1] == "on" ? true : false;
						continue;
					}

				case "blood":
					{
						if (null == character) break;
						dicData.isLayerBlood = true;
						dicData.onBlood = arr[1] == "on" ? true : false;
						continue;
					}

				case "target":
					{
						// A key missing from the list only logs a warning, and character keeps its
						// earlier value, which is null if no target has matched yet.
						if (script.scenario.characterList.ContainsKey(arr[1]))
						{
							character = script.scenario.characterList[arr[1]];
						}

						else
						{
							Debug.LogWarning("イベントで使用していないキャラクターが設定されています。target:" + arr[1]);
						}

						continue;
					}

				case "face_disp":
					{
						if (null == character) break;
						// Only off and on start a coroutine; isFaceHide ends true for off and
						// false for any other value.
						if (arr[1] == "off")
						{
							adventurePanel.StartCoroutine(DispFace(adventurePanel, false));
						}

						character.isFaceHide = arr[1] == "off";
						if (arr[1] == "on")
						{
							adventurePanel.StartCoroutine(DispFace(adventurePanel, true));
						}

						character.isFaceHide = arr[1] == "off";
						continue;
					}

				case "face_fade":
					{
						if (null == character) break;
						if (arr[1] == "off")
						{
							adventurePanel.StartCoroutine(FadeFace(adventurePanel, false));
						}

						character.isFaceHide = arr[1] == "off";
						if (arr[1] == "on")
						{
							adventurePanel.StartCoroutine(FadeFace(adventurePanel, true));
						}

						character.isFaceHide = arr[1] == "off";
						continue;
					}

				case "name_unknown":
					break;

				case "name":
					{
						if (null == character) break;
						// default restores the name. Any other value becomes the upper-cased name
						// and the name window is refreshed, then the character is stored back
						// under its own key.
						if (arr[1] == "default")
							character.ResetName();
						else
						{
							character.ChangeName (arr [1].ToUpper ());
							adventurePanel.nameWindow.RefreshCharacterName ();
						}
						script.scenario.characterList[character.key] = character;
						continue;
					}

				case "wait":
					{
						// Arguments after wait are not read, because the method returns here.
						adventurePanel.StartContinueCommand(this);
						return true;
					}
				}

				// ERROR
				DebugLogNotSupportedCommand(script);
				return false;
			}

			// Reached only when every argument matched a case that ends in continue.
			return false;
		}

		// ERROR
		DebugLogNotSupportedCommand(script);
		return false;
	}

	private System.Collections.IEnumerator DispFace(AdventurePanel adventurePanel, bool isDispOn)
	{
		// isEnd stays false until the sprite's DispOffFace or DispOnFace coroutine completes.
		this.isEnd = false;
		if (!isDispOn)
		{
			yield return adventurePanel.StartCoroutine(adventurePanel.characterSprite.DispOffFace());
		}

		else
		{
			yield return adventurePanel.StartCoroutine(adventurePanel.characterSprite.DispOnFace());
		}

		this.isEnd = true;
	}

	private System.Collections.IEnumerator FadeFace(AdventurePanel adventurePanel, bool isDispOn)
	{
		// Same pattern as DispFace, but using the sprite's fade coroutines.
		this.isEnd = false;
		if (!isDispOn)
		{
			yield return adventurePanel.StartCoroutine(adventurePanel.characterSprite.FadeOffFace());
		}

		else
		{
			yield return adventurePanel.StartCoroutine(adventurePanel.characterSprite.FadeOnFace());
		}

		this.isEnd = true;
	}
}
