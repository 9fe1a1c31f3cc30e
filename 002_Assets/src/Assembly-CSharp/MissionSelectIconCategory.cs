/// <summary>
/// Icon scope covers a mission, a chapter or both, and LimitValue is 3.
/// </summary>
internal enum MissionSelectIconCategory
{
	Mission,
	Chapter,
	Mission_And_Chapter,
	LimitValue
}
