/// <summary>
/// Decision phases valued 1 to 5, with no zero member and LimitValue 6.
/// </summary>
internal enum DecisionState
{
	OutsidePeriod = 1,
	Preparing = 2,
	Accept = 3,
	Aggregate = 4,
	Reflection = 5,
	LimitValue = 6
}
