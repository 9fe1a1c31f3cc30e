/// <summary>
/// Place icon kinds are numbered 1 to 10 and pair a faction mark or a plain mark with a cave or a
/// fortress. Each NameAttribute matches its member name, except MarkMission, which carries
/// uiMissionAreaPointBlue.
/// </summary>
internal enum MissionSelectIconPlaceCategory
{
	[NameAttribute("ConcordiaMarkCave")]
	ConcordiaMarkCave = 1,
	[NameAttribute("ConcordiaMarkFortress")]
	ConcordiaMarkFortress,
	[NameAttribute("LoricaMarkFortress")]
	LoricaMarkFortress,
	[NameAttribute("MilitesMarkCave")]
	MilitesMarkCave,
	[NameAttribute("MilitesMarkFortress")]
	MilitesMarkFortress,
	[NameAttribute("RubrumMarkCave")]
	RubrumMarkCave,
	[NameAttribute("RubrumMarkFortress")]
	RubrumMarkFortress,
	[NameAttribute("MarkCave")]
	MarkCave,
	[NameAttribute("MarkFortress")]
	MarkFortress,
	[NameAttribute("uiMissionAreaPointBlue")]
	MarkMission,
	LimitValue
}
