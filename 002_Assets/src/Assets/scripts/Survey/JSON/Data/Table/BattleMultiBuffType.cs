/// <summary>
/// One group buff value, BuffAll at 0, plus None at -1.
/// </summary>
internal enum BattleMultiBuffType
{
	[NameAttribute("None")]
	None = -1,
	[NameAttribute("BuffAll")]
	BuffAll = 0
}
