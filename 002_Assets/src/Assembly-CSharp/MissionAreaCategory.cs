internal enum MissionAreaCategory
{
	Normal,
	Chapter,
	Tutorial,
	Event,
	Episode,
	LimitValue
}
