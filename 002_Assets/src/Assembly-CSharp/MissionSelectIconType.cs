/// <summary>
/// Icon types run from 1 to 4, and NationalFlag's explicit 4 equals its implicit position, so
/// LimitValue is 5.
/// </summary>
internal enum MissionSelectIconType
{
	[NameAttribute("Landmark")]
	Landmark = 1,
	[NameAttribute("PlaceName")]
	PlaceName,
	[NameAttribute("TacticalSituation")]
	TacticalSituation,
	[NameAttribute("NationalFlag")]
	NationalFlag = 4,
	LimitValue
}
