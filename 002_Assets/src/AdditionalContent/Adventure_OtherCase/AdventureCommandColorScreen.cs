/*
 * Handles the colorscreen command. in and out start a color fade on the panel. back, middle and
 * front move the color screen sprite to depth 0, 2 or 12 and turn the message window's collider
 * back on. The fade cases turn that collider off before fading, and within this file only the
 * depth cases turn it on again. in and out return true, the depth cases return false, and anything
 * else is logged as unsupported.
 */
using RAIN.Utility;
using UnityEngine;

/// <summary>
/// 画面をフェードさせる
/// </summary>
sealed class AdventureCommandColorScreen : AdventureCommandBase
{
	/// <summary>
	/// コマンド名
	/// </summary>
	internal static readonly string COMMAND = "colorscreen";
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
	/// Color screen sprite depths used by SetBack, SetMiddle and SetFront.
	/// </summary>
	private readonly int backTextDepth = 0;
	private readonly int middleTextDepth = 2;
	private readonly int frontTextDepth = 12;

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
				bool isFadeIn = true;
                Color color = Color.black;
				float time = 0.5f;
				// With three or more arguments, the color and the time may come in either order,
				// for example out <color> 1.5 or out 1.5 <color>. If neither order parses, break
				// leads to the unsupported-command log.
				if (2 < script.GetArgmentCount())
				{
					if (AdventureManager.TryParseColor(script.GetArgment(1), out color))
					{
						if (!float.TryParse(script.GetArgment(2), out time))
						{
							break;
						}
					}

					else
					{
						if (float.TryParse(script.GetArgment(1), out time))
						{
							if (!AdventureManager.TryParseColor(script.GetArgment(2), out color))
							{
								break;
							}
						}

						else
						{
							break;
						}
					}
				}

				else if (1 < script.GetArgmentCount())
				{
					// A single extra argument is taken as a color if it parses as one, and then
					// the time stays 0.5. Otherwise it is read as the time in seconds.
					if (!AdventureManager.TryParseColor(script.GetArgment(1), out color) && !float.TryParse(script.GetArgment(1), out time))
					{
						break;
					}
				}

				// Cleared before the fade; SetBack, SetMiddle or SetFront sets it again.
				adventurePanel.messageWindow.enabledCollider = false;
				adventurePanel.StartColorFade(isFadeIn, time, color);
				if (!isFadeIn)
				{
					AdventureManager.Script.Data nowData = script.Get().next;
					bool flag = false;
					while (null != nowData)
					{
						if (nowData.command == AdventureCommandMessage.COMMAND)
						{
							flag = true;
							break;
						}

						nowData = nowData.next;
					}

					if (!flag && null != AdventureManager.instance.lastFadeOutDelegater)
					{
						AdventureManager.instance.lastFadeOutDelegater();
					}
				}

				return true;
			}

			case "out":
			{
				bool isFadeIn = false;
                Color color = Color.black;
				float time = 0.5f;
				if (2 < script.GetArgmentCount())
				{
					if (AdventureManager.TryParseColor(script.GetArgment(1), out color))
					{
						if (!float.TryParse(script.GetArgment(2), out time))
						{
							break;
						}
					}

					else
					{
						if (float.TryParse(script.GetArgment(1), out time))
						{
							if (!AdventureManager.TryParseColor(script.GetArgment(2), out color))
							{
								break;
							}
						}

						else
						{
							break;
						}
					}
				}

				else if (1 < script.GetArgmentCount())
				{
					if (!AdventureManager.TryParseColor(script.GetArgment(1), out color) && !float.TryParse(script.GetArgment(1), out time))
					{
						break;
					}
				}

				adventurePanel.messageWindow.enabledCollider = false;
				adventurePanel.StartColorFade(isFadeIn, time, color);
				if (!isFadeIn)
				{
					// A fade-out scans every later node of the script's linked list. If none of
					// them is a message command, the manager's lastFadeOutDelegater is called
					// once, when it is set.
					AdventureManager.Script.Data nowData = script.Get().next;
					bool flag = false;
					while (null != nowData)
					{
						if (nowData.command == AdventureCommandMessage.COMMAND)
						{
							flag = true;
							break;
						}

						nowData = nowData.next;
					}

					if (!flag && null != AdventureManager.instance.lastFadeOutDelegater)
					{
						AdventureManager.instance.lastFadeOutDelegater();
					}
				}

				return true;
			}

			case "back":
			{
				SetBack(adventurePanel, script);
				return false;
			}

			case "front":
			{
				SetFront(adventurePanel, script);
				return false;
			}

			case "middle":
			{
				SetMiddle(adventurePanel, script);
				return false;
			}
			}
		}


		// ERROR
		DebugLogNotSupportedCommand(script);
		return false;
	}

	internal void SetBack(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		adventurePanel.colorScreen.uiSprite.depth = this.backTextDepth;
		adventurePanel.messageWindow.enabledCollider = true;
	}

	internal void SetFront(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		adventurePanel.colorScreen.uiSprite.depth = this.frontTextDepth;
		adventurePanel.messageWindow.enabledCollider = true;
	}

	internal void SetMiddle(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		adventurePanel.colorScreen.uiSprite.depth = this.middleTextDepth;
		adventurePanel.messageWindow.enabledCollider = true;
	}
}
