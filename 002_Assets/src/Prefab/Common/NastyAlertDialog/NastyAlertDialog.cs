using UnityEngine;

/// <summary>
/// 非推奨端末・動作保証外端末の警告ダイアログ.
/// <para>Written from its callers: GameManager.NastyModelWarning creates it (ApplicationDialog, PREFAB_PATH), sets
/// it up for a device the master data names as not recommended (with that data's text) or for a device it does not
/// know (not guaranteed), and shows it until it is closed.</para>
/// </summary>
internal sealed class NastyAlertDialog : ApplicationDialog<NastyAlertDialog>
{
	internal static readonly string PREFAB_PATH = "Menu/Common/NastyAlertDialog/NastyAlertDialog";

	/// <summary>非推奨端末: マスターデータの文言を出す.</summary>
	internal void SetupForNonRecommended(string message)
	{
		Setup(MenuUtility.GetText("C_DIALOG_NASTY_MODEL_TITLE"), message);
	}

	/// <summary>動作保証外の端末.</summary>
	internal void SetupForNotGuarantee()
	{
		Setup(MenuUtility.GetText("C_DIALOG_NASTY_MODEL_TITLE"), MenuUtility.GetText("C_DIALOG_NASTY_MODEL_NOT_GUARANTEE"));
	}
}
