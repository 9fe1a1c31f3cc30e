/// <summary>
/// Function kinds run from Non at 0 to Gachapon at 5, each with a NameTextAttribute text key. Kind,
/// at 6, has no key and equals the number of kinds.
/// </summary>
internal enum NpcFunctionType
{
	[NameTextAttribute("C_PARAMETER_NPC_FUNCTION_TYPE_NON")]
	Non,
	[NameTextAttribute("C_PARAMETER_NPC_FUNCTION_TYPE_QUEST_ISSUE")]
	QuestIssue,
	[NameTextAttribute("C_PARAMETER_NPC_FUNCTION_TYPE_DECISION")]
	Decision,
	[NameTextAttribute("C_PARAMETER_NPC_FUNCTION_TYPE_SHOP")]
	Shop,
	[NameTextAttribute("C_PARAMETER_NPC_FUNCTION_TYPE_SYNTHESIS")]
	Synthesis,
	[NameTextAttribute("C_PARAMETER_NPC_FUNCTION_TYPE_GACHAPON")]
	Gachapon,
	Kind
}
