/// <summary>
/// Fifteen identifiers are numbered 0 to 14 in declaration order, with no bound marker.
/// </summary>
internal enum NavigationID
{
	Sample,
	OpenSpace,
	Classroom,
	TutorialOpenSpace,
	Battle_Npc_L,
	Battle_Npc_R,
	Battle_Moogle_L,
	Battle_Moogle_R,
	OpeningBattle_Mog0,
	OpeningBattle_Ace,
	MissionResult_Moogle,
	MissionResult_Npc_L,
	Menu_Npc_L,
	Manual,
	ResultComplete
}
