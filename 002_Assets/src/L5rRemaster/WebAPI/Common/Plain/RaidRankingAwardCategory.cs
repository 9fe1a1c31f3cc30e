internal enum RaidRankingAwardCategory
{
	PersonAll = 1,
	PersonPlatoon,
	Platoon,
	LimitValue
}
