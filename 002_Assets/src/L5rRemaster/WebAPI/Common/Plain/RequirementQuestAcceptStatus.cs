/// <summary>
/// NotAccept, Accepted and Met share values 1 to 3 with QuestAcceptStatus, and LimitValue is 6.
/// </summary>
internal enum RequirementQuestAcceptStatus
{
	Non,
	NotAccept,
	Accepted,
	Met,
	AlreadyCleared,
	NotClear,
    LimitValue
}
