/// <summary>
/// Ranking award kinds run 1 to 3; MIN is 0 and MAX equals LimitValue, 4.
/// </summary>
internal enum RaidRankingAwardCategory
{
	PersonAll = 1,
	PersonPlatoon,
	Platoon,
	LimitValue,
	MIN = PersonAll - 1,
	MAX = LimitValue,
}
