/// <summary>
/// Ranking kinds: Nomal 1 and Raid 2, with LimitValue 3.
/// </summary>
internal enum TermRankingCategory
{
	Nomal = 1,
	Raid,
	LimitValue
}
