/// <summary>
/// Raid outcomes run 1 to 5, and LimitValue is 6.
/// </summary>
internal enum RaidResult
{
	NoResults = 1,
	UsuallySuccess,
	EarlySuccess1,
	EarlySuccess2,
	EarlySuccess3,
    LimitValue
}
