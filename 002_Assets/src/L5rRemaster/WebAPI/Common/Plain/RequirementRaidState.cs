/// <summary>
/// Raid requirement states come in numbered groups: 0–4, 10–11, 20–21, 30–33 and 50–51. LimitValue
/// is 52.
/// </summary>
internal enum RequirementRaidState
{
	Non,
	OutsidePeriod,
	BeforeCombat,
	DuringCombat,
	AfterCombat,
	NoticeBegins = 10,
	BeforeStart,
	Failed = 20,
	Success,
	UsuallySuccess = 30,
	EarlySuccess1,
	EarlySuccess2,
	EarlySuccess3,
	BeforeCombatOrDuringCombat = 50,
	AfterCombatOrDuringCombat,
    LimitValue
}
