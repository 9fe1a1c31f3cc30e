/// <summary>
/// Enemy encounter modes 1 to 3, with no zero member and LimitValue 4.
/// </summary>
internal enum EnemyEncounterType
{
	InOrder = 1,
	RandomLocation = 2,
	RandomAppearance = 3,
	LimitValue = 4
}
