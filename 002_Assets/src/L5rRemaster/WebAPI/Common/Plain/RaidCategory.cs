/// <summary>
/// Raid kinds run 1 to 3; LimitValue 4 is one past MissionRaid.
/// </summary>
internal enum RaidCategory
{
	Practice = 1,
	Mission,
	MissionRaid,
    LimitValue
}
