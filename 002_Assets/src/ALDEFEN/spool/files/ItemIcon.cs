internal static class ItemIcon
{
	internal enum IconSuffixType
	{
		/// <summary>メニュー用</summary>
		onMenu,
		/// <summary>メニュー用 (レアリティ枠つき)</summary>
		onMenuWithRarity,
	}
}
