using UnityEngine;

/// <summary>
/// 非推奨端末・動作保証外端末の警告ダイアログ.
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
