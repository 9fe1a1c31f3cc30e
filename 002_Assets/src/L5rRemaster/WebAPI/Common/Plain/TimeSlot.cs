/// <summary>
/// Time slots run 1 to 4. Unlike TimeDivision, Day here is 2, not 1.
/// </summary>
internal enum TimeSlot
{
	Morning = 1,
	Day,
	Evening,
	Night,
	LimitValue
}
