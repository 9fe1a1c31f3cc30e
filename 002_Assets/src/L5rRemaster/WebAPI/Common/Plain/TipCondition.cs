/// <summary>
/// Tip triggers run 0 to 7; NONE aliases Non.
/// </summary>
internal enum TipCondition
{
	Non,
	InEvlatro,
	ToEvlatro,
	ToHome,
	BeforeMission,
	AfterMission,
	BeforeRaid,
	AfterRaid,
	LimitValue,
	NONE = Non
}
