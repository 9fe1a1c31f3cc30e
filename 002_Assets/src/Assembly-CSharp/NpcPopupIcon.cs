/// <summary>
/// Codes are grouped by tens: 1 to 6, quests 10 to 16, then 20, then functions 30 to 33.
/// Standard_Start and Standard_End bound the first group.
/// </summary>
public enum NpcPopupIcon
{
	Regular = 1,
	Bond,
	Importance,
	Tutorial,
	Help,
	BondTalk,
	BeforeOrderingQuest = 10,
	OrderQuest,
	QuestInOrder,
	AchieveQuest,
	QuestHasAchieved,
	CompleteQuest,
	AfterCompletingQuest,
	QuestIssueByList = 20,
	Decision = 30,
	Shop,
	Synthesis,
	Gachapon,
	LimitValue,
	Standard_Start = 1,
	Standard_End = 6
}
