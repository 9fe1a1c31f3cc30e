/// <summary>
/// Raid award kinds run 1 to 6; LimitValue is 7.
/// </summary>
internal enum RaidAwardCategory
{
	Finisher = 1,
	Partake,
	Early1,
	Early2,
	Early3,
	Failure,
	LimitValue
}
