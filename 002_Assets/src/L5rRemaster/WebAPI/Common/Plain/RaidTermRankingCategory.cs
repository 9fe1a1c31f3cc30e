/// <summary>
/// Term ranking kinds: Normal 1 and Event 2, with LimitValue 3.
/// </summary>
internal enum RaidTermRankingCategory
{
	Normal = 1,
	Event,
    LimitValue
}
