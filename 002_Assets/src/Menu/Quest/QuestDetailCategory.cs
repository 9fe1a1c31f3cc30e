// QuestDetailCategory (missing from the first commit, written from its caller MenuDialogItem, which counts an
// equipment change for quests with QuestManager.UpdateQuestCount(ChangeEquipment, QuestDetailCategory.Equipment, 1)):
// the requirement targets by name. Equipment-change requirements take no target (QuestRequirementData checks that
// their target is GlobalDefinition.NONE_ID).
internal static class QuestDetailCategory
{
	/// <summary>装備変更クエストの対象</summary>
	internal const long Equipment = GlobalDefinition.NONE_ID;
}
