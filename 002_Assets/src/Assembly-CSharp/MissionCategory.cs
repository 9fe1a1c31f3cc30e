/// <summary>
/// Mission kinds start with Normal at 0, and LimitValue, at 4, follows the last kind.
/// </summary>
internal enum MissionCategory
{
	Normal,
	Chapter,
	Tutorial,
	Episode,
	LimitValue
}
