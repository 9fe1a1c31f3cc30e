/// <summary>
/// Decision phases take 0 to 5, and the combined Before/After forms take 10 to 13.
/// </summary>
internal enum RequirementDecisionState
{
	Non,
	OutsidePeriod,
	Preparing,
	Accept,
	Aggregate,
	Reflection,
	BeforeAccept = 10,
	BeforeAcceptOrAccept,
	AfterAcceptOrAccept,
	AfterAccept,
    LimitValue
}
