/// <summary>
/// User cohort conditions: Non 0, OldUser 1, NewUser 2, LimitValue 3.
/// </summary>
internal enum RequirementConditionCour
{
	Non,
	OldUser,
	NewUser,
	LimitValue
}
