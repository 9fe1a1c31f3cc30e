internal static class QuestDetailCategory
{
	/// <summary>装備変更クエストの対象</summary>
	internal const long Equipment = GlobalDefinition.NONE_ID;
}
