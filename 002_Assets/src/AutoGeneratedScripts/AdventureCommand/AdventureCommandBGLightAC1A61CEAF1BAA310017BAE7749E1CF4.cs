/*
 * Handles the bglight command. on and off disable both corner light switchers and force the lights
 * on or off at once, while default re-enables the switchers.
 */
using UnityEngine;

internal sealed class AdventureCommandBGLight : AdventureCommandBase
{
	internal static readonly string COMMAND = "bglight";
	/// <summary>
	/// コマンド名を取得する
	/// </summary>
	public override string command { get { return COMMAND; } }

	/// <summary>
	/// コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel"></param>
	/// <param name="script"></param>
	/// <returns>処理中か</returns>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		if (script.GetArgmentCount() > 0)
		{
			string firstArg = script.GetArgment(0);
			switch (firstArg)
			{
				case "on":
					adventurePanel.LowerRightLightSwitcher.enabled = false;
					adventurePanel.UpperLeftLightSwitcher.enabled = false;						
					// SetLightEnable is set true only around the SetLightOn call and reset to
					// false after it. default leaves it true.
					adventurePanel.SetLightEnable = true;
					adventurePanel.SetLightOn();
					adventurePanel.SetLightEnable = false;
					return false;
				case "off":
					adventurePanel.LowerRightLightSwitcher.enabled = false;
					adventurePanel.UpperLeftLightSwitcher.enabled = false;
					adventurePanel.SetLightEnable = true;
					adventurePanel.SetLightOffnoTime();
					adventurePanel.SetLightEnable = false;
					return false;					
				case "default":
					adventurePanel.LowerRightLightSwitcher.enabled = true;	
					adventurePanel.UpperLeftLightSwitcher.enabled = true;	
					adventurePanel.SetLightEnable = true;
					return false;
			}
		}

		AdventureCommandBase.DebugLogNotSupportedCommand(script);
		return false;
	}
}
