/*
 * Holds the parameters passed to a settings content: whether it was opened from the title, and
 * which back type the right menu uses.
 */
using UnityEngine;

internal class SettingContentDelivery
{
	// コンテンツに与えるパラメータ
	internal bool fromTitle;
	internal RightMenu.BackType rightMenuBackType;

	/// <summary>
	/// The constructor is private, so instances come only from the three factory methods below.
	/// </summary>
	private SettingContentDelivery( bool fromTitle, RightMenu.BackType backType )
	{
		this.fromTitle = fromTitle;
		rightMenuBackType = backType;
	}

	internal static SettingContentDelivery CreateDefault()
	{
		return new SettingContentDelivery(
			false,
			// ログホーム等への戻るボタンに対応するため、Historyを見て決めるタイプの RightMenu.BackType を指定する
			RightMenu.BackType.Home );
	}

	internal static SettingContentDelivery CreateFromTitle()
	{
		return new SettingContentDelivery(
			true,
			RightMenu.BackType.Prev );
	}

	internal static SettingContentDelivery CreateFromNotHomeContent()
	{
		return new SettingContentDelivery(
			false,
			RightMenu.BackType.Prev );
	}
}
