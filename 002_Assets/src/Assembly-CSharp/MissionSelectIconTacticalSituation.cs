/// <summary>
/// March icons for six factions are numbered 1 to 6. Each NameAttribute equals the member name, and
/// LimitValue, at 7, follows the last.
/// </summary>
internal enum MissionSelectIconTacticalSituation
{
	[NameAttribute("ConcordiaMarkMarch")]
	ConcordiaMarkMarch = 1,
	[NameAttribute("LoricaMarkMarch")]
	LoricaMarkMarch,
	[NameAttribute("MilitesMarkMarch")]
	MilitesMarkMarch,
	[NameAttribute("RubrumAdultMarkMarch")]
	RubrumAdultMarkMarch,
	[NameAttribute("RubrumMarkMarch")]
	RubrumMarkMarch,
	[NameAttribute("RursusMarkMarch")]
	RursusMarkMarch,
	LimitValue
}
