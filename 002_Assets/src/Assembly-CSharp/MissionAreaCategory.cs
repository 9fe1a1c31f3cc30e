/// <summary>
/// Mission area kinds run from Normal at 0 to Replay at 6, and Default and Main are both aliases of
/// Normal.
/// </summary>
internal enum MissionAreaCategory
{
	Normal,
	Chapter,
	Tutorial,
	Event,
	Episode,
	LimitValue,
	Replay,
	Default = Normal,
	Main = Normal,
}
