internal static class TestDefinition
{
	/// <summary>テスト用に作るアイテムの ID の始まり</summary>
	internal const int WORK_ITEM_AVOID_ID = int.MaxValue;
}
