/// <summary>
/// Raid period states run 1 to 5, and LimitValue is 6.
/// </summary>
internal enum RaidState
{
	OutsidePeriod = 1,
	NoticeBegins,
	BeforeStart,
	DuringPeriod,
	PeriodEnd,
    LimitValue
}
