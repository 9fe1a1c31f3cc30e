/// <summary>
/// NPC dialogue situations run 0 to 3, and LimitValue is 4.
/// </summary>
internal enum SummonedNpcDialogueSituation
{
	Mission,
	RaidMission,
	MissionExit,
	RaidMissionExit,
	LimitValue
}
