/// <summary>
/// Reinforce success ranks run 1 to 4, and LimitValue is 5.
/// </summary>
internal enum ReinforceSuccessType
{
	Rank1 = 1,
	Rank2,
	Rank3,
	Rank4,
	LimitValue
}
