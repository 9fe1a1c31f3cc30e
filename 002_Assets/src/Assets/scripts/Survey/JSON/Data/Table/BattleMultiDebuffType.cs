/// <summary>
/// Group debuffs, DebuffAll and one named attack, plus None at -1.
/// </summary>
internal enum BattleMultiDebuffType
{
	[NameAttribute("None")]
	None = -1,
	[NameAttribute("DebuffAll")]
	DebuffAll = 0,
	[NameAttribute("DebuffMarboroStinkyAttack")]
	DebuffMarboroStinkyAttack = 1
}
