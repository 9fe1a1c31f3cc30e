// ItemIcon (missing from the first commit, written from its callers DeckMakeAbilityIcon and
// DeckMakeAbilityChainOutside): only its icon-suffix kind is used, passed to ItemIconSetter.ReqSet.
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
