/// <summary>
/// Rescue states: Normal 1, Dead 2, LimitValue 3.
/// </summary>
internal enum RescueStatus
{
	Normal = 1,
	Dead,
	LimitValue
}
