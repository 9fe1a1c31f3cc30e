/*
 * Handles the depth command: the first argument picks what to change, and the second is parsed as
 * a float. camera_far sets the far clip plane of the Camera on the content's UI camera object.
 * disp_screen_z and bg_z set the local z of DispOffScreen and of the background. Each case returns
 * false, an unknown or missing first argument is logged as unsupported, and float.Parse throws
 * when the second argument is not a number.
 */
using RAIN.Utility;
using UnityEngine;

/// <summary>
/// 奥行き管理コマンド
/// </summary>
sealed class AdventureCommandDepth : AdventureCommandBase
{
	/// <summary>
	/// コマンド名
	/// </summary>
	internal static readonly string COMMAND = "depth";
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
			string val = script.GetArgment(0);
			switch (val)
			{
			case "camera_far":
			{
				string set = script.GetArgment(1);
				adventurePanel.content.uiCamera.gameObject.GetComponent<Camera>().farClipPlane = float.Parse(set);
				return false;
			}

			case "disp_screen_z":
			{
				string set = script.GetArgment(1);
				// Vector3 is a value type, so the position is copied, its z changed and the copy
				// assigned back.
				Vector3 lPos = adventurePanel.DispOffScreen.transform.localPosition;
				lPos.z = float.Parse(set);
				adventurePanel.DispOffScreen.transform.localPosition = lPos;
				return false;
			}

			case "bg_z":
			{
				string set = script.GetArgment(1);
				Vector3 lPos = adventurePanel.bg.transform.localPosition;
				lPos.z = float.Parse(set);
				adventurePanel.bg.transform.localPosition = lPos;
				return false;
			}
			}
		}


		// ERROR
		DebugLogNotSupportedCommand(script);
		return false;
	}
}
