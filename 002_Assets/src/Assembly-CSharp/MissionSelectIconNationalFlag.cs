/// <summary>
/// Flag icons are numbered 1 to 6. Each NameAttribute is the member name plus Mark, except
/// RubrumAdult, which has no suffix.
/// </summary>
internal enum MissionSelectIconNationalFlag
{
	[NameAttribute("ConcordiaMark")]
	Concordia = 1,
	[NameAttribute("LoricaMark")]
	Lorica,
	[NameAttribute("MilitesMark")]
	Milites,
	[NameAttribute("RubrumAdult")]
	RubrumAdult,
	[NameAttribute("RubrumMark")]
	Rubrum,
	[NameAttribute("RursusMark")]
	Rursus,
	LimitValue
}
