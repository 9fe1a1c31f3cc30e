/// <summary>
/// None aliases Default (0), and Finis at 3 is the highest value.
/// </summary>
internal enum EpisodeNpcStatus
{
	Default = 0,
	None = Default,
	Glasses = 1,
	NonGlasses = 2,
	Finis = 3
}
