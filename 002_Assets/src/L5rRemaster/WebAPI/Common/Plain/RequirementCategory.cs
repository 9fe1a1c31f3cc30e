/// <summary>
/// Requirement source kinds run 1 to 6, and LimitValue is 7.
/// </summary>
internal enum RequirementCategory
{
	MapEvent = 1,
	AttendEvent,
	FunctionNpc,
	QuestEvent,
	NormalEvent,
	TalkEvent,
	LimitValue
}
